/*
 * Runs the hair-design scene on GameSceneKit hooks. Init prepares the UI with its buttons hidden
 * and then the logic. Removing the loading screen enters the module and starts the intro story,
 * and the scene-lock check gates StartGame. ToNextScene records progress and loads the map.
 */
using UnityEngine;

using DG.Tweening;

public class HairDesignManager : GameSceneKit {
    [Space]
    public HairDesignUI _uiController;
    public HairDesignLogic _logicController;

    protected override void Init() {
        _uiController.Init();
        _uiController.SetUIBtnShow(false);
        _logicController.Init();
    }

    protected override void OnLoadingRemoved() {
        bool isEnter = false;
        EnterModule(GameManager.ScreenName("core_hairdesign"), isEnter);

        //-------------------------------------------
        _uiController.ShowSimulateBanner();

        ShowIntroStory();
    }

    protected override void StartIntroStory() {
        base.StartIntroStory();

        _uiController.CheckSceneLock(_sceneType, () => {
            StartGame();
        });
    }

    private static CallbackType.CallbackV fx;
    //-------------------------------------------

    private void StartGame() {
        // After a 1 s interval the UI buttons appear and the tool bench is shown.
        StartCoroutine(PlayOnEnterEffectByDelay(0.1f));

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.0f);
        sequence.AppendCallback(() => {
            _uiController.SetUIBtnShow(true);

            _logicController.ShowToolBench(() => {
            });
        });
    }

    protected override void ToNextScene() {
        // Raises PassedLevelIndex to at least 1 without lowering it, so 0 becomes 1 and 3 stays 3.
        SingletonKit<MapData>.Instance.PassedLevelIndex = Mathf.Max(SingletonKit<MapData>.Instance.PassedLevelIndex, 1);

        Loading _loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        _loading._nextSceneName = "SceneMap";
    }
}
