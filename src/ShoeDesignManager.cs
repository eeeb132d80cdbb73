/*
 * Scene controller for the shoe design game. It initialises UI and logic with the buttons hidden,
 * plays the intro once loading is removed, and starts play after the scene lock check. On leaving,
 * it records progress and loads the map scene.
 */
using UnityEngine;
using DG.Tweening;

public class ShoeDesignManager : GameSceneKit
{
    [Space]
    public ShoeDesignUI _uiController;
    public ShoeDesignLogic _logicController;

    protected override void Init()
    {
        _uiController.Init();
        _uiController.SetUIBtnShow(false);

        _logicController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        bool interval = false;
        EnterModule(GameManager.ScreenName("core_highheelsdesign"), interval);

        _uiController.ShowSimulateBanner();

        ShowIntroStory();
    }

    protected override void StartIntroStory()
    {
        base.StartIntroStory();

        // unlocked
        _uiController.CheckSceneLock(_sceneType, () =>
        {
            StartGame();
        });
    }

    void StartGame()
    {
        StartCoroutine(PlayOnEnterEffectByDelay(0.1f));

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(1f);
        // One second after start, the UI buttons appear and the tool bench opens.
        seq.AppendCallback(delegate
        {
            _uiController.SetUIBtnShow(true);

            _logicController.ShowToolBench(delegate
			{
            });
        });
    }

    protected override void ToNextScene()
    {
        // Progress only rises: a stored 2 becomes 4, while 6 stays 6.
        MapData.Instance.PassedLevelIndex = Mathf.Max(MapData.Instance.PassedLevelIndex, 4);

        Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
}
