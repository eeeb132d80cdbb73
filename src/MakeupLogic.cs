/*
 * Runs the makeup scene's four missions, in the order of _arrayMissionObj: 0 eyebrow, 1 eye
 * makeup, 2 blusher, 3 lip. Init sets up the sub-controllers, locks every mission tool on the
 * bench and unlocks the first. Each time the bench reopens, the done marks are checked and the
 * next tools are unlocked. When all missions are done, a voice clip plays and the Next button
 * appears. Entering a part zooms the model to preset values and grows a cover mask around that
 * part, then hides the bench and opens the part's sidebar or sub-controller bench. FocusModel
 * returns to the full view.
 */
using DG.Tweening;
using Event = UnityEngine.Event;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MakeupLogic : MonoBehaviour
{

	public MakeupUI _uiController;
	public AudioClip _doneVO;

	public HairDesignHairChange _hairDesignHairChange;
	[Space]
	public MissionController _missionController;

	// check if mission is done
	public GameObject[] _arrayMissionObj;
	// index for ToolBench unlocking
	private int _bencToolUnlockIndex = 0;

	[Space]
	public BenchController _benchController;

	// SideBar Unlock Manage
	public SidebarController _sidebarController;
	[Space]
	public RectTransform _barItemEyebrow;

	public EyeMakeupController _eyeMakeupController;
	public BlusherController _blusherController;
	public LipController _LipController;


	[Space]
	public Transform _model;
	public GameObject _coverEyebrow;
	public GameObject _coverEyeMakeup;
	public GameObject _coverBlusher;

	public GameObject _coverLip;
	

	[Space]
	public GameObject _paintProgress;
	public Image _paintProgressBar;
	public Image _fingerTip;

    private RectTransform _focusViewBtnClose = null;

	private bool _isDone = false;

	[Space]
	[SerializeField]
	protected UnityEvent _onAllDone = new UnityEvent();

	public UnityEvent OnAllDone
	{
		get
		{
			return _onAllDone;
		}
	}

	public void InitBeforePreload()
	{
		_hairDesignHairChange.InitPreloadItem();
	}

	public void Init()
	{
		InitTool();

		LockBenchTool();
		UnlockBenchTool(_bencToolUnlockIndex);
	}

	private void InitTool()
	{
		_eyeMakeupController.Init();
		// Each sub-controller locks and unlocks its own tools in its own Init.
		_blusherController.Init();
		_LipController.Init();
	}

	private void LockBenchTool()
	{
		for (int i = 0; i < _arrayMissionObj.Length; i++) {

			RectTransform rt = _arrayMissionObj[i].GetComponent<RectTransform>();

			// lock the bench tool
			_missionController.LockBenchTool(rt);
		}
	}

	// unlock the specified index in _bencToolUnlockIndex
	private void UnlockBenchTool(int index)
	{
		// This guard stops the pre-increment in ShowToolBenchAndCheckDone from indexing past the
		// last mission.
		if (index >= _arrayMissionObj.Length) {
			return;
		}

		RectTransform rt = _arrayMissionObj[index].GetComponent<RectTransform>();
		_missionController.UnlockBenchTool(rt);
	}

	public void OnClickNext()
	{
		_uiController.ShowBlockView();
		OnAllDone.Invoke();
	}

	#region ShowToolBench
	public void ShowToolBenchAndCheckDone()
	{
		// After the bench shows, each mission for which CheckShowDoneMark returns true advances
		// the index and unlocks the next tool. For example, from index 0 a single true result
		// unlocks index 1.
		_benchController.SetShowBenchWithCallback(true, (bool bArgu) => {

			for (int i = 0; i < _arrayMissionObj.Length; i++) {
				bool result =  _missionController.CheckShowDoneMark(_arrayMissionObj[i]);
				if (result) {
					UnlockBenchTool(++_bencToolUnlockIndex);
				}
			}

			if (_missionController.IsAllMissionDone()) {

				// This method runs on every reopening of the bench, so _isDone keeps the voice
				// clip and the Next button to a single time.
				if (_isDone) {
					return;
				}

				_isDone = true;
				AudioManager.Instance.PlaySoundEffect(_doneVO, 1f);

				Sequence sequence = DOTween.Sequence();
				sequence.AppendInterval(0.5f);
				sequence.AppendCallback(() =>
				{
					_uiController.ShowBtnNext();
				});
			}
		});
	}
    #endregion


    #region BarItemInToolBench
    public void CloseBarShowBenchCheckDone()
    {
        // The sidebar closes first, and only in its callback does the bench reopen and the done
        // check run.
        _sidebarController.SetShowBarSimpleWithCallback(false, (bool bArgu) => {
            ShowToolBenchAndCheckDone();
        });
    }
    #endregion

    #region tip finger

	public void ShowTipEye()
	{
		Vector2 firstPos = new Vector2(-118.0f, 94.0f);
		Vector2 secondPos = new Vector2(-51.0f, 87.0f);
		// The finger tip moves between two anchored points and restarts each loop.
		_uiController.ShowTargetTipRT(_fingerTip, firstPos, secondPos, LoopType.Restart);
	}

	public void HideTipFinger()
	{
		_uiController.HideTargetTipRT(_fingerTip);
	}
	#endregion
    

	#region show tool
	public void ShowToolBench(CallbackType.CallbackV callback = null)
	{
		_benchController.SetShowBenchWithCallback(true, (bool isShow) => {

			if (null != callback)
			{
				callback();
			}
		}, 4);
	}
	#endregion

	public void SetPaintProgressShow(bool isShow)
	{
		_paintProgress.SetActive(isShow);
	}
	public void SetPaintProgressBar(float percentage)
	{
		_paintProgressBar.fillAmount = percentage;
	}
    #region show barItem
    public void ShowEyebrowSidebar()
    {
        // The close button pops in right away only if this mission is already done. Otherwise
        // FocusModelPart keeps it for ShowFocusViewBtnClose.
        FocusEyebrow(_missionController.IsTargetMissionDone(_arrayMissionObj[0]));

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _sidebarController.SetShowBar(true, _barItemEyebrow);
        });
    }

    public void ShowEyeMakeupBench()
    {
        FocusEyeMakeup(_missionController.IsTargetMissionDone(_arrayMissionObj[1]));

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _eyeMakeupController.ShowBenchBar();
        });
    }

    public void ShowBlusherBench()
    {
        FocusBlusher(_missionController.IsTargetMissionDone(_arrayMissionObj[2]));

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _blusherController.ShowBenchBar();
        });
    }

    public void ShowLipBench()
    {
        FocusLip(_missionController.IsTargetMissionDone(_arrayMissionObj[3]));

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _LipController.ShowBenchBar();
        });
    }

    #region focus the model
    public void FocusModel()
    {
        Vector3 modelToPos = new Vector3(-0.47f, -0.85f, 0.0f);
        float modelToScale = 1f;

        // A scale of exactly 1 means the full view is already showing, so nothing happens.
        if (_model.localScale.x == modelToScale)
        {
            return;
        }

        if (null != _coverEyebrow)
        {
            _coverEyebrow.SetActive(false);
        }
        if (null != _coverEyeMakeup)
        {
            _coverEyeMakeup.SetActive(false);
        }
        if (null != _coverBlusher)
        {
            _coverBlusher.SetActive(false);
        }
        if (null != _coverLip)
        {
            _coverLip.SetActive(false);
        }
        // This drops any close button that was kept waiting for ShowFocusViewBtnClose.
        _focusViewBtnClose = null;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(_model.DOLocalMove(modelToPos, 1f));
        sequence.Join(_model.DOScale(new Vector3(modelToScale, modelToScale, 1f), 1f));
    }
    private void FocusModelPart(GameObject cover, Vector2 maskPos, Vector3 modelToPos, float modelToScale, Vector2 areaSize, Vector2 frameSize, bool showClose)
    {
        // The guard compares scale only. Eyebrow, eye makeup and blusher all use 1.3, so moving
        // between them while zoomed skips the new cover and the move. Lip uses 1.8, so it does not
        // skip.
        if (_model.localScale.x == modelToScale)
        {
            return;
        }

        cover.SetActive(true);

        Transform mask = cover.transform.Find("Mask");
        RectTransform area = mask.Find("Area").GetComponent<RectTransform>();
        RectTransform frame = mask.Find("Frame").GetComponent<RectTransform>();
        RectTransform btnClose = cover.transform.Find("Close").GetComponent<RectTransform>();

        // The close button starts at scale zero. Area and frame start at zero size on maskPos and
        // grow alongside the 1 s model zoom.
        btnClose.localScale = Vector3.zero;

        area.anchoredPosition = maskPos;
        frame.anchoredPosition = maskPos;
        area.sizeDelta = Vector2.zero;
        frame.sizeDelta = Vector2.zero;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(_model.DOLocalMove(modelToPos, 1f));
        sequence.Join(_model.DOScale(new Vector3(modelToScale, modelToScale, 1f), 1f));
        sequence.Join(area.DOSizeDelta(areaSize, 1f));
        sequence.Join(frame.DOSizeDelta(frameSize, 1f));

        if (showClose)
        {
            // Append rather than Join, so the close button pops in after the zoom ends.
            sequence.Append(btnClose.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack));
        }
        else
        {
            // The hidden button is kept so that ShowFocusViewBtnClose can reveal it later.
            _focusViewBtnClose = btnClose;
        }
    }

    public void ShowFocusViewBtnClose()
    {
        if (null == _focusViewBtnClose)
        {
            return;
        }
        // A scale above zero means the button is already showing or growing, so the tween does not
        // start twice.
        if (_focusViewBtnClose.localScale.x > 0)
        { 
            return;
        }

        _focusViewBtnClose.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    private void FocusEyebrow(bool showClose)
    {
        if (null == _coverEyebrow)
        {
            return;
        }

        GameObject cover = _coverEyebrow;
        Vector2 maskPos = new Vector2(0, 117.0f);
        Vector3 modelToPos = new Vector3(0.02f, -2.52f, 0f);
        float modelToScale = 1.3f;
        Vector2 areaSize = new Vector2(450, 200);
        Vector2 frameSize = new Vector2(460, 210);

        FocusModelPart(cover, maskPos, modelToPos, modelToScale, areaSize, frameSize, showClose);
    }

    private void FocusEyeMakeup(bool showClose)
    {
        if (null == _coverEyeMakeup)
        {
            return;
        }

        GameObject cover = _coverEyeMakeup;
        Vector2 maskPos = new Vector2(0, 117.0f);
        Vector3 modelToPos = new Vector3(0.02f, -2.07f, 0f);
        float modelToScale = 1.3f;
        Vector2 areaSize = new Vector2(450, 230);
        Vector2 frameSize = new Vector2(460, 240);

        FocusModelPart(cover, maskPos, modelToPos, modelToScale, areaSize, frameSize, showClose);
    }

    private void FocusBlusher(bool showClose)
    {
        if (null == _coverBlusher)
        {
            return;
        }

        GameObject cover = _coverBlusher;
        Vector2 maskPos = new Vector2(0, 117.0f);
        Vector3 modelToPos = new Vector3(-0.23f, -1.15f, 0f);
        float modelToScale = 1.3f;
        Vector2 areaSize = new Vector2(450, 230);
        Vector2 frameSize = new Vector2(460, 240);

        FocusModelPart(cover, maskPos, modelToPos, modelToScale, areaSize, frameSize, showClose);
    }

    private void FocusLip(bool showClose)
    {
        if (null == _coverLip)
        {
            return;
        }

        GameObject cover = _coverLip;
        Vector2 maskPos = new Vector2(0, 117.0f);
        Vector3 modelToPos = new Vector3(0.08f, -0.71f, 0f);
        // The lip zooms further, to 1.8 rather than 1.3, with its own position.
        float modelToScale = 1.8f;
        Vector2 areaSize = new Vector2(450, 230);
        Vector2 frameSize = new Vector2(460, 240);

        FocusModelPart(cover, maskPos, modelToPos, modelToScale, areaSize, frameSize, showClose);
    }
    #endregion
    #endregion

}
