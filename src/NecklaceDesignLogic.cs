/*
 * Drives the necklace-design scene's main view. It locks every mission object on the tool bench
 * and unlocks them one at a time, opens the chain, pendant and design sidebars, and switches
 * between the neck view and the pendant design view. ShowPendantDesign closes the sidebar, picks a
 * sticker base position, slides the design view in and hands control to the pendant design
 * controller. OnDesignDone slides back, reselects the saved pendant and clears the editor. After
 * the bench reappears, ShowToolBenchAndCheckDone asks the mission controller which missions are
 * finished; once all are done it plays the done voice and shows the Next button a single time.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class NecklaceDesignLogic : MonoBehaviour
{

	public NecklaceDesignUI _uiController;

	public AudioClip _doneVO;

	[Space]
	public Transform _viewNeck;
	public Transform _viewDesign;


	[Space]
	public MissionController _missionController;
	public GameObject[] _arrayMissionObj;
	/// <summary>
	/// Index of the most recently unlocked mission object. It starts at the first object and is
	/// only ever increased.
	/// </summary>
	private int _bencToolUnlockIndex = 0;


	[Space]
	public BenchController _benchController;

	public SidebarController _sidebarController;

	[Space]
	public RectTransform _barItemChain;
	public RectTransform _barItemPendant;
	public RectTransform _barItemDesign;

	// show design view
	public NecklaceDesignPendantDesignController _pendantDesignController;
	// select pendant item
	public NecklacePendant _toolPendant;
	// sticker
	public ToolDecorations _toolSticker;
	/// <summary>
	/// The array sticker base position.
	/// Give sticker left-top corner a best postion.
	/// Once of them offset the object center, move to right and a little down;
	/// </summary>
	private Vector3[] _arrayStickerBasePos = new Vector3[]{
		new Vector3(0.09f,-0.79f,0),
		new Vector3(0.7f,-0.57f,0),
		new Vector3(0.3f,-0.42f,0),
		new Vector3(-0.34f,-1.17f,0),
		new Vector3(0.1f,0.05f,0),
		new Vector3(0.19f,0.27f,0),
		new Vector3(0.13f,0.2f,0),
		new Vector3(0.32f,-0.33f,0)
	};

	// Paint progress
	[Space]
	public GameObject _paintProgress;
	public Image _paintProgressBar;

	public Image _fingerTip;

	// All done
	[Space]
	[SerializeField] protected UnityEvent _onAllDone = new UnityEvent();
	/// <summary>
	/// Set the first time all missions are found done, so the done voice and the Next button are
	/// not triggered again on later bench shows.
	/// </summary>
	private bool _isDone = false;

	public UnityEvent OnAllDone
	{
		get
		{
			return this._onAllDone;
		}
	}

	/// <summary>
	/// Every mission object is locked first, then only the one at _bencToolUnlockIndex is unlocked
	/// again, so the bench starts with a single usable object.
	/// </summary>
	public void Init()
	{
        this.InitTool();

        this.LockBenchTool();
        this.UnlockBenchTool(this._bencToolUnlockIndex);
	}
	private void InitTool()
	{
		this._pendantDesignController.Init();
	}
	private void LockBenchTool()
	{
		for(int i=0;i<this._arrayMissionObj.Length;i++)
		{
			RectTransform _obj = this._arrayMissionObj[i].GetComponent<RectTransform>();
			this._missionController.LockBenchTool(_obj);
		}
	}
	/// <summary>
	/// Indices at or past the end of _arrayMissionObj are ignored, so advancing beyond the last
	/// mission does nothing.
	/// </summary>
	private void UnlockBenchTool(int index)
	{
		if(index>=this._arrayMissionObj.Length)
		{
			return;
		}
		RectTransform _obj = this._arrayMissionObj[index].GetComponent<RectTransform>();
		this._missionController.UnlockBenchTool(_obj);
	}

	/// <summary>
	/// Input is blocked before OnAllDone is raised, so listeners run while the screen cannot be
	/// clicked.
	/// </summary>
	public void OnClickNext()
	{
        this._uiController.ShowBlockView();

		this.OnAllDone.Invoke();
	}


	/// <summary>
	/// The checks run inside the bench's show callback. Each mission object for which
	/// CheckShowDoneMark returns true on this pass moves the unlock index on by one and unlocks the
	/// object at the new index. For example, with the index at 0, one true result unlocks index 1.
	/// </summary>
	public void ShowToolBenchAndCheckDone()
	{
		this._benchController.SetShowBenchWithCallback(true,(bool bArgu)=>{
            for(int i=0;i<this._arrayMissionObj.Length;i++)
            {
                bool returnDone = this._missionController.CheckShowDoneMark(this._arrayMissionObj[i]);
                if(returnDone)
                {
                    this.UnlockBenchTool(++this._bencToolUnlockIndex);
                }
            }

            if(this._missionController.IsAllMissionDone())
            {
                if(this._isDone)
                {
                    return;
                }
                
                this._isDone = true;

				AudioManager.Instance.PlaySoundEffect(this._doneVO,1f,0f);

                // The Next button appears half a second after the done voice starts.
                Sequence sequence = DOTween.Sequence();
                sequence.AppendInterval(0.5f);
				sequence.AppendCallback(()=>{
                    this._uiController.ShowBtnNext();
                });
            }
		},-1);

	}


	/// <summary>
	/// The bench is shown and the done check runs from the sidebar's hide callback, after the
	/// sidebar has closed.
	/// </summary>
	public void CloseBarShowBenchCheckDone()
	{
		this._sidebarController.SetShowBarSimpleWithCallback(false,(bool bArgu)=>{
			this.ShowToolBenchAndCheckDone();
		});
	}
	/// <summary>
	/// The callback is optional; when it is null, nothing extra runs after the bench shows.
	/// </summary>
	public void ShowToolBench(CallbackType.CallbackV callback = null)
	{
		this._benchController.SetShowBenchWithCallback(true,(bool isShow)=>{
            if(callback!=null)
            {
                callback();
            }
		},3);
	}

	/// <summary>
	/// Shows the finger tip with a fixed offset and end position in a yoyo loop, so it moves back
	/// and forth until HideTipFinger removes it.
	/// </summary>
	public void ShowTipEye()
	{
		Vector2 incidenceVec = new Vector2(-53f,0f);
		Vector2 endPos = new Vector2(70f,77f);
		this._uiController.ShowTargetTipRT(this._fingerTip,incidenceVec,endPos,LoopType.Yoyo);
	}
    public void HideTipFinger()
    {
        this._uiController.HideTargetTipRT(this._fingerTip);
    }

	public void SetPaintProgressShow(bool isShow)
	{
		this._paintProgress.SetActive(isShow);
	}
	/// <summary>
	/// percentage is used directly as the image fill amount, which Unity reads as a 0 to 1
	/// fraction.
	/// </summary>
	public void SetPaintProgressBar(float percentage)
	{
        this._paintProgressBar.fillAmount = percentage;
	}

	/// <summary>
	/// Each of the three sidebar methods hides the bench first and opens the sidebar on its item
	/// only after the bench callback fires.
	/// </summary>
	public void ShowChainSidebar()
	{
        this._benchController.SetShowBenchWithCallback(false,(bool isShow)=>{
            this._sidebarController.SetShowBar(true,this._barItemChain);
        },-1);
	}
	public void ShowPendantSidebar()
	{
		this._benchController.SetShowBenchWithCallback(false,(bool isShow)=>{
			this._sidebarController.SetShowBar(true,this._barItemPendant);
		},-1);
	}
	public void ShowDesignSidebar()
	{
		this._benchController.SetShowBenchWithCallback(false,(bool isShow)=>{
			this._sidebarController.SetShowBar(true,this._barItemDesign);
		},-1);
	}

	/// <summary>
	/// index is 1-based for the sticker position, so index 3 picks the third entry (0.3, -0.42, 0).
	/// Zero or an index past the array keeps the sticker tool's previous base position, but the
	/// design view still opens and index still goes to ShowBenchBar.
	/// </summary>
	public void ShowPendantDesign(int index)
	{
		this._sidebarController.SetShowBarSimpleWithCallback(false,(bool bArgu)=>{
            // Sticker base position
            if(index>0 && index<=this._arrayStickerBasePos.Length)
            {
                this._toolSticker.BaseStickerPos = this._arrayStickerBasePos[index-1];
            }

			// show design bar
			this.ShowDesignView(true);
			this._pendantDesignController.ShowBenchBar(index);
		});
	}

	/// <summary>
	/// The two views trade local x between 0 and 7.68. Showing the design puts the neck view at
	/// 7.68 and the design view at 0; hiding it reverses the positions.
	/// </summary>
	private void ShowDesignView(bool isShow)
	{
		this._viewNeck.transform.localPosition = new Vector3(isShow?7.68f:0f,0f,0f);
        this._viewDesign.transform.localPosition = new Vector3(isShow?0f:7.68f,0f,0f);

	}

    /// <summary>
    /// Input stays blocked until the pendant sidebar's callback has selected item 101 and cleared
    /// the editor. 101 is over 100, which NecklacePendant.SelectItem treats as extension item 101 %
    /// 100 = 1, the same index SaveDesign writes its captures under.
    /// </summary>
    public void OnDesignDone()
    {
        this._uiController.ShowBlockView();
        this.ShowDesignView(false);

        this._sidebarController.SetShowBar(true,this._barItemPendant,(bool bArgu)=>{
            this._toolPendant.OnClickSidebarItem(101);
            this._pendantDesignController.CleanEditView();

            this._uiController.HideBlockView();
        });
    }
}
