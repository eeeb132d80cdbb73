/*
 * Controls the map scene. Init decides whether a full-screen ad is due and sets up the UI with
 * buttons hidden, then sets up the map. After loading it enters the module and starts the intro
 * story at once when no ad is due. Once the scene lock check passes, StartGame plays the
 * first-visit effect, runs the scroll animation that shows the buttons, and shows any pending
 * rate-us prompt.
 */
using UnityEngine;

public class MapManager : GameSceneKit
{
    [Space]
    public MapUI _uiController;
    public MapLogic _logicController;

    bool _isShowFullScreenAd = false;


    protected override void Init()
    {
        _isShowFullScreenAd = true;

        // Any one of these conditions skips the ad: first visit this session, a full or no-ads
        // unlock, or running in the editor.
        if (MapData.Instance._firstInMap ||      // 1st play
            LockManager.Instance.IsFullUnlocked() || // purchased full unlock
            LockManager.Instance.IsNoAdsUnlocked() ||
            Application.isEditor)
        {
            _isShowFullScreenAd = false;
        }

        _uiController.Init();
        _uiController.SetUIBtnShow(false);
        _logicController.Init();

        if (_isShowFullScreenAd)
        {
            ShowBlackView();
        }
    }

    protected override void OnLoadingRemoved()
    {
        EnterModule(GameManager.ScreenName("map"), _isShowFullScreenAd);
        _uiController.ShowSimulateBanner();

        if (!_isShowFullScreenAd)
        {
            ShowIntroStory();
        }
    }

    protected override void StartIntroStory()
    {
        base.StartIntroStory();

        _uiController.CheckSceneLock(_sceneType,
            () =>
            {
                StartGame();
            });
    }

    void StartGame()
    {
        if (MapData.Instance._firstInMap)
        {
            // Cleared before the effect starts, so it plays only on the first map entry until
            // MapData.Reset sets the flag again.
            MapData.Instance._firstInMap = false;
            StartCoroutine(PlayOnEnterEffectByDelay(0.1f));
        }


        _logicController.StartAnim(() => { _uiController.SetUIBtnShow(true); });


        if (MapData.Instance._showRateUsOnEnter)
        {
            // One-shot: the flag is cleared so the prompt shows once per request.
            MapData.Instance._showRateUsOnEnter = false;
            _uiController.ShowRateUs();
        }
    }
}
