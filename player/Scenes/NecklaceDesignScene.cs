/*
 * Builds the necklace-design scene entirely in code. There are two world roots: the neck view with
 * the chain and pendant sprite tools, and the design view with its capture camera and layered
 * pendant shape. The scene canvas gets the main bench, missions and sidebar, and a second canvas
 * under the design view holds the designer's bench and sidebar. Clicks, item choices and finish
 * events are joined as persistent listeners, so each chain, pendant or design result reaches
 * MissionController.MissionDone for its own bench tool. Work runs between Scaffold.Begin, which
 * supplies manager, logic and canvas, and Scaffold.End, whose result becomes the logic's UI
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneNecklaceDesign: the neck view (chain and pendant) and the pendant design view (mask, colour
/// painter, pattern, stickers, frame and the capture camera, with its own bench and sidebar) trade
/// places along x; the main bench opens the chain, pendant and design sidebars.
/// </summary>
public static class NecklaceDesignScene
{
	public static void Register()
	{
		// Only hands Create to EngineHost under the scene name; nothing is built until Create is
		// called.
		EngineHost.RegisterScene("SceneNecklaceDesign", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<NecklaceDesignManager, NecklaceDesignLogic>(GameSceneType.NecklaceDesign);
		NecklaceDesignLogic logic = (NecklaceDesignLogic)parts.Logic;
		RectTransform canvas = parts.Canvas;

		// A parentless world root; the chain sits at y 1 and the pendant below it at y -0.5.
		Transform neck = Build.Empty("ViewNeck", null).transform;
		BaseSpriteUpdateTool chain = SpriteTool<BaseSpriteUpdateTool>("Chain", neck, 0f, 1f, "NecklaceDesign/Chain/{0}.png");
		NecklacePendant pendant = SpriteTool<NecklacePendant>("Pendant", neck, 0f, -0.5f, "NecklaceDesign/Pendant/{0}.png");
		// The pendant's extension target is a hidden Design sprite child, and its icon and image
		// formats are bare file names without a folder.
		pendant._extensionTarget = Build.Sprite("Design", pendant.transform);
		pendant._extensionTarget.enabled = false;
		pendant._extensionIconFormat = "pendant_icon_{0}.png";
		pendant._extensionImageFormat = "pendant_{0}.png";

		Transform view = Build.Empty("ViewDesign", null).transform;
		// Placed at x 7.68 so the design view starts apart from the neck view at the origin.
		view.localPosition = new Vector3(7.68f, 0f, 0f);
		Camera capture = Build.Empty("CaptureCamera", view).AddComponent<Camera>();
		// Ten units back on z keeps the sprites at z 0 in front of the camera.
		capture.transform.localPosition = new Vector3(0f, 0f, -10f);
		capture.orthographic = true;
		// Orthographic size is half the view height in world units, so dividing by 200 gives 100
		// pixels per unit: a 1080-pixel screen yields 5.4, a view 10.8 units tall.
		capture.orthographicSize = Screen.height / 200f;
		Transform shape = Build.Empty("PendantDesign", view).transform;
		shape.localPosition = new Vector3(0f, 0.5f, 0f);
		NecklaceDesignPendantDesignMask mask = shape.gameObject.AddComponent<NecklaceDesignPendantDesignMask>();
		mask._pendant = shape;
		mask._formatImageMask = "NecklaceDesign/Mask/{0}.png";
		mask._formatImageFrame = "NecklaceDesign/Frame/{0}.png";
		mask._base = Build.Sprite("Base", shape);
		mask._colorPainter = Build.Empty("Color", shape).AddComponent<RenderTexturePainter>();
		mask._colorPainter.canvasWidth = 200;
		mask._colorPainter.canvasHeight = 300;
		mask._colorPainter.brushSize = 100f;
		// This material is shared, because the pattern renderer is given it two lines down.
		mask._maskMaterial = new Material(Shader.Find("Sprites/Default"));
		BaseSpriteUpdateTool pattern = SpriteTool<BaseSpriteUpdateTool>("Pattern", shape, 0f, 0f, "NecklaceDesign/Pattern/{0}.png");
		pattern._target.material = mask._maskMaterial;
		pattern._target.enabled = false;
		mask._frame = Build.Sprite("Frame", shape);
		// The sticker area is 2 by 3 units, centred on the pendant shape's world position, and the
		// mask's sticker renderer lives on the tool's collision area object.
		ToolDecorations stickers = Scaffold.Stickers("StickerTool", shape, shape.position, new Vector2(2f, 3f));
		stickers._formatImage = "NecklaceDesign/Sticker/{0}.png";
		mask._sticker = stickers._maskCollisionArea.AddComponent<SpriteRenderer>();

		RectTransform[] tools;
		logic._benchController = Scaffold.Bench(canvas, "Bench", out tools, "Chain", "Pendant", "Design");
		// Mission objects are the bench tools themselves in the order Chain, Pendant, Design, and
		// the MissionDone wiring below indexes tools[0] to tools[2] on that order.
		logic._arrayMissionObj = System.Array.ConvertAll(tools, t => t.gameObject);
		MissionController missions = Scaffold.Missions(canvas, logic._arrayMissionObj);
		SidebarController sidebar = Scaffold.Sidebar(canvas);
		Build.Button("BtnClose", sidebar.transform, 0f, 430f, logic, "CloseBarShowBenchCheckDone");
		OnClick(tools[0], logic, "ShowChainSidebar");
		OnClick(tools[1], logic, "ShowPendantSidebar");
		OnClick(tools[2], logic, "ShowDesignSidebar");
		logic._barItemChain = Scaffold.Items(sidebar, "Chains", 8, 1, chain, "OnClickSidebarItem");
		logic._barItemPendant = Scaffold.Items(sidebar, "Pendants", 8, 1, pendant, "OnClickSidebarItem");
		// Design items call the logic's ShowPendantDesign rather than a sprite tool's
		// OnClickSidebarItem.
		logic._barItemDesign = Scaffold.Items(sidebar, "Designs", 8, 1, logic, "ShowPendantDesign");
		// Chain and pendant missions finish on a sprite change; the Design mission finishes only
		// through the designer's OnToolActionDone.
		chain.OnTriggerChangeDone.AddPersistentListener(missions, "MissionDone", tools[0].gameObject);
		pendant.OnTriggerChangeDone.AddPersistentListener(missions, "MissionDone", tools[1].gameObject);

		RectTransform designCanvas = Build.Canvas("DesignCanvas");
		// Passing false keeps the canvas's local values, so it is placed relative to the design
		// view and moves with it.
		designCanvas.SetParent(view, false);
		NecklaceDesignPendantDesignController designer = designCanvas.gameObject.AddComponent<NecklaceDesignPendantDesignController>();
		RectTransform[] designTools;
		designer._benchController = Scaffold.Bench(designCanvas, "DesignBench", out designTools, "Color", "Pattern", "Sticker");
		Build.Button("BtnClose", designer._benchController.transform, 320f, 0f, designer, "OnClickClose");
		foreach (RectTransform tool in designTools)
		{
			Build.Image("Normal", tool, 0f, 0f, 150f, 150f).raycastTarget = false;
			Build.Image("Select", tool, 0f, 0f, 150f, 150f).raycastTarget = false;
		}
		designer._arrayToolBackground = designTools;
		designer._arrayToolObj = System.Array.ConvertAll(designTools, t => t.gameObject);
		designer._missionController = missions;
		designer._designMask = mask;
		designer._captureCamera = capture;
		designer._toolPendant = pendant;
		designer._toolPattern = pattern;
		designer._toolSticker = stickers;
		// The colour tool and the scribble tool share this object and both point at the mask's
		// colour painter.
		designer._toolColor = designTools[0].gameObject.AddComponent<NecklaceDesignPendantColor>();
		designer._toolColor._painter = mask._colorPainter;
		ScribbleTool scribble = designTools[0].gameObject.AddComponent<ScribbleTool>();
		scribble._arrayPainter = new[] { mask._colorPainter };
		OnClick(designTools[0], designer, "ShowColorBar");
		OnClick(designTools[1], designer, "ShowPatternBar");
		OnClick(designTools[2], designer, "ShowStickerSidebar");
		designer._sidebarController = Scaffold.Sidebar(designCanvas, "DesignSidebar");
		designer._barItemColor = Scaffold.Items(designer._sidebarController, "Colors", 10, 0, designer._toolColor, "OnChangeColor");
		designer._barItemPattern = Scaffold.Items(designer._sidebarController, "Patterns", 9, 0, pattern, "OnClickSidebarItem");
		designer._barItemSticker = Scaffold.Items(designer._sidebarController, "Stickers", 9, 0, stickers, "OnClickSidebarItem");
		// Each of the three design tools counts as done on its own event: a sticker item click,
		// the paint finish and the pattern change.
		designer._barItemSticker.GetComponent<SidebarItemKit>().OnClickItem.AddPersistentListener(designer, "ToolActionDone", designTools[2].gameObject);
		scribble.OnPaintFinish.AddPersistentListener(designer, "ToolActionDone", designTools[0].gameObject);
		pattern.OnTriggerChangeDone.AddPersistentListener(designer, "ToolActionDone", designTools[1].gameObject);
		designer.OnToolActionDone.AddPersistentListener(missions, "MissionDone", tools[2].gameObject);
		designer.OnDone.AddPersistentListener(logic, "OnDesignDone");
		// The design bench opens with the colour tool clicked; the colour bar goes with it, as in makeup.
		designer.OnFirstTip.AddPersistentListener(designer, "ShowColorBar");
		designer.OnFirstTip.AddPersistentListener(logic, "ShowTipEye");
		designer.OnHideTip.AddPersistentListener(logic, "HideTipFinger");

		logic._paintProgress = Build.UI("PaintProgress", canvas, 0f, 420f, 300f, 40f).gameObject;
		logic._paintProgressBar = Build.Image("Bar", logic._paintProgress.transform, 0f, 0f, 300f, 40f);
		logic._paintProgress.SetActive(false);
		// Only the design colour scribble feeds the paint progress bar built just above.
		scribble.OnPaintProgressShow.AddPersistentListener(logic, "SetPaintProgressShow");
		scribble.OnPaintPercentage.AddPersistentListener(logic, "SetPaintProgressBar");
		logic._fingerTip = Build.Image("Finger", canvas);
		logic._fingerTip.enabled = false;
		logic._fingerTip.raycastTarget = false;
		logic._viewNeck = neck;
		logic._viewDesign = view;
		logic._missionController = missions;
		logic._sidebarController = sidebar;
		logic._pendantDesignController = designer;
		logic._toolPendant = pendant;
		logic._toolSticker = stickers;
		logic._doneVO = Resources.Load<AudioClip>("NecklaceDesign/Audio/done");
		logic._uiController = Scaffold.End<NecklaceDesignUI>(parts);
	}

	/// <summary>
	/// Adds T to a new sprite and points its target at that same sprite's renderer, with the path
	/// format it loads images by.
	/// </summary>
	static T SpriteTool<T>(string name, Transform parent, float x, float y, string format) where T : BaseSpriteUpdateTool
	{
		T tool = Build.Sprite(name, parent, x, y).gameObject.AddComponent<T>();
		tool._target = tool.GetComponent<SpriteRenderer>();
		tool._formatImage = format;
		return tool;
	}

	/// <summary>
	/// Adds a Button to the component's object and appends the listener to its onClick.
	/// </summary>
	static void OnClick(Component tool, Object target, string method)
	{
		tool.gameObject.AddComponent<Button>().onClick.AddPersistentListener(target, method);
	}
}
