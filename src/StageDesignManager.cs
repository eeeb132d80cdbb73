/*
 * Drives the decoration scene through the GameSceneKit lifecycle. Init prepares the UI with its
 * buttons hidden, and prepares the logic. Once loading is removed, it enters the module, shows the
 * banner and starts the intro. After the scene-lock check passes, StartGame waits one second, then
 * shows the buttons and the tool bench. ToNextScene records progress and loads the map.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using DG.Tweening;

public class StageDesignManager : GameSceneKit
{
    [Space]
    public StageDesignUI _uiController;
    public StageDesignLogic _logicController;

    protected override void Init()
	{
		this._uiController.Init();
		this._uiController.SetUIBtnShow(false);

		this._logicController.Init();
    }

	protected override void OnLoadingRemoved()
	{
		bool useLoopBGM = false;
		EnterModule(GameManager.ScreenName("core_roomdecoration"), useLoopBGM);

		this._uiController.ShowSimulateBanner();
		ShowIntroStory();
	}

	protected override void StartIntroStory()
	{
		base.StartIntroStory();
        this._uiController.CheckSceneLock(this._sceneType, () => {
            StartGame();
		});
	}

	void StartGame()
	{
		StartCoroutine(PlayOnEnterEffectByDelay(0.1f));
        Sequence ShowSeq = DOTween.Sequence();
        ShowSeq.AppendInterval(1f);
        ShowSeq.AppendCallback(() => {
            this._uiController.SetUIBtnShow(true);
            this._logicController.ShowToolBench( () => {
				
			});
        });
	}

    protected override void ToNextScene()
    {
		// Max keeps the passed level index from going backward; it only ever rises to at least 6.
		SingletonKit<MapData>.Instance.PassedLevelIndex = Mathf.Max(SingletonKit<MapData>.Instance.PassedLevelIndex, 6);

        // The loading prefab is loaded from Resources, and the map scene is named as its next
        // target.
        Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
}
