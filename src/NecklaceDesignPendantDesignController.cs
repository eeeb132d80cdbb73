/*
 * Runs the pendant design editor. After the mask controller loads the chosen pendant shape, it
 * shows the tool bench, selects colourful painting and raises OnFirstTip. The colour, pattern and
 * sticker tools each open their sidebar item and highlight their background. The colour and
 * sticker tools keep selection flags, so switching tools first turns the other one off. Bench
 * tools unlock in order as ToolActionDone reports each one finished. Closing stops the active
 * tools, saves a camera capture through NecklacePendant, hides the bench and raises OnDone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class NecklaceDesignPendantDesignController : MonoBehaviour
{
	[Space]
	public MissionController _missionController;

	public BenchController _benchController;

	public SidebarController _sidebarController;

	[Space]
	public GameObject[] _arrayToolObj;
	/// <summary>
	/// Only Init reads this, and it is never changed in this class, so Init unlocks the first tool.
	/// </summary>
	private int _bencToolUnlockIndex = 0;

	[Space]
	public RectTransform _barItemColor;
	public RectTransform _barItemPattern;
	public RectTransform _barItemSticker;


	[Space]
	public Camera _captureCamera;

	public Transform _pendant;
	public NecklaceDesignPendantDesignMask _designMask;
	public NecklacePendant _toolPendant;

	// 0
	[Space]
	public NecklaceDesignPendantColor _toolColor;
	/// <summary>
	/// True while the colour tool is active; ShowColorBar returns early while it is set.
	/// </summary>
	private bool _isToolColorSelected = false;
	// 1
	public BaseSpriteUpdateTool _toolPattern;
	// 2
	public ToolDecorations _toolSticker;
	private bool _isToolStickerSelected = false;

	[Space]
	public RectTransform[] _arrayToolBackground;

	// Events
	[SerializeField] protected UnityEvent _onFirstTip = new UnityEvent();
	[SerializeField] protected UnityEvent _onHideTip = new UnityEvent();
	[SerializeField] protected UnityEvent _onToolActionDone = new UnityEvent();
	[SerializeField] protected UnityEvent _onDone = new UnityEvent();

	public UnityEvent OnFirstTip
	{
		get
		{
			return this._onFirstTip;
		}
	}
	public UnityEvent OnHideTip
	{
		get
		{
			return this._onHideTip;
		}
	}
	public UnityEvent OnToolActionDone
	{
		get
		{
			return this._onToolActionDone;
		}
	}
	public UnityEvent OnDone
	{
		get
		{
			return this._onDone;
		}
	}

	/// <summary>
	/// selectIndex 0, 1 and 2 match the colour, pattern and sticker tools. Each background shows
	/// its Select image only when it is the chosen one and its Normal image otherwise, so an index
	/// outside the array shows Normal on all of them.
	/// </summary>
	private void UpdateToolSelectState(int selectIndex)
	{
		for(int i=0;i<this._arrayToolBackground.Length;i++)
		{
			var returnBG = this._arrayToolBackground[i];
			returnBG.Find("Normal").GetComponent<Image>().enabled = selectIndex==i?false:true;
			returnBG.Find("Select").GetComponent<Image>().enabled = selectIndex==i?true:false;
		}

	}


    /// <summary>
    /// Resets the colour flag so ShowColorBar is not skipped, then locks every tool and unlocks the
    /// first.
    /// </summary>
    public void Init()
    {
        
        this._isToolColorSelected = false;

        this.LockBenchTool();
        this.UnlockBenchTool(this._bencToolUnlockIndex);
    }
    private void LockBenchTool()
    {
        for(int i=0;i<this._arrayToolObj.Length;i++)
        {
            RectTransform _obj = this._arrayToolObj[i].GetComponent<RectTransform>();
            this._missionController.LockBenchTool(_obj);
        }
    }
    private void UnlockBenchTool(int index)
    {
    	if(index>=this._arrayToolObj.Length)
    	{
    		return;
    	}
        RectTransform _obj = this._arrayToolObj[index].GetComponent<RectTransform>();
        this._missionController.UnlockBenchTool(_obj);
    }

	/// <summary>
	/// Hiding the bench also raises OnHideTip, so any tip is removed as the bench goes away.
	/// </summary>
	private void SetShowBenchBar(bool isShow,CallbackType.CallbackV callback)
	{
		if(!isShow)
		{
			this.OnHideTip.Invoke();
		}
		this._benchController.SetShowBenchWithCallback(isShow,(bool argIsShow)=>{
            callback();
		},-1);
	}
	/// <summary>
	/// The mask and frame for index are loaded before the bench appears. The colour tool is
	/// switched to colourful and clicked only after the bench has shown.
	/// </summary>
	public void ShowBenchBar(int index)
	{
		this._designMask.UpdateByIndex(index,()=>{
            this.SetShowBenchBar(true,()=>{
                // First Set painter color
                this._toolColor.OnChangeColor(1);
                // Click painter
                this._toolColor.GetComponent<ScribbleTool>().TriggerClickTool();

                this.OnFirstTip.Invoke();
            });
		});
	}
	/// <summary>
	/// Tools are stopped before Save runs, and OnDone is raised only after the bench has hidden.
	/// </summary>
	public void OnClickClose()
	{
        this.StopToolColor();
        this.StopToolSticker();

        this.Save();
		this.SetShowBenchBar(false,()=>{
			this.OnDone.Invoke();
		});
	}

	public void ShowColorBar()
	{
		if(this._isToolColorSelected)
		{
			return;
		}
		this.OnHideTip.Invoke();
        // Clean sticker tool
        this.StopToolSticker();

        // The colour tool's image stops taking clicks while it is selected; StopToolColor turns
        // raycasts back on.
        this._toolColor.GetComponent<Image>().raycastTarget = false;
        this._isToolColorSelected = true;
		this._sidebarController.SetShowBar(true,this._barItemColor);
		this.UpdateToolSelectState(0);
	}
	/// <summary>
	/// The colour tool is clicked again only if it was selected, which turns it off. The flag is
	/// cleared and raycasts are restored in every case, so calling this with nothing selected
	/// triggers no click.
	/// </summary>
	public void StopToolColor()
	{
        if(this._isToolColorSelected)
        {
            this._toolColor.GetComponent<ScribbleTool>().TriggerClickTool();
        }

        this._isToolColorSelected = false;
        this._toolColor.GetComponent<Image>().raycastTarget = true;
	}

	public void ShowPatternBar()
	{
		this.OnHideTip.Invoke();
        this.StopToolColor();
        this.StopToolSticker();

        this._sidebarController.SetShowBar(true,this._barItemPattern);
		this.UpdateToolSelectState(1);
	}

	/// <summary>
	/// Unlike ShowColorBar, this has no early return, so repeated calls reapply the same state.
	/// </summary>
	public void ShowStickerSidebar()
	{
		this.OnHideTip.Invoke();
		this.StopToolColor();

		this._toolSticker.SetItemMovable(true);
		this._isToolStickerSelected = true;

		this._sidebarController.SetShowBar(true,this._barItemSticker);
		this.UpdateToolSelectState(2);
	}
    public void StopToolSticker()
    {
        if(this._isToolStickerSelected)
        {
            this._toolSticker.SetItemMovable(false);
        }

        this._isToolStickerSelected = false;
    }


	/// <summary>
	/// Tools the done.
	/// </summary>
	/// <param name="tool">Tool.</param>
	public void ToolActionDone(GameObject tool)
	{
        // A tool at position i unlocks position i + 1. With three tools, finishing tool 0 unlocks
        // tool 1. Finishing tool 2 gives 3, which equals the length, so OnToolActionDone is raised
        // and index 2 is unlocked again. A tool not found in the array leaves index at 0 and
        // unlocks the first tool.
        int index = 0;
        for(int i=0;i<this._arrayToolObj.Length;i++)
        {
            if(tool==this._arrayToolObj[i])
            {
                index = i+1;
                break;
            }
        }
        if(index==this._arrayToolObj.Length)
        {
			this.OnToolActionDone.Invoke();
            index = this._arrayToolObj.Length-1;
        }
		
        this.UnlockBenchTool(index);
	}

    private void Save()
    {
        this._toolPendant.SaveDesign(this._captureCamera);
    }

    /// <summary>
    /// Passing 0 to each tool clears it, returning the editor to a blank pendant.
    /// </summary>
    public void CleanEditView()
    {
        this._toolColor.OnChangeColor(0);   // clear color
        this._toolPattern.OnClickSidebarItem(0);    // Clear pattern
        this._toolSticker.OnClickSidebarItem(0);    // Clear all sticker
    }
}
