/*
 * Controls the makeup scene. Before preloading it lets the logic prepare its hair items. Init sets
 * up the UI with buttons hidden, then the logic. After the loading screen is removed, the scene
 * enters the module without the full-screen ad path and starts the intro story. Once the scene
 * lock check passes, the entry effect plays, and one second later the buttons and the tool bench
 * appear. ToNextScene records progress and loads the map scene.
 */
using DG.Tweening;

using UnityEngine;

public class MakeupManager : GameSceneKit
{

	[Space]

	public MakeupUI _uiController;
	public MakeupLogic _logicController;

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
        EnterModule(GameManager.ScreenName("core_makeup"), false);
		_uiController.ShowSimulateBanner();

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
		StartCoroutine(PlayOnEnterEffectByDelay(0.1f));

		Sequence sequenceTimeline = DOTween.Sequence();
		// Buttons and the bench wait 1 s after the entry effect was scheduled.
		sequenceTimeline.AppendInterval(1.0f);
		sequenceTimeline.AppendCallback(() =>
		{
			_uiController.SetUIBtnShow(true);
			_logicController.ShowToolBench(() =>
			{
			});
		});
	}

	protected override void ToNextScene()
	{
		// Max keeps the higher progress: a passed index of 5 stays 5, while 1 is raised to 2.
		SingletonKit<MapData>.Instance.PassedLevelIndex = Mathf.Max(SingletonKit<MapData>.Instance.PassedLevelIndex, 2);
		Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
		loading._nextSceneName = "SceneMap";
	}
}
