/*
 * Drives an eyebrow painting tool with a bobbing tool image. Choosing a sidebar item records it as
 * the mark index, resets the painter checker and shows or hides the tool. Finishing a paint
 * reports that index through OnMarkIndex.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ToolEyebrow : BaseTexturePaintTool
{
    int _markIndex = 0;
    bool _isEnabled = false;

    [SerializeField]
    private CallbackType.UnityEventI _onMarkIndex = new CallbackType.UnityEventI();
    public CallbackType.UnityEventI OnMarkIndex
    {
        get { return _onMarkIndex; }
    }


    public void SetToolEnabled(bool isEnabled)
    {
        // Same-state calls return early so the bob tween is not restarted.
        if (isEnabled == _isEnabled)
        {
            return;
        }

        _isEnabled = isEnabled;
        Vector2 posV2 = new Vector2(190.0f, -120.0f);
        if (!isEnabled)
        {
            // Disabled tools sit 1000 units to the right, at (1190, -120).
            posV2.x += 1000.0f;
        }
        RectTransform toolTrans = Tool.GetComponent<RectTransform>();
        toolTrans.anchoredPosition = posV2;

        // Killing first stops tweens stacking; when enabled, the image bobs 10 units up and back
        // every 0.6 seconds, endlessly.
        toolTrans.DOKill();
        if (isEnabled)
        {
            toolTrans.DOAnchorPosY(posV2.y + 10.0f, 0.6f).SetLoops(-1, LoopType.Yoyo);
        }
    }
    public void StopToolTipAnim()
    {
        Tool.GetComponent<RectTransform>().DOKill();
    }



    protected override void OnDoneSidebarItemChanged(int index)
    {
        bool isEnabled = true;
        _markIndex = index;
        Tool.ResetPainterChecker();

        // Item 0 resets the painter and hides the tool; other items show it.
        if (index == 0)
        {
            ResetPainter();
            isEnabled = false;
        }

        SetToolEnabled(isEnabled);

        _canUpdateAndShow = true;
    }
    public override void OnPaintFinish()
    {
        base.OnPaintFinish();

        // Reports the last chosen item after the base finishing work.
        OnMarkIndex.Invoke(_markIndex);
    }
}
