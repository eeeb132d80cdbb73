using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneHome: HomeLogic with the Spine model ("jinru" intro, then the "huxi" idle), the Spine title
/// ("jinru") and the play button (→ the manager's GoToNextScene); HomeUI with the corner buttons and the
/// more-games button it moves after a purchase (rate us opens the popup); the black view that covers
/// the scene while the full-screen ad is due.
/// </summary>
public static class HomeScene
{
	static readonly string[] CornerButtons = { "_btnPrivacyPolicy", "_btnFacebook", "_btnMute", "_btnShop", "_btnRateUs" };

	public static void Register()
	{
		EngineHost.RegisterScene("SceneHome", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<HomeManager, HomeLogic>(GameSceneType.Home);
		HomeLogic logic = (HomeLogic)parts.Logic;
		logic._model = Skeleton("Model", logic.transform, -60f, 1.2f);
		logic._model.skeletonData.AddAnimation("huxi", 2f);
		logic._title = Skeleton("Title", logic.transform, 380f, 1f);
		logic._btnPlay = (RectTransform)Build.Button("BtnPlay", logic.transform, 0f, -330f, parts.Manager, "GoToNextScene").transform;
		HomeUI ui = Scaffold.End<HomeUI>(parts, false);
		Transform bar = ui._uiButtons.transform;
		ui._btnMoreGames = Build.Image("BtnMoreGames", bar, 300f, 110f).rectTransform;
		UIButtonManager buttons = (UIButtonManager)Build.Get(ui, "_buttonManager");
		for (int i = 0; i < CornerButtons.Length; i++)
		{
			Build.Set(buttons, CornerButtons[i], Build.Image("B" + CornerButtons[i].Substring(2), bar, -300f + 150f * i, -400f).rectTransform);
		}
		buttons._btnRateUs.gameObject.AddComponent<Button>().onClick.AddPersistentListener(ui, "ShowRateUs");
		parts.Manager._blackView = BlackView(ui.transform);
	}

	static SkeletonGraphic Skeleton(string name, Transform parent, float y, float introTime)
	{
		SkeletonGraphic skeleton = Build.UI(name, parent, 0f, y, 500f, 600f).gameObject.AddComponent<SkeletonGraphic>();
		skeleton.skeletonData.AddAnimation("jinru", introTime);
		skeleton.raycastTarget = false;
		return skeleton;
	}

	/// <summary> The full-screen black view, hidden until the manager shows it; last, so on top. </summary>
	public static GameObject BlackView(Transform canvas)
	{
		Image black = Build.Image("BlackView", canvas, 0f, 0f, Screen.width, Screen.height);
		black.color = Color.black;
		black.gameObject.SetActive(false);
		return black.gameObject;
	}
}
