/*
 * Drives an eyeshadow painting tool with no movable tool image. Every sidebar choice clears the
 * paint and records the item index, which is reported when painting finishes. SetMarkIndex lets
 * other code overwrite that index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class ToolEyeshadow : BaseTexturePaintTool
{
    int _markIndex = 0;

    [Space]
    [SerializeField]
    private CallbackType.UnityEventI _onMarkIndex = new CallbackType.UnityEventI();
    public CallbackType.UnityEventI OnMarkIndex
    {
        get { return _onMarkIndex; }
    }


    public void SetMarkIndex(int index)
    {
        _markIndex = index;
    }



    protected override void OnDoneSidebarItemChanged(int index)
    {
        // Paint is cleared for every item here; the painter checker is reset only for item 0.
        ClearPainter();
        if (index == 0)
        {
            Tool.ResetPainterChecker();
        }

        _markIndex = index;
        _canUpdateAndShow = true;
    }

    protected override void SelectItem(int index)
    {
        base.SelectItem(index);
    }
    protected override void SelectReset()
    {
        // A reset is handled as choosing item 0: clear paint, reset the checker, mark index 0.
        OnDoneSidebarItemChanged(0);
    }

    public override void OnPaintFinish()
    {
        base.OnPaintFinish();

        OnMarkIndex.Invoke(_markIndex);
    }
}
