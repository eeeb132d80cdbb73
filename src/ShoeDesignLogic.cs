/*
 * Coordinates the shoe design activity: it unlocks mission objects one after another, switches
 * between the tool bench and the sidebars for style, top color, bottom color, pattern and
 * stickers, and shows a next button once every mission is done. Each sidebar method first stops
 * the other active tools, then hides the bench and opens its sidebar in the bench callback.
 * Closing a sidebar leads back through ShowToolBenchAndCheckDone. Three flags record which color
 * or sticker tool is active, so each tool's release step runs only when that tool was in use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class ShoeDesignLogic : MonoBehaviour 
{
    public ShoeDesignUI _uiController;
    public AudioClip _doneVO;

    [Space]
    public MissionController _missionController;
    public GameObject[] _arrayMissionObj;
    /// <summary>
    /// Index of the last unlocked mission object. It starts at 0 and advances once for each done
    /// mark found during a bench check.
    /// </summary>
    int _bencToolUnlockIndex = 0;

    [Space]
    public BenchController _benchController;
    public SidebarController _sidebarController;

    [Space]
    public RectTransform _barItemStyle;
    public RectTransform _barItemColorTop;
    public RectTransform _barItemColorBottom;
    public RectTransform _barItemPattern;
    public RectTransform _barItemSticker;

    [Space]
    public ShoeDesignStyle _toolStyle;
    public ShoeDesignColor _toolColorTop;
    public ShoeDesignColor _toolColorBottom;
    public ToolDecorations _toolSticker;

    [Space]
    public GameObject _paintProgress;
    public Image _paintProgressBar;

    public Image _fingerTip;

    #region On All Done
    [Space]
    [SerializeField]
    protected UnityEvent _onAllDone = new UnityEvent();
    public UnityEvent OnAllDone
    {
        get { return _onAllDone; }
    }
    #endregion

    bool _isDone = false;

    bool _isColorTopSelected = false;
    bool _isColorBottomSelected = false;
    bool _isStickerSelected = false;

    /// <summary>
    /// Locks every mission object and then unlocks the first. The order matters: locking after
    /// unlocking would leave all of them locked.
    /// </summary>
    public void Init()
    {
        InitTool();

        LockBenchTool();
        UnlockBenchTool(_bencToolUnlockIndex);
    }

    void InitTool()
    {
        _toolStyle.Init();
    }

    void LockBenchTool()
    {
        for (int i = 0; i < _arrayMissionObj.Length; i++)
        {
            RectTransform rt = _arrayMissionObj[i].GetComponent<RectTransform>();
            _missionController.LockBenchTool(rt);
        }
    }

    /// <summary>
    /// An index past the last mission object does nothing.
    /// </summary>
    void UnlockBenchTool(int index)
    {
        if (index >= _arrayMissionObj.Length)
            return;
        RectTransform rt = _arrayMissionObj[index].GetComponent<RectTransform>();
        _missionController.UnlockBenchTool(rt);
    }

    /// <summary>
    /// Blocks UI input before the listeners of OnAllDone run.
    /// </summary>
    public void OnClickNext()
    {
        _uiController.ShowBlockView();

        OnAllDone.Invoke();
    }

    public void ShowToolBenchAndCheckDone()
    {
        StopColorTop();
        StopColorBottom();
        StopSticker();

        // Once the bench is shown, each mission object reporting a done mark unlocks the next
        // index. For example, with the counter at 0 and one done mark reported, the counter
        // becomes 1 and object 1 unlocks.
        _benchController.SetShowBenchWithCallback(true, (bool bArgu)=> 
        {
            for (int i = 0; i < _arrayMissionObj.Length; i++)
            {
                bool done = _missionController.CheckShowDoneMark(_arrayMissionObj[i]);
                if (done)
				{
                    UnlockBenchTool(++_bencToolUnlockIndex);
                }
            }

            // _isDone keeps later checks from replaying the voice clip and rescheduling the next
            // button, which appears 0.5 seconds after the clip starts.
            if (_missionController.IsAllMissionDone())
            {
                if (_isDone)
                    return;
                _isDone = true;

                AudioManager.Instance.PlaySoundEffect(_doneVO);
                Sequence seq = DOTween.Sequence();
                seq.AppendInterval(0.5f);
                seq.AppendCallback(delegate { _uiController.ShowBtnNext(); });
            }
        }, -1);
    }

    public void CloseBarShowBenchCheckDone()
    {
        HideTipFinger();

        // The bench and the mission check wait until the sidebar has finished hiding.
        _sidebarController.SetShowBarSimpleWithCallback(false, (bool bArgu) => 
        {
            ShowToolBenchAndCheckDone();
        });
    }

    /// <summary>
    /// The callback runs after the bench has been shown; passing null is allowed.
    /// </summary>
    public void ShowToolBench(CallbackType.CallbackV callback = null)
    {
        _benchController.SetShowBenchWithCallback(true, (bool isShow)=> 
        {
            if (callback != null)
                callback.Invoke();
        }, 5);
    }

    #region Color Top
    public void ShowTipColorTop()
    {
        // These are the endpoints passed to ShowTargetTipRT; the finger tip moves back and forth
        // between them in a yoyo loop.
        Vector2 from = new Vector2(121f, -37f);
        Vector2 to = new Vector2(154f, -4f);
        _uiController.ShowTargetTipRT(_fingerTip, from, to, LoopType.Yoyo);
    }
    #endregion

    #region Color Bottom
    public void ShowTipColorBottom()
    {
        Vector2 from = new Vector2(44f, -92f);
        Vector2 to = new Vector2(132f, -103f);
        _uiController.ShowTargetTipRT(_fingerTip, from, to, LoopType.Yoyo);
    }
    #endregion

    public void HideTipFinger()
    {
        _uiController.HideTargetTipRT(_fingerTip);
    }

    public void SetPaintProgressShow(bool isShow)
    {
        _paintProgress.SetActive(isShow);
    }

    /// <summary>
    /// Unity clamps fillAmount to 0..1, so percentage is a fraction, not a value out of 100.
    /// </summary>
    public void SetPaintProgressBar(float percentage)
    {
        _paintProgressBar.fillAmount = percentage;
    }


    public void ShowStyleSidebar()
    {
        StopColorTop();
        StopColorBottom();
        StopSticker();

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _sidebarController.SetShowBar(true, _barItemStyle);
        }, -1);
    }

    /// <summary>
    /// Calling this again while the tool is selected returns at once. Selecting resets the painter
    /// to multicolor through OnChangeColor(1) and turns off raycasts on the tool's Image, so it
    /// gets no clicks until StopColorTop turns them back on.
    /// </summary>
    public void ShowColorTopSidebar()
    {
        if (_isColorTopSelected)
            return;

        HideTipFinger();
        StopColorBottom();
        StopSticker();

        _toolColorTop.OnChangeColor(1);
        _toolColorTop.GetComponent<Image>().raycastTarget = false;
        _isColorTopSelected = true;

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            ShowTipColorTop();
            _sidebarController.SetShowBar(true, _barItemColorTop);
        }, -1);
    }

    /// <summary>
    /// TriggerClickTool runs only if the tool was selected, so stopping an idle tool does not
    /// toggle it. The raycast target is restored either way.
    /// </summary>
    void StopColorTop()
    {
        if (_isColorTopSelected)
            _toolColorTop.GetComponent<ScribbleTool>().TriggerClickTool();
        _isColorTopSelected = false;

        _toolColorTop.GetComponent<Image>().raycastTarget = true;
    }

    public void ShowColorBottomSidebar()
    {
        if (_isColorBottomSelected)
            return;

        HideTipFinger();
        StopColorTop();
        StopSticker();

        _toolColorBottom.OnChangeColor(1);
        _toolColorBottom.GetComponent<Image>().raycastTarget = false;
        _isColorBottomSelected = true;

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            ShowTipColorBottom();
            _sidebarController.SetShowBar(true, _barItemColorBottom);
        }, -1);
    }

    void StopColorBottom()
    {
        if (_isColorBottomSelected)
            _toolColorBottom.GetComponent<ScribbleTool>().TriggerClickTool();
        _isColorBottomSelected = false;

        _toolColorBottom.GetComponent<Image>().raycastTarget = true;
    }

    public void ShowPatternSidebar()
    {
        StopColorTop();
        StopColorBottom();
        StopSticker();

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _sidebarController.SetShowBar(true, _barItemPattern);
        }, -1);
    }

    /// <summary>
    /// Unlike the color tools, there is no early return, so a repeated call marks the items movable
    /// and reopens the sticker sidebar again.
    /// </summary>
    public void ShowStickerSidebar()
    {
        StopColorTop();
        StopColorBottom();

        _toolSticker.SetItemMovable(true);
        _isStickerSelected = true;

        _benchController.SetShowBenchWithCallback(false, (bool isShow) =>
        {
            _sidebarController.SetShowBar(true, _barItemSticker);
        }, -1);
    }

    void StopSticker()
    {
        if(_isStickerSelected)
            _toolSticker.SetItemMovable(false);
        _isStickerSelected = false;
    }

}
