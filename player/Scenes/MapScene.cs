using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneMap: the scroll view (MapScrollView, AREA taps, horizontal) over "View", a map three screens
/// wide holding the seven levels "Level1".."Level7" (each a "Bg" tinted by its state, a "TapArea" and a
/// "TipPos"), the tip and the entry particle; the tap particle and sound; the black view; the button
/// bar's rate-us button (→ the UI's ShowRateUs).
/// </summary>
public static class MapScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("SceneMap", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<MapManager, MapLogic>(GameSceneType.Map);
		Image scroll = Build.Image("ScrollView", parts.Canvas, 0f, 0f, Screen.width, Screen.height);
		MapScrollView map = scroll.gameObject.AddComponent<MapScrollView>();
		((MapLogic)parts.Logic)._mapScrollView = map;
		map._canvasScaler = parts.Canvas.GetComponent<CanvasScaler>();
		map._view = Build.Image("View", scroll.transform, 0f, 0f, Screen.width * 3f, Screen.height).rectTransform;
		map._arrayLevel = new RectTransform[7];
		for (int i = 0; i < 7; i++)
		{
			RectTransform level = Build.UI("Level" + (i + 1), map._view, -960f + 320f * i, i % 2 == 0 ? 100f : -150f, 300f, 360f);
			Build.Image("Bg", level, 0f, 0f, 300f, 360f).raycastTarget = false;
			Build.Image("TapArea", level, 0f, 0f, 240f, 300f);
			Build.UI("TipPos", level, 0f, 130f, 10f, 10f);
			map._arrayLevel[i] = level;
		}
		Image tip = Build.Image("Tip", map._view, 0f, 0f, 80f, 80f);
		tip.enabled = false;
		tip.raycastTarget = false;
		map._tip = tip.rectTransform;
		map._showEntryParticle = Build.UI("ShowEntryParticle", map._view).gameObject.AddComponent<ParticleSystem>();
		map._tapParticle = Build.UI("TapParticle", scroll.transform).gameObject.AddComponent<ParticleSystem>();
		map._tapSoundEffect = Resources.Load<AudioClip>("Map/tap");
		MapUI ui = Scaffold.End<MapUI>(parts, false);
		map._uiController = ui;
		Build.Button("BtnRateUs", ui._uiButtons.transform, 320f, 450f, ui, "ShowRateUs");
		parts.Manager._blackView = HomeScene.BlackView(ui.transform);
	}
}
