/*
 * Scene entry that ties the photo-shoot UI and logic into the shared scene lifecycle: preload
 * setup, init, the intro story, a gated start that walks the model to stage 1, and the move to the
 * map.
 */
using DG.Tweening;
using UnityEngine;

public class PhotographicManager : GameSceneKit
{
    [Space]
    public PhotographicUI _uiController;
    public PhotographicLogic _logicController;

    public override void ActionBeforePreload()
    {
        base.ActionBeforePreload();
        _logicController.InitBeforePreload();
    }

    protected override void Init()
    {
        _uiController.Init();
        _uiController.SetUIBtnShow(false);
        _logicController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        bool autoEnterGame = false;
        this.EnterModule(GameManager.ScreenName("core_selfie"), autoEnterGame);

        _uiController.ShowSimulateBanner();
        this.ShowIntroStory();
    }

    protected override void StartIntroStory()
    {
        base.StartIntroStory();
        _uiController.CheckSceneLock(_sceneType, delegate ()
        {
            StartGame();
        });
    }

    void StartGame()
    {
        StartCoroutine(PlayOnEnterEffectByDelay(0.1f));

        // Waits one second before showing the UI buttons and starting the first walk.
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        seq.AppendCallback(delegate ()
        {
            _uiController.SetUIBtnShow(true);
            _logicController.ModelWalkToStage1(delegate ()
            {
            });
        });
    }

    protected override void ToNextScene()
    {
        // Max keeps the passed level index at 7 or above and never lowers a higher value.
        SingletonKit<MapData>.Instance.PassedLevelIndex = Mathf.Max(SingletonKit<MapData>.Instance.PassedLevelIndex, 7);
        Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
}
