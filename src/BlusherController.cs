/*
 * Runs the blusher step's tool bench. It locks every bench tool, then unlocks the tools one at a
 * time as each one reports that its action is finished. It also switches the sidebar between the
 * colour, pattern and sticker item bars and highlights the matching tool background. ShowBenchBar
 * opens the bench, then shows the colour bar and fires the first tip. OnClickClose disables the
 * colour and sticker tools, asks the colour tool to check its painting, hides the bench and then
 * fires OnDone. Init has to run first so that only one tool starts unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BlusherController : MonoBehaviour
{
    [Space]
    public MissionController _missionController;
    public BenchController _benchController;
    public SidebarController _sidebarController;

    [Space]
    public GameObject[] _arrayToolObj;
    // index for ToolBench unlocking
    private int _bencToolUnlockIndex = 0;

    [Space]
    public RectTransform _barItemColor;
    public RectTransform _barItemPattern;
    public RectTransform _barItemSticker;

    [Space]
    public ToolBlusher _toolColor;
    public BaseSpriteUpdateTool _toolPattern;
    public ToolDecorations _toolSticker;
    private bool _isToolStickerSelected = false;

    [Space]
    public RectTransform[] _arrayToolBackground;

    [SerializeField]
    protected UnityEvent _onFirstTip = new UnityEvent();

    [SerializeField]
    protected UnityEvent _onHideTip = new UnityEvent();

    [SerializeField]
    protected UnityEvent _onToolActionDone = new UnityEvent();

    [SerializeField]
    protected UnityEvent _onDone = new UnityEvent();

    public UnityEvent OnFirstTip
    {
        get
        {
            return _onFirstTip;
        }
    }

    public UnityEvent OnHideTip
    {
        get
        {
            return _onHideTip;
        }
    }

    public UnityEvent OnToolActionDone
    {
        get
        {
            return _onToolActionDone;
        }
    }

    public UnityEvent OnDone
    {
        get
        {
            return _onDone;
        }
    }

    /// <summary>
    /// The background at selectIndex shows its "Select" image, and every other background shows its
    /// "Normal" image. An index outside the array, such as -1, leaves all of them normal. Each
    /// background needs child objects named "Normal" and "Select" that carry an Image, or Find
    /// returns null and the call throws.
    /// </summary>
    private void UpdateToolSelectState(int selectIndex)
    {
        for (int i = 0; i < _arrayToolBackground.Length; i++)
        {
            RectTransform backgroundRT = _arrayToolBackground[i];

            backgroundRT.Find("Normal").GetComponent<Image>().enabled = (selectIndex == i) ? false : true;
            backgroundRT.Find("Select").GetComponent<Image>().enabled = (selectIndex == i) ? true : false;
        }
    }

    #region Bench Logic

    public void Init()
    {
        // Locking everything first means that only the one tool unlocked on the next line is
        // usable afterwards.
        LockBenchTool();
        UnlockBenchTool(_bencToolUnlockIndex);
    }

    private void LockBenchTool()
    {
        for (int i = 0; i < _arrayToolObj.Length; i++)
        {

            RectTransform rt = _arrayToolObj[i].GetComponent<RectTransform>();

            // lock the bench tool
            _missionController.LockBenchTool(rt);
        }
    }

    // unlock the specified index in _bencToolUnlockIndex
    private void UnlockBenchTool(int index)
    {
        // ToolActionDone never passes an index past the end. This guard is what stops Init from
        // indexing an empty array: there, index 0 is not less than a length of 0.
        if (index >= _arrayToolObj.Length)
        {
            return;
        }

        RectTransform rt = _arrayToolObj[index].GetComponent<RectTransform>();
        _missionController.UnlockBenchTool(rt);
    }
    private void SetShowBenchBar(bool isShow, CallbackType.CallbackV callback)
    {
        // The tip is hidden only when the bench closes. On opening, ShowBenchBar fires the tip
        // itself from inside its callback.
        if (!isShow)
        {
            OnHideTip.Invoke();
        }
        // The bench's shown-state argument is dropped. The caller's callback runs from inside the
        // bench controller's own callback, so the bar switch and OnDone wait for the bench.
        _benchController.SetShowBenchWithCallback(isShow, (bool argIsShow) =>
        {
            callback();
        });
    }

    public void ShowBenchBar()
    {
        SetShowBenchBar(true, () =>
        {
            ShowColorBar();

            OnFirstTip.Invoke();
        });
    }

    public void OnClickClose()
    {
        // The colour tool is disabled before CheckPaintComplete runs, so painting has stopped when
        // its result is judged.
        StopToolColor();
        _toolColor.CheckPaintComplete();

        StopToolSticker();

        SetShowBenchBar(false, () =>
        {
            OnDone.Invoke();
        });
    }

    #endregion


    #region Item Color
    public void ShowColorBar()
    {
        OnHideTip.Invoke();
        StopToolColor();
        StopToolSticker();

        _sidebarController.SetShowBar(true, _barItemColor);

        // Index 0 of _arrayToolBackground is treated as the colour tool, 1 as pattern and 2 as
        // sticker.
        UpdateToolSelectState(0);
    }

    public void StopToolColor()
    {
        _toolColor.SetToolEnabled(false);
    }
    #endregion


    #region Item Pattern
    public void ShowPatternBar()
    {
        OnHideTip.Invoke();
        StopToolColor();
        StopToolSticker();

        _sidebarController.SetShowBar(true, _barItemPattern);

        UpdateToolSelectState(1);
    }
    #endregion

    #region item sticker
    public void ShowStickerSidebar()
    {
        OnHideTip.Invoke();
        StopToolColor();

        // Sticker items become movable only while this bar is selected, and the flag records that
        // so that StopToolSticker can undo it.
        _toolSticker.SetItemMovable(true);
        _isToolStickerSelected = true;

        _sidebarController.SetShowBar(true, _barItemSticker);

        UpdateToolSelectState(2);
    }

    public void StopToolSticker()
    {
        // Movability is turned off only if the sticker bar set it, so the calls from the other
        // bars and from close leave the sticker tool alone otherwise.
        if (_isToolStickerSelected)
        {
            _toolSticker.SetItemMovable(false);
        }
        _isToolStickerSelected = false;

    }
    #endregion

    /// <summary>
    /// Finds the reporting tool's index and unlocks the next tool. With 3 tools, a report from
    /// index 1 gives nextIndex 2, which is unlocked. A report from index 2 gives 3, which equals
    /// Length, so OnToolActionDone fires and 2 is unlocked again. A tool that is not in the array
    /// leaves nextIndex at 0.
    /// </summary>
    public void ToolActionDone(GameObject tool)
    {
        int nextIndex = 0;
        for (int i = 0; i < _arrayToolObj.Length; i++)
        {
            if (tool == _arrayToolObj[i])
            {
                nextIndex = i + 1;
                break;
            }
        }
        if (nextIndex == _arrayToolObj.Length)
        {
            // Finished

            OnToolActionDone.Invoke();

            // The index is clamped back to the last tool so that UnlockBenchTool never returns
            // early here.
            nextIndex = _arrayToolObj.Length - 1;
        }
        UnlockBenchTool(nextIndex);
    }
}
