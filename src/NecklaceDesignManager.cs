/*
 * Runs the necklace-design scene's lifecycle on top of GameSceneKit. Init sets up the UI with its
 * buttons hidden and initialises the logic controller. Removing the loading screen enters the
 * module and shows the intro story, and the game starts only when the UI's scene lock check calls
 * back. Finishing the scene moves on to the map.
 */
using UnityEngine;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.
using DG.Tweening;

public class NecklaceDesignManager : GameSceneKit 
{
	[Space]
	public NecklaceDesignUI _uiController;

	public NecklaceDesignLogic _logicController;


	protected override void Init ()
	{
		this._uiController.Init();
		this._uiController.SetUIBtnShow(false);

		this._logicController.Init();
	}

	protected override void OnLoadingRemoved ()
	{
        bool onlyFirstBlock = false;
        this.EnterModule(GameManager.ScreenName("core_necklacedesign"),onlyFirstBlock);
        this._uiController.ShowSimulateBanner();

		this.ShowIntroStory();
	}
	protected override void StartIntroStory ()
	{
		base.StartIntroStory();

		this._uiController.CheckSceneLock(this._sceneType,()=>{
            this.StartGame();
		});

	}

    /// <summary>
    /// The enter effect starts after 0.1 s; one second later the UI buttons appear and the tool
    /// bench is shown with an empty callback.
    /// </summary>
    private void StartGame()
    {
        StartCoroutine(this.PlayOnEnterEffectByDelay(0.1f));

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1);
        sequence.AppendCallback(()=>{
            this._uiController.SetUIBtnShow(true);
            this._logicController.ShowToolBench(()=>{
                
            });
        });
    }

    /// <summary>
    /// PassedLevelIndex is raised to at least 3 and never lowered, so a stored 5 stays 5. A
    /// LoadingCustom prefab instance is then created and told to load SceneMap.
    /// </summary>
    protected override void ToNextScene()
    {
        MapData.Instance.PassedLevelIndex = Mathf.Max(MapData.Instance.PassedLevelIndex, 3);
        var canvasPrefab = Resources.Load<Loading>("LoadingCustom");
        var canvas = GameObject.Instantiate(canvasPrefab);
        canvas._nextSceneName = "SceneMap";
    }
}
