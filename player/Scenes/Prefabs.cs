/*
 * Registers builders that make each popup and mark in code when it is requested by name. The
 * yes/no and rate-us popups share Popup, which lays a dimmed full-screen backdrop under a 600 by
 * 500 panel and gives the panel to the controller as _popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs the code loads from Resources: the loading view between scenes, the quit, rate-us and
/// back-to-map popups (a dimmed backdrop and the panel "Popup" with its buttons), the network spinner,
/// the mission done mark and the sticker's unlock particle.
/// </summary>
public static class Prefabs
{
	public static void Register()
	{
		EngineHost.RegisterPrefab("LoadingCustom", () => LaunchScene.LoadingView<Loading>("LoadingCustom").gameObject);
		// The quit and back-to-map popups differ only in their controller type.
		EngineHost.RegisterPrefab("QuitGameCanvas", () => YesNo<QuitGameController>("QuitGameCanvas"));
		EngineHost.RegisterPrefab("TipToMapCanvas", () => YesNo<TipToMapController>("TipToMapCanvas"));
		EngineHost.RegisterPrefab("RateUsCanvas", RateUs);
		EngineHost.RegisterPrefab("NetLoading", () => Build.Canvas("NetLoading").gameObject.AddComponent<NetLoading>().gameObject);
		EngineHost.RegisterPrefab("MissionDoneMark", () =>
		{
			// An 80 by 80 mark that lets taps pass through.
			Image mark = Build.UI("MissionDoneMark", null, 0f, 0f, 80f, 80f).gameObject.AddComponent<Image>();
			mark.sprite = Resources.Load<Sprite>("Common/MissionDoneMark");
			mark.raycastTarget = false;
			return mark.gameObject;
		});
		EngineHost.RegisterPrefab("UnlockParticle", () => new GameObject("UnlockParticle").AddComponent<Particle2DSystem>().gameObject);
	}

	static T Popup<T>(string name, out Transform panel) where T : PopupViewKit
	{
		RectTransform canvas = Build.Canvas(name);
		// The backdrop is built before the panel, so the panel sits above it in draw order.
		Build.Image("Backdrop", canvas, 0f, 0f, Screen.width, Screen.height).color = new Color(0f, 0f, 0f, 0.6f);
		panel = Build.Image("Popup", canvas, 0f, 0f, 600f, 500f).transform;
		T popup = canvas.gameObject.AddComponent<T>();
		Build.Set(popup, "_popup", panel.gameObject);
		return popup;
	}

	static GameObject YesNo<T>(string name) where T : PopupViewKit
	{
		Transform panel;
		T popup = Popup<T>(name, out panel);
		// BtnNo closes the popup without the yes action.
		Build.Button("BtnYes", panel, -140f, -160f, popup, "OnClickYes");
		Build.Button("BtnNo", panel, 140f, -160f, popup, "OnClickClose");
		return popup.gameObject;
	}

	static GameObject RateUs()
	{
		Transform panel;
		RateUsController popup = Popup<RateUsController>("RateUsCanvas", out panel);
		// Frame1 and Frame2 share a rect, as do BtnWhy and BtnNotNow; only Frame1 and BtnWhy show
		// at first.
		popup._frame1 = Build.Image("Frame1", panel, 0f, 60f, 500f, 300f).gameObject;
		popup._frame2 = Build.Image("Frame2", panel, 0f, 60f, 500f, 300f).gameObject;
		popup._frame2.SetActive(false);
		popup._btnWhy = Build.Button("BtnWhy", panel, -140f, -160f, popup, "OnClickWhy").gameObject;
		popup._btnNotNow = Build.Button("BtnNotNow", panel, -140f, -160f, popup, "OnClickClose").gameObject;
		popup._btnNotNow.SetActive(false);
		Build.Button("BtnRateUs", panel, 140f, -160f, popup, "OnClickRateUs");
		// Top right corner of the 600 by 500 panel.
		Build.Button("BtnClose", panel, 260f, 210f, popup, "OnClickClose");
		return popup.gameObject;
	}
}
