/*
 * Scene controller for the opening story. It initialises the UI and story logic, waits for the
 * scene-lock check after the intro, and then starts the story at the step chosen in the inspector.
 * When the scene ends, it spawns a loading screen that leads to the map scene.
 */
using UnityEngine;

public class OpenStoryManager : GameSceneKit
{
    [Space]
    public STEP _startStep = STEP.Phone;

    [Space]
    public OpenStoryUI _uiController;
    public OpenStoryLogic _logicController;

    public enum STEP
    {
        Phone,
        Text,
        CheckBox
    }
    protected override void Init()
    {
        _uiController.Init();
        _uiController.SetUIBtnShow(false);
        _logicController.Init();
    }
    protected override void OnLoadingRemoved()
    {
        // The intro story only runs after the loading screen is removed.
        EnterModule(GameManager.ScreenName("story"), false);
        _uiController.ShowSimulateBanner();
        ShowIntroStory();
    }
    
    protected override void StartIntroStory()
    {
        base.StartIntroStory();
        // StartGame runs only once the scene-lock check calls back.
        _uiController.CheckSceneLock(_sceneType, () => {
            StartGame();
        });
    }
    
    void StartGame()
    {
        StartCoroutine(PlayOnEnterEffectByDelay(0.1f));
        if(_startStep == STEP.Phone)
        {
            _logicController.ShowPhone();
        }
        else if(_startStep == STEP.Text)
        {
            _logicController.ShowMiaText();
        }
        else if (_startStep == STEP.CheckBox)
        {
            _logicController.ShowCheckBox();
        }
    }
    protected override void ToNextScene()
    {
        var loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
        loading._nextSceneName = "SceneMap";
    }
}
