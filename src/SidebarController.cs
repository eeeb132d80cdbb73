/*
 * Slides a sidebar panel between two anchored spots and hosts one item inside a scrollable content
 * area. SetShowBarSimpleWithCallback only moves the panel. SetShowBar first removes any previous
 * item, then moves the panel. Once the move ends, CallbackSetShowBar initialises the new item and
 * reparents it into the content. _hasShowSidebar holds the last requested state and stops repeated
 * or pointless moves. The left and right handlers page the content by one view width, clamped at
 * both ends.
 */
using UnityEngine;
using DG.Tweening;
using Unity.Linq;

public class SidebarController : MonoBehaviour
{
    [Space]
    public RectTransform _bar;
    public bool _isHorizontal;
    public RectTransform _barScrollView;
    public RectTransform _barContent;
    public RectTransform _itemParent;

    [Space]
    public Vector2 _barInPos = Vector2.zero;
    public Vector2 _barOutPos = Vector2.zero;

    /// <summary>
    /// This is set when a move is requested, not when it finishes, so a second request during a
    /// slide is measured against the new state.
    /// </summary>
    protected bool _hasShowSidebar;
    protected float _barMoveTime = 0.4f;
    
    public void SetShowBarSimple(bool isShow)
	{
		SetShowBarSimpleWithCallback(isShow);
	}

	public void SetShowBarSimpleWithCallback(bool isShow, CallbackType.CallbackB callback = null)
	{
		// A request for the state already held plays no sound and no tween, but still calls the
		// callback at once.
		if (_hasShowSidebar == isShow)
		{
			if (null != callback)
			{
				callback(isShow);
			}
			return;
		}
		AudioManager.Instance.PlaySoundEffect(isShow ? GameResPath.SFX_BENCHBAR_MOVE_IN:GameResPath.SFX_BENCHBAR_MOVE_OUT, 1f, 0f, true);
		_hasShowSidebar = isShow;

        Vector2 barToPos = isShow ? _barInPos:_barOutPos;
        _bar.DOAnchorPos(barToPos, _barMoveTime).OnComplete(() => {
			if (null != callback)
			{
				callback(isShow);
			}
		});
	}

	public void SetShowBar(bool isShow, RectTransform item = null, CallbackType.CallbackB callback = null)
	{
		if (isShow)
		{
			// Showing always clears the old item first. Hiding when nothing is shown returns
			// without calling the callback.
			ClearSidebarBar();
		}
		else
		{
			if (!_hasShowSidebar)
			{
				// do nothing
				return;
			}
		}
		_hasShowSidebar = isShow;
		// When in and out spots are equal there is no slide, so the item is placed and the callback
		// called at once.
		if (_barInPos.x == _barOutPos.x && _barInPos.y == _barOutPos.y)
		{
			CallbackSetShowBar(isShow, item);
			if (null != callback)
			{
				callback(isShow);
			}
			return;
		}
		float barMoveTime = _barMoveTime;
		AudioManager.Instance.PlaySoundEffect(isShow ? GameResPath.SFX_BENCHBAR_MOVE_IN:GameResPath.SFX_BENCHBAR_MOVE_OUT, 1f, 0f, true);
        Vector2 barToPos = isShow ? _barInPos:_barOutPos;
        _bar.DOAnchorPos(barToPos, barMoveTime).OnComplete(() => {
			CallbackSetShowBar(isShow, item);

			if (null != callback)
			{
				callback(isShow);
			}
		});
	}

	void CallbackSetShowBar(bool isShow, RectTransform item = null)
	{
        if (isShow)
        {
			// The item must carry a SidebarItemKit. Reparenting and sizing wait until InitItem
			// calls back.
			item.GetComponent<SidebarItemKit>().InitItem(() => {
				item.SetParent(_barContent);
				item.anchoredPosition = new Vector2(0, 0);
				// The content gets a 50-unit margin on each axis. For example, a 300x200 item
				// gives 350x250 content.
				_barContent.sizeDelta = new Vector2(item.sizeDelta.x + 50f, item.sizeDelta.y + 50f);
				_barContent.anchoredPosition = Vector2.zero;
				if (_isHorizontal)
				{
					// A horizontal bar shifts the content right by its own width; a vertical bar
					// shifts it down by its height.
					_barContent.anchoredPosition += new Vector2(_barContent.sizeDelta.x, 0);
				}
				else
				{
					_barContent.anchoredPosition -= new Vector2(0, _barContent.sizeDelta.y);
				}
			});
		}
		else
		{
			ClearSidebarBar();
		}
	}

	void ClearSidebarBar()
	{
		if (_barContent.childCount == 0)
		{
			return;
		}
		// Only the first hosted child is handled. It is moved back under _itemParent and parked at
		// (2000, 2000).
		RectTransform item = _barContent.GetChild(0) as RectTransform;
		item.SetParent(_itemParent);
		item.anchoredPosition = new Vector2(2000f, 2000f);
		// This destroys the item's children, not the item itself, so the same item object can be
		// shown again.
		for (int i = 0; i < item.transform.childCount; i++)
		{
			GameObject preSidebarItem = item.transform.GetChild(i).gameObject;
			Destroy(preSidebarItem);
		}
		ResManager.Instance.DisposeAll(false);
	}

	public void JustHideSidebar()
	{
		SetShowBar(false);
	}

	public void HideSidebarWithCallback(CallbackType.CallbackV callback = null)
	{
		SetShowBar(false);
        // The wait is 0.1 s shorter than the slide, so the callback fires before the bar finishes
        // moving. It fires even when SetShowBar returned early.
        Sequence HideSeq = DOTween.Sequence();
        HideSeq.AppendInterval(_barMoveTime - 0.1f);
        HideSeq.AppendCallback(() => {
            if (null != callback)
            {
                callback();
            }
        });
	}

	public void HideSidebar()
	{
		HideSidebarWithCallback();
	}

    public void OnClickBarLeft()
    {
        // Killing the running scroll makes rapid clicks step from the current spot instead of
        // stacking tweens.
        this._barContent.DOKill();
        float barWidth = this._barScrollView.sizeDelta.x;
        float toX = this._barContent.anchoredPosition.x + barWidth;
        // For example, at -500 with a view width of 400, the target is -100; at -200 the target
        // would be 200, so it is clamped to 0.
        if (toX > 0f)
        {
            toX = 0f;
        }
        this._barContent.DOAnchorPosX(toX, 0.3f);
    }

	public void OnClickBarRight()
    {
        this._barContent.DOKill();
        float barWidth = this._barScrollView.sizeDelta.x;
        float contentWidth = this._barContent.sizeDelta.x;
        float toX = this._barContent.anchoredPosition.x - barWidth;
        // The lowest allowed x is the hidden overflow. For example, content 1000 and view 400 give
        // -600, so a step from -300 to -700 stops at -600.
        if (toX < - (contentWidth - barWidth))
        {
            toX = -(contentWidth - barWidth);
        }
        this._barContent.DOAnchorPosX(toX, 0.3f);
    }
}
