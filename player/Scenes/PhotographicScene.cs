/*
 * Builds the photo scene in code: a "View" object holding the seven stage items, the model and
 * three photographers, then the two cameras, the edit and frame views, the canvas buttons and the
 * edit tools. Each stage item gets a ResPreloadKit with a URL pattern built from its name, and is
 * passed to the stage handler under a field name built from that name. The pen's PhotographicPen
 * and ScribbleTool share one screen-sized painter.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ScenePhotographic: the stage "View" (PhotographicStageHandler) with the stage items chosen in the
/// stage design (ResPreloadKits), the dressed model and the three photographers; the capture and edit
/// cameras; "EditView" with the captured photo, the pen's painter and the glasses, headwear and sticker
/// tools; "FrameView" with the framed photo; on the canvas the capture, back, save and done buttons, the
/// tap area over the frame, the finger tip, the bench of the four edit tools (its close button ends the
/// edit) and their sidebar (its close button brings the bench back).
/// </summary>
public static class PhotographicScene
{
	/// <summary>
	/// Items and ItemX are read by the same index, so both need the same length and order; each x
	/// is the item's horizontal place in the view.
	/// </summary>
	static readonly string[] Items = { "Balloon", "TableItem", "LongTableWall", "LongTable", "LongTableItem", "Carpet", "Sofa" };
	static readonly float[] ItemX = { -1.5f, 2.5f, 7.94f, 7.94f, 8.6f, 14.6f, 16.2f };
	static readonly string[] Tools = { "Glasses", "Headwear", "Sticker", "Pen" };

	public static void Register()
	{
		EngineHost.RegisterScene("ScenePhotographic", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<PhotographicManager, PhotographicLogic>(GameSceneType.Photographic);
		PhotographicLogic logic = (PhotographicLogic)parts.Logic;
		GameObject view = Build.Empty("View", null);
		logic._stageHandler = view.AddComponent<PhotographicStageHandler>();
		logic._stageHandler._view = view.transform;
		for (int i = 0; i < Items.Length; i++)
		{
			// Only index 4, LongTableItem, gets 0 as the last argument, and every other item gets
			// 1; the URL keeps a {0} placeholder, e.g. StageDesign/Sofa/{0}.png.
			ResPreloadKit kit = Build.Sprite(Items[i], view.transform, ItemX[i], i == 4 ? 0f : 1f).gameObject.AddComponent<ResPreloadKit>();
			kit._asset.url = "StageDesign/" + Items[i] + "/{0}.png";
			// The name is an underscore plus the item name with its first letter lowercased:
			// LongTableWall gives _longTableWall.
			Build.Set(logic._stageHandler, "_" + char.ToLower(Items[i][0]) + Items[i].Substring(1), kit);
		}
		logic._model = FittingRoomScene.Model("Model", view.transform, -5f, -2.6f, 0.5f);
		logic._npc1 = Npc("Npc1", view.transform, -2.2f);
		logic._npc2 = Npc("Npc2", view.transform, 5.4f);
		logic._npc3 = Npc("Npc3", view.transform, 12.4f);
		logic._walkSoundEffect = Resources.Load<AudioClip>("Photographic/Walk");
		logic._captureCamera = Build.Empty("CaptureCamera", null).AddComponent<Camera>();
		logic._editCamera = Build.Empty("EditCamera", null).AddComponent<Camera>();

		logic._editView = Build.Empty("EditView", null).transform;
		logic._editImage = Build.Sprite("EditImage", logic._editView);
		// The photo sprite starts empty, so nothing shows here until one is assigned.
		logic._editImage.sprite = null;
		RenderTexturePainter painter = Build.Empty("Painter", logic._editView).AddComponent<RenderTexturePainter>();
		// The pen's painter is sized to the screen in pixels.
		painter.canvasWidth = Screen.width;
		painter.canvasHeight = Screen.height;
		logic._toolGlasses = Scaffold.Stickers("Glasses", logic._editView, new Vector3(1f, 1f, 0f), new Vector2(3f, 3f));
		logic._toolHeadwear = Scaffold.Stickers("Headwear", logic._editView, new Vector3(1f, 2.5f, 0f), new Vector2(3f, 3f));
		logic._toolSticker = Scaffold.Stickers("Sticker", logic._editView, Vector3.zero, new Vector2(7.68f, 10.24f));
		foreach (ToolDecorations tool in new[] { logic._toolGlasses, logic._toolHeadwear, logic._toolSticker })
			tool._formatImage = "Photographic/" + tool.name + "/{0}.png";
		logic._toolDoneParticle = Build.Empty("ToolDoneParticle", logic._editView).AddComponent<ParticleSystem>();
		logic._frameView = Build.Empty("FrameView", null).transform;
		logic._frameView.localPosition = new Vector3(200f, 200f, 0f);
		logic._frameImage = Build.Sprite("FrameImage", logic._frameView);
		logic._frameImage.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

		logic._tapFrameArea = Build.Button("TapFrameArea", parts.Canvas, 0f, 100f, logic, "OnClickFrame").GetComponent<Image>();
		logic._tapFrameArea.rectTransform.sizeDelta = new Vector2(Screen.width / 2f, Screen.height / 2f);
		logic._tapFrameArea.color = Color.clear;
		// Clear and not a raycast target, so as built the tap area neither shows nor catches taps.
		logic._tapFrameArea.raycastTarget = false;
		logic._btnCapture = Hidden(Build.Button("BtnCapture", parts.Canvas, 0f, -300f, logic, "OnClickCapture"));
		logic._btnBack = Hidden(Build.Button("BtnBack", parts.Canvas, -300f, -300f, logic, "OnClickBtnBack"));
		logic._btnSave = Hidden(Build.Button("BtnSave", parts.Canvas, -120f, -300f, logic, "OnClickSave"));
		logic._btnDone = Hidden(Build.Button("BtnDone", parts.Canvas, 120f, -300f, logic, "OnClickDone"));
		// The finger tip starts hidden and never blocks taps.
		logic._fingerTip = Build.Image("FingerTip", parts.Canvas);
		logic._fingerTip.enabled = false;
		logic._fingerTip.raycastTarget = false;

		RectTransform[] tools;
		logic._benchController = Scaffold.Bench(parts.Canvas, "Bench", out tools, Tools);
		Build.Button("BtnClose", logic._benchController._bench, 330f, 0f, logic, "CloseBenchShowSave");
		logic._sidebarController = Scaffold.Sidebar(parts.Canvas);
		Build.Button("BtnClose", logic._sidebarController._bar, 0f, 450f, logic, "CloseBarShowBench");
		ToolDecorations[] decorations = { logic._toolGlasses, logic._toolHeadwear, logic._toolSticker };
		// Only the first three Tools entries are sticker tools, matched to decorations by index;
		// Tools[3], the pen, is wired after the loop.
		for (int i = 0; i < 3; i++)
		{
			// Handler and field names come from the tool name, e.g. ShowGlassesSidebar and
			// _barItemGlasses.
			tools[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(logic, "Show" + Tools[i] + "Sidebar");
			Build.Set(logic, "_barItem" + Tools[i], Scaffold.Items(logic._sidebarController, Tools[i], 6, 0, decorations[i], "OnClickSidebarItem"));
		}
		logic._toolPen = tools[3].gameObject.AddComponent<PhotographicPen>();
		logic._toolPen._painter = painter;
		// PhotographicPen and ScribbleTool both get the same painter, the one under EditView.
		tools[3].gameObject.AddComponent<ScribbleTool>()._arrayPainter = new[] { painter };
		tools[3].gameObject.AddComponent<Button>().onClick.AddPersistentListener(logic, "ShowPenSidebar");
		logic._barItemPen = Scaffold.Items(logic._sidebarController, "Pen", 16, 0, logic._toolPen, "OnChangeColor");
		logic._uiController = Scaffold.End<PhotographicUI>(parts);
	}

	/// <summary>
	/// A photographer: an empty object at y -2.2 and half scale with a SkeletonAnimation added; no
	/// skeleton data is set here.
	/// </summary>
	static SkeletonAnimation Npc(string name, Transform parent, float x)
	{
		GameObject npc = Build.Empty(name, parent);
		npc.transform.localPosition = new Vector3(x, -2.2f, 0f);
		npc.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		return npc.AddComponent<SkeletonAnimation>();
	}

	/// <summary>
	/// Hides the button and hands back its RectTransform for the logic's fields.
	/// </summary>
	static RectTransform Hidden(Button button)
	{
		button.gameObject.SetActive(false);
		return (RectTransform)button.transform;
	}
}
