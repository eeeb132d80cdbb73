/*
 * Drives the fitting-room scene lifecycle. Init prepares the UI and logic, and removing the
 * loading screen enters the module and starts the intro story. Once the scene lock check passes,
 * the sidebar appears a second later. Leaving records level progress and loads the map through a
 * loading prefab.
 */
using UnityEngine;
using DG.Tweening;

public class FittingRoomManager : GameSceneKit
{
    [Space]
    public FittingRoomUI _uiController;
    
    public FittingRoomLogic _logicController;

    protected override void Init()
    {
        _uiController.Init();
        _uiController.SetUIBtnShow(false);

        _logicController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        bool isAlreadyEnter = false;
        EnterModule(GameManager.ScreenName("core_dressup"), isAlreadyEnter);

        _uiController.ShowSimulateBanner();
        ShowIntroStory();
    }

    protected override void StartIntroStory()
    {
        base.StartIntroStory();

        _uiController.CheckSceneLock(_sceneType, delegate
        {
            StartGame();
        });
    }

    private void StartGame()
    {
        StartCoroutine(PlayOnEnterEffectByDelay(0.1f));

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1f);
        sequence.AppendCallback(delegate 
        {
            _uiController.SetUIBtnShow(true);
            _logicController.ShowBarAnim();
        });
    }

    protected override void ToNextScene()
    {
        // Max keeps progress from moving backwards when this scene is replayed after later levels.
        SingletonKit<MapData>.Instance.PassedLevelIndex = Mathf.Max(SingletonKit<MapData>.Instance.PassedLevelIndex, 5);

        Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
   
}
