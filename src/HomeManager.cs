/*
 * Controls the home scene. Init decides whether the full-screen ad path applies: it does not when
 * everything or no-ads is unlocked, or in the editor. Init then sets up the UI with buttons hidden
 * and the logic, and shows a black view when ads apply. After the loading screen is removed, the
 * scene enters the home module and calls ShowIntroStory itself only when no ad is shown. Once the
 * scene lock check passes, the logic plays its entry animation and the UI buttons are enabled when
 * it ends. Escape opens one quit dialog at a time.
 */
using DG.Tweening;

using UnityEngine;

public class HomeManager : GameSceneKit
{

	[Space]
	public HomeUI _uiController;
	public HomeLogic _logicController;

	private bool _isShowFullScreenAd;
	private bool _isShowingTipQuit = false;


	private void Update()
	{
		// Escape is ignored while a loading screen exists or a quit dialog is open. CloseCallback
		// clears the flag so that the next Escape can open a new dialog.
		if (null == Loading._current && Input.GetKeyDown(KeyCode.Escape) && !_isShowingTipQuit) {
			_isShowingTipQuit = true;
			QuitGameController quitGameController = Instantiate(Resources.Load<QuitGameController>("QuitGameCanvas"));
			quitGameController.GetComponent<QuitGameController>().CloseCallback = (bArgu) =>
			{
				_isShowingTipQuit = false;
			};
		}
	}

	protected override void Init()
	{
		_isShowFullScreenAd = true;
		if (SingletonKit<LockManager>.Instance.IsFullUnlocked()
			|| SingletonKit<LockManager>.Instance.IsNoAdsUnlocked()
            || Application.isEditor) {
			_isShowFullScreenAd = false;
		}
		_uiController.Init();
		_uiController.SetUIBtnShow(false);
		_logicController.Init();
		if (_isShowFullScreenAd) {
			ShowBlackView();
		}
	}

	protected override void OnLoadingRemoved()
	{
        PluginManager.Instance.showBannerSceneIdx = 1;
		SingletonKit<MapData>.Instance._firstInMap = true;
		if (SingletonKit<LockManager>.Instance.IsFullUnlocked()
			|| SingletonKit<LockManager>.Instance.IsNoAdsUnlocked()) {
			// The banner index becomes 100 and all ads are removed only when an unlock holds and
			// GameManager.NoAds is also set.
			if (GameManager.NoAds) {
				PluginManager.Instance.showBannerSceneIdx = 100;
				PluginManager.Instance.RemoveAllAds();
			}
		}
        EnterModule(GameManager.ScreenName("home"), _isShowFullScreenAd);
		_uiController.ShowSimulateBanner();
		// When the ad path applies, the intro story is not started from here.
		if (!_isShowFullScreenAd)
			ShowIntroStory();
	}

	protected override void StartIntroStory()
	{
		base.StartIntroStory();
		_uiController.CheckSceneLock(_sceneType, () =>
		{
			StartGame();
		});
	}

	private void StartGame()
	{
		_uiController.UpdateAfterShow();
		// The entry effect starts 0.1 s later, and it runs alongside the logic animation rather
		// than after it.
		StartCoroutine(PlayOnEnterEffectByDelay(0.1f));
        _logicController.ShowAnim(() =>
        {
            _uiController.SetUIBtnShow(true);

        });
	}

    protected override void ToNextScene()
	{
		Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
		loading._nextSceneName = "SceneOpenStory";
	}
}
