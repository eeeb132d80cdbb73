using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneLaunch: the LaunchManager and its loading prefab (LaunchLogic with its preload manager, a
/// camera-space canvas, the block image, the content with the animation and the progress bar).
/// </summary>
public static class LaunchScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("SceneLaunch", Create);
	}

	static void Create()
	{
		Build.MainCamera();
		LaunchManager manager = new GameObject("LaunchManager").AddComponent<LaunchManager>();
		manager._loadingPrefab = EngineHost.Asset(() => LoadingView<LaunchLogic>("LaunchLoading").gameObject);
	}

	/// <summary> The loading view both LaunchLogic and its twin Loading (the LoadingCustom prefab) use. </summary>
	public static T LoadingView<T>(string name) where T : LaunchLogic
	{
		RectTransform canvas = Build.Canvas(name);
		T logic = canvas.gameObject.AddComponent<T>();
		logic._canvas = canvas.GetComponent<Canvas>();
		logic._block = Build.Image("Block", canvas, 0f, 0f, Screen.width, Screen.height);
		logic._content = Build.UI("Content", canvas, 0f, 0f, Screen.width, Screen.height).gameObject;
		logic._anim = Build.UI("Anim", logic._content.transform, 0f, 100f, 200f, 200f);
		logic._progress = Build.Image("Progress", logic._content.transform, 0f, -300f, 500f, 40f);
		logic._targetLoadTime = 2f;
		return logic;
	}
}
