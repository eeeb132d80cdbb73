/*
 * Runs the same bench flow for lips with two tools, colour and sticker. Init locks all bench tools
 * and unlocks the starting one. ShowBenchBar opens the bench, then the colour bar and the first
 * tip. The two Show methods swap sidebars and highlight slot 0 or 1. OnClickClose stops both
 * tools, checks lip paint and raises OnDone after the bench hides. Finishing the last tool only
 * raises OnToolActionDone; no done flag is kept.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LipController : MonoBehaviour
{
    [Space]
    public MissionController _missionController;
    public BenchController _benchController;
    public SidebarController _sidebarController;

    [Space]
    public GameObject[] _arrayToolObj;
    private int _bencToolUnlockIndex = 0;

    [Space]
    public RectTransform _barItemColor;
    public RectTransform _barItemSticker;

    [Space]
    public ToolLip _toolColor = null;

    public ToolDecorations _toolSticker = null;
    /// <summary>
    /// Remembers whether sticker items were made movable, so StopToolSticker only turns movement
    /// off after ShowStickerSidebar turned it on.
    /// </summary>
    bool _isToolStickerSelected = false;

    [Space]
    public RectTransform[] _arrayToolBackground;


    [SerializeField]
    protected UnityEvent _onFirstTip = new UnityEvent();
    public UnityEvent OnFirstTip
    {
        get { return _onFirstTip; }
    }

    [SerializeField]
    protected UnityEvent _onHideTip = new UnityEvent();
    public UnityEvent OnHideTip
    {
        get { return _onHideTip; }
    }

    [SerializeField]
    protected UnityEvent _onToolActionDone = new UnityEvent();
    public UnityEvent OnToolActionDone
    {
        get { return _onToolActionDone; }
    }

    [SerializeField]
    protected UnityEvent _onDone = new UnityEvent();
    public UnityEvent OnDone
    {
        get { return _onDone; }
    }


    /// <summary>
    /// Slot 0 is colour and slot 1 sticker; any other index shows every slot in its "Normal" state.
    /// </summary>
    void UpdateToolSelectState(int selectIndex)
    {
        for (int i = 0; i < _arrayToolBackground.Length; ++i)
        {
            RectTransform backTrans = _arrayToolBackground[i];
            backTrans.Find("Normal").GetComponent<Image>().enabled = selectIndex == i ? false : true;
            backTrans.Find("Select").GetComponent<Image>().enabled = selectIndex == i ? true : false;
        }
    }


    public void Init()
    {
        LockBenchTool();
        UnlockBenchTool(_bencToolUnlockIndex);
    }
    void LockBenchTool()
    {
        for (int i = 0; i < _arrayToolObj.Length; ++i)
        {
            RectTransform toolTrans = _arrayToolObj[i].GetComponent<RectTransform>();
            _missionController.LockBenchTool(toolTrans);
        }
    }
    /// <summary>
    /// An index at or past the end is ignored, so asking to unlock beyond the last tool does
    /// nothing.
    /// </summary>
    void UnlockBenchTool(int index)
    {
        if (index >= _arrayToolObj.Length)
        {
            return;
        }

        RectTransform toolTrans = _arrayToolObj[index].GetComponent<RectTransform>();
        _missionController.UnlockBenchTool(toolTrans);
    }

    void SetShowBenchBar(bool isShow, CallbackType.CallbackV callback)
    {
        if (!isShow)
        {
            OnHideTip.Invoke();
        }
        _benchController.SetShowBenchWithCallback(isShow,
            (bool argIsShow) =>
            {
                callback();
            });
    }


    public void ShowBenchBar()
    {
        SetShowBenchBar(true, 
            () =>
            {
                // Called from the bench's callback, so the colour bar opens only after the bench
                // is shown.
                ShowColorBar();
                OnFirstTip.Invoke();
            });
    }

    public void OnClickClose()
    {
        StopToolColor();
        // The lip tool is disabled before its paint completion is checked, and the bench hides
        // last so OnDone fires from its callback.
        _toolColor.CheckPaintComplete();

        StopToolSticker();

        SetShowBenchBar(false, () => { OnDone.Invoke(); });
    }



    public void ShowColorBar()
    {
        // The lip tool is not enabled here; ToolLip enables itself when a colour item other than 0
        // is chosen.
        OnHideTip.Invoke();
        StopToolSticker();
        _sidebarController.SetShowBar(true, _barItemColor);
        UpdateToolSelectState(0);
    }
    public void StopToolColor()
    {
        _toolColor.SetToolEnabled(false);
    }



    public void ShowStickerSidebar()
    {
        OnHideTip.Invoke();

        StopToolColor();

        _toolSticker.SetItemMovable(true);
        _isToolStickerSelected = true;
        _sidebarController.SetShowBar(true, _barItemSticker);
        UpdateToolSelectState(1);
    }
    public void StopToolSticker()
    {
        if (_isToolStickerSelected)
        {
            _toolSticker.SetItemMovable(false);
        }
        _isToolStickerSelected = false;
    }

    public void ToolActionDone(GameObject tool)
    {
        // A tool not in the array leaves the index at 0, which unlocks the first tool again.
        int toolIndex = 0;
        for (int i = 0; i < _arrayToolObj.Length; ++i)
        {
            if (tool == _arrayToolObj[i])
            {
                toolIndex = i + 1;
                break;
            }
        }

        // With two tools, finishing index 1 gives 2, equal to the length, so the event fires and
        // index 1 is unlocked again instead of overrunning.
        if (toolIndex == _arrayToolObj.Length)
        {
            OnToolActionDone.Invoke();
            toolIndex = _arrayToolObj.Length - 1;
        }

        UnlockBenchTool(toolIndex);
    }
}
