using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the scene managers; it drives the scene flow itself: Start → preload → Init → the
/// loading view that is up is removed → OnLoadingRemoved → (subclass) EnterModule →
/// ShowIntroStory → StartIntroStory → (subclass) the scene-lock check → the game. The scene
/// wires the logic's done event to GoToNextScene, which leaves through ToNextScene.
/// </summary>
public class GameSceneKit : BaseSceneKit
{
	#region Inspector Settings

	/// <summary> Which scene this is; the scene-lock check reads it. </summary>
	[SerializeField]
	protected GameSceneType _sceneType;

	/// <summary> Full-screen black view that covers the scene while a full-screen ad is due. </summary>
	public GameObject _blackView;

	/// <summary> The scene's enter effect (optional). </summary>
	public ParticleSystem _enterEffect;

	#endregion

	/// <summary> The screen last entered through EnterModule. </summary>
	protected string _screenName = "";

	#region Private Fields

	private bool _isLoadingRemoved = false;
	private bool _isIntroStoryShown = false;
	private bool _isLeaving = false;

	#endregion

	#region Unity

	protected virtual void Start()
	{
		StartPreload();
	}

	#endregion

	#region Scene Flow

	/// <summary>
	/// The preload is done: the scene initialises, then the loading view is taken away.
	/// </summary>
	protected override void PreLoadComplete()
	{
		Init();

		LaunchLogic loadingView = GetLoadingView();
		if (loadingView) {
			StartCoroutine(RemoveLoadingView(loadingView));
		} else {
			LoadingRemoved();
		}
	}

	protected virtual void Init() {}

	/// <summary>
	/// Runs once, when no loading view covers the scene any more.
	/// </summary>
	protected virtual void OnLoadingRemoved() {}

	/// <summary>
	/// Subclasses call this first; from here on the scene is on screen, so no black view stays.
	/// </summary>
	protected virtual void StartIntroStory()
	{
		HideBlackView();
	}

	/// <summary>
	/// Leaves the scene; the scenes that lead on override it (the map leaves through its levels).
	/// </summary>
	protected virtual void ToNextScene() {}

	/// <summary>
	/// Wired in the scene to the logic's done event (the home play button, the story's
	/// _storyDone); leaves the scene once.
	/// </summary>
	public void GoToNextScene()
	{
		if (_isLeaving) {
			return;
		}
		_isLeaving = true;
		ToNextScene();
	}

	/// <summary>
	/// Records the screen entered. With showFullScreenAd a full-screen ad shows behind the black
	/// view, and the intro story starts when the ad closes.
	/// </summary>
	protected void EnterModule(string screenName, bool showFullScreenAd)
	{
		_screenName = screenName;
		if (!showFullScreenAd) {
			return;
		}

		ShowBlackView();
		PluginManager.Instance.ShowFullScreenAd(() => {
			// The scene may be gone by the time the ad closes.
			if (!this) {
				return;
			}
			HideBlackView();
			ShowIntroStory();
		});
	}

	/// <summary>
	/// Starts the intro story, once per scene entry.
	/// </summary>
	protected void ShowIntroStory()
	{
		if (_isIntroStoryShown) {
			return;
		}
		_isIntroStoryShown = true;
		StartIntroStory();
	}

	#endregion

	#region Views

	protected void ShowBlackView()
	{
		if (_blackView) {
			_blackView.SetActive(true);
		}
	}

	protected void HideBlackView()
	{
		if (_blackView) {
			_blackView.SetActive(false);
		}
	}

	/// <summary>
	/// Waits, then plays the scene's enter effect.
	/// </summary>
	protected IEnumerator PlayOnEnterEffectByDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (_enterEffect) {
			_enterEffect.Play();
		}
	}

	#endregion

	#region Private Func.

	/// <summary>
	/// The loading view that is up: a Loading if one lives, else the launch view; null if none.
	/// </summary>
	private LaunchLogic GetLoadingView()
	{
		if (Loading._current) {
			return Loading._current;
		}
		if (LaunchLogic._current) {
			return LaunchLogic._current;
		}
		return null;
	}

	/// <summary>
	/// The loading view is removed only once its progress has ended (the next scene is in and
	/// its minimum time is over).
	/// </summary>
	private IEnumerator RemoveLoadingView(LaunchLogic loadingView)
	{
		while (loadingView && !loadingView.IsLoadingProgressEnded) {
			yield return null;
		}
		if (loadingView) {
			loadingView.Remove();
		}
		LoadingRemoved();
	}

	private void LoadingRemoved()
	{
		if (_isLoadingRemoved) {
			return;
		}
		_isLoadingRemoved = true;
		OnLoadingRemoved();
	}

	#endregion
}
