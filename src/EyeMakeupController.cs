/*
 * Runs an eye-makeup step. It opens a bench of tools, switches among colour, pattern, sticker and
 * eyelash sidebars, and unlocks bench tools one at a time. Init must run first: it locks every
 * tool in the array and unlocks the one at the starting index. Each Show...Bar method hides the
 * tip, stops the other tools, opens its sidebar item and highlights its background slot.
 * ToolActionDone moves the unlock chain forward. OnClickClose stops the tools, checks painting and
 * hides the bench, then raises OnDone.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EyeMakeupController : MonoBehaviour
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
    public RectTransform _barItemPattern;
    public RectTransform _barItemSticker;
    public RectTransform _barItemEyelash;

    [Space]
    public ToolEyeshadow _toolColor = null;
    /// <summary>
    /// True only between ShowColorBar and StopToolColor; it decides whether StopToolColor must call
    /// TriggerClickTool.
    /// </summary>
    bool _isToolColorSelected = false;

    public BaseSpriteUpdateTool _toolPattern = null;

    public ToolDecorations _toolSticker = null;
    bool _isToolStickerSelected = false;

    public ToolEyelash _toolEyelash = null;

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


    bool _isDone = false;
    public bool IsDone
    {
        get { return _isDone; }
    }


    /// <summary>
    /// Shows the "Select" image in the slot matching the index and the "Normal" image everywhere
    /// else, so an index outside the array, such as -1, leaves every slot normal; each slot needs
    /// both named children.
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
        _isToolColorSelected = false;

        // The callback passed here writes each reported index into the eyeshadow tool's mark
        // index.
        _toolColor.UpdateUniquePaintTexture((int index) => { _toolColor.SetMarkIndex(index); });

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
    void UnlockBenchTool(int index)
    {
        if (index >= _arrayToolObj.Length)
        {
            return;
        }

        RectTransform toolTrans = _arrayToolObj[index].GetComponent<RectTransform>();
        _missionController.UnlockBenchTool(toolTrans);
    }

    /// <summary>
    /// When hiding, the tip is hidden before the bench starts to move; the adapter drops the
    /// bench's bool so callers pass a parameterless callback.
    /// </summary>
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
                // Runs only once the bench has finished showing, so the colour tool is triggered
                // and its bar opened on a visible bench.
                _toolColor.GetComponent<ScribbleTool>().TriggerClickTool();
                ShowColorBar();
                OnFirstTip.Invoke();
            });
    }

    public void OnClickClose()
    {
        StopToolColor();
        // Each tool is stopped before its paint completion is checked, and the bench is hidden
        // last so OnDone fires from the bench callback.
        _toolColor.CheckPaintComplete();

        StopToolEyelash();
        _toolEyelash.CheckPaintComplete();

        StopToolSticker();

        SetShowBenchBar(false, () => { OnDone.Invoke(); });
    }



    public void ShowColorBar()
    {
        OnHideTip.Invoke();

        StopToolEyelash();
        StopToolSticker();

        // Turning off raycasts keeps the selected colour tool from taking further clicks until
        // StopToolColor turns them back on.
        _toolColor.GetComponent<Image>().raycastTarget = false;
        _isToolColorSelected = true;
        _sidebarController.SetShowBar(true, _barItemColor);
        UpdateToolSelectState(0);
    }
    public void StopToolColor()
    {
        if (_isToolColorSelected)
        {
            _toolColor.GetComponent<ScribbleTool>().TriggerClickTool();
        }
        _isToolColorSelected = false;
        _toolColor.GetComponent<Image>().raycastTarget = true;
    }


    public void ShowPatternBar()
    {
        OnHideTip.Invoke();
        
        StopToolColor();
        StopToolEyelash();
        StopToolSticker();

        _sidebarController.SetShowBar(true, _barItemPattern);
        UpdateToolSelectState(1);
    }


    public void ShowStickerSidebar()
    {
        OnHideTip.Invoke();

        StopToolColor();
        StopToolEyelash();

        // Sticker items can be moved only while this bar is active; StopToolSticker turns that off
        // again.
        _toolSticker.SetItemMovable(true);
        _isToolStickerSelected = true;
        _sidebarController.SetShowBar(true, _barItemSticker);
        UpdateToolSelectState(2);
    }
    public void StopToolSticker()
    {
        if (_isToolStickerSelected)
        {
            _toolSticker.SetItemMovable(false);
        }
        _isToolStickerSelected = false;
    }

    public void ShowEyelashBar()
    {
        OnHideTip.Invoke();

        StopToolColor();
        StopToolSticker();

        _sidebarController.SetShowBar(true, _barItemEyelash);
        UpdateToolSelectState(3);
    }
    public void StopToolEyelash()
    {
        // Disabling is unconditional; the eyelash tool enables itself when a sidebar item other
        // than 0 is chosen.
        _toolEyelash.SetToolEnabled(false);
    }


    public void ToolActionDone(GameObject tool)
    {
        // A tool not found in the array leaves the index at 0, so the first tool is unlocked
        // again.
        int toolIndex = 0;
        for (int i = 0; i < _arrayToolObj.Length; ++i)
        {
            if (tool == _arrayToolObj[i])
            {
                toolIndex = i + 1;
                break;
            }
        }

        // Example with three tools: finishing index 1 gives 2 and unlocks the third. Finishing
        // index 2 gives 3, equal to the length, so the step is marked done, OnToolActionDone
        // fires, and index 2 is unlocked again rather than going past the end.
        if (toolIndex == _arrayToolObj.Length)
        {
            _isDone = true;
            OnToolActionDone.Invoke();
            toolIndex = _arrayToolObj.Length - 1;
        }

        UnlockBenchTool(toolIndex);
    }
}
