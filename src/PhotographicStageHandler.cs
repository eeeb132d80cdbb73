/*
 * Turns the stage choices held by StageDesignData into asset urls for seven preload kits, and
 * slides a view between three fixed horizontal positions. Each kit's url field holds a format
 * template whose {0} is filled with the index stored for its target. MoveToStage1 to MoveToStage3
 * pass fixed x values to MoveView, which tweens the view's local x at constant speed over the
 * given time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PhotographicStageHandler : MonoBehaviour
{
    public Transform _view;

    public ResPreloadKit _balloon;
    public ResPreloadKit _tableItem;
    public ResPreloadKit _longTableWall;
    public ResPreloadKit _longTable;
    public ResPreloadKit _longTableItem;
    public ResPreloadKit _carpet;
    public ResPreloadKit _sofa;

    /// <summary>
    /// Each url is overwritten with its formatted result, so the template is consumed and a second
    /// call would format an already formatted string. For example, a template "item_{0}.png" with
    /// index 2 becomes "item_2.png".
    /// </summary>
    public void InitPreloadItem()
    {
        StageDesignData stageData = StageDesignData.Instance;

        // balloon
        _balloon._asset.url = string.Format(_balloon._asset.url, stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.BALLOON));

        // table item
        _tableItem._asset.url = string.Format(_tableItem._asset.url, stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.TABLE_ITEM));

        // table_wall
        _longTableWall._asset.url = string.Format(_longTableWall._asset.url, stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.LONG_TABLE_WALL));

        // long table
        int longTableIndex = stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.LONG_TABLE);
        // Index 0 is the default for every target, so with no saved long table choice the long
        // table item url is replaced outright; otherwise it is formatted with the long table's index.
        _longTable._asset.url = string.Format(_longTable._asset.url, longTableIndex);

        if (longTableIndex <= 0)
            _longTableItem._asset.url = "PhotographicStageHandler/xxx.png";
        else
            _longTableItem._asset.url = string.Format(_longTableItem._asset.url, longTableIndex);

        // carpet
        _carpet._asset.url = string.Format(_carpet._asset.url, stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.CARPET));

        // sofa
        _sofa._asset.url = string.Format(_sofa._asset.url, stageData.GetTargetIndex(StageDesignData.TARGET_TYPE.SOFA));
    }

    public void MoveToStage1(float time)
    {
        MoveView(0f, time);
    }

    public void MoveToStage2(float time)
    {
        MoveView(-7.94f, time);
    }

    public void MoveToStage3(float time)
    {
        MoveView(-15.36f, time);
    }

    private void MoveView(float toX, float time)
    {
        // The tween is skipped only when the view's local x already equals the target exactly.
        if (_view.localPosition.x == toX)
            return;
        // Only local x moves; y and z keep their values.
        _view.DOLocalMoveX(toX, time).SetEase(Ease.Linear);
    }
}
