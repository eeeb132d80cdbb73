using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneMakeup: the model wearing the saved hair (five sections and the style, preloaded), with a
/// painter each for eyebrows, eyeshadow, eyelashes, blush and lips, the eye and blusher pattern
/// sprites and three sticker tools on her face; the main bench (eyebrow, eye makeup, blusher, lips)
/// and one bench per part (EyeMakeupController, BlusherController, LipController) sharing one
/// sidebar; a focus cover per part with its brush and close button.
/// </summary>
public static class MakeupScene
{
	const int ItemCount = 6;
	static readonly string[] Sections = { "Back", "LeftBack", "LeftFront", "RightBack", "RightFront" };

	public static void Register()
	{
		EngineHost.RegisterScene("SceneMakeup", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<MakeupManager, MakeupLogic>(GameSceneType.Makeup);
		MakeupLogic logic = (MakeupLogic)parts.Logic;
		RectTransform canvas = parts.Canvas;
		logic._model = Model(logic);
		logic._doneVO = Resources.Load<AudioClip>("Makeup/VO_Done");

		SidebarController sidebar = Scaffold.Sidebar(canvas);
		logic._sidebarController = sidebar;
		logic._paintProgress = Build.UI("PaintProgress", canvas, 0f, 420f, 400f, 40f).gameObject;
		logic._paintProgressBar = Build.Image("Bar", logic._paintProgress.transform, 0f, 0f, 400f, 40f);
		logic._paintProgress.SetActive(false);
		logic._fingerTip = Build.Image("FingerTip", canvas);
		logic._fingerTip.enabled = false;
		logic._fingerTip.raycastTarget = false;

		RectTransform[] tools;
		logic._benchController = Scaffold.Bench(canvas, "Bench", out tools, "Eyebrow", "EyeMakeup", "Blusher", "Lip");
		logic._arrayMissionObj = new GameObject[tools.Length];
		string[] show = { "ShowEyebrowSidebar", "ShowEyeMakeupBench", "ShowBlusherBench", "ShowLipBench" };
		for (int i = 0; i < tools.Length; i++)
		{
			logic._arrayMissionObj[i] = tools[i].gameObject;
			tools[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(logic, show[i]);
		}
		MissionController missions = Scaffold.Missions(canvas, logic._arrayMissionObj);
		logic._missionController = missions;

		// Eyebrow: the sidebar's colours enable the brush; painting finishes the mission.
		logic._coverEyebrow = Cover("CoverEyebrow", canvas);
		OnClose(logic._coverEyebrow, logic, "CloseBarShowBenchCheckDone");
		OnClose(logic._coverEyebrow, logic, "FocusModel");
		ToolEyebrow eyebrow = Brush<ToolEyebrow>(logic._coverEyebrow, -120f, "Makeup/Eyebrow/{0}.png", Painter("Eyebrows", 2.84f), logic);
		Build.Wire(eyebrow.GetComponent<ScribbleTool>(), "OnPaintFinish", missions, "MissionDone", tools[0].gameObject);
		Build.Wire(eyebrow.GetComponent<ScribbleTool>(), "OnPaintFinish", logic, "ShowFocusViewBtnClose");
		logic._barItemEyebrow = Scaffold.Items(sidebar, "EyebrowColors", ItemCount, 0, eyebrow, "OnClickSidebarItem");

		// Eye makeup: eyeshadow (the bench's colour tool paints), pattern, stickers, eyelash.
		logic._coverEyeMakeup = Cover("CoverEyeMakeup", canvas);
		RectTransform[] eyeTools;
		EyeMakeupController eye = Part<EyeMakeupController>("EyeBench", canvas, logic, missions, 1, out eyeTools,
			"Color", "ShowColorBar", "Pattern", "ShowPatternBar", "Sticker", "ShowStickerSidebar", "Eyelash", "ShowEyelashBar");
		logic._eyeMakeupController = eye;
		OnClose(logic._coverEyeMakeup, eye, "OnClickClose");
		eye._toolColor = PaintTool<ToolEyeshadow>(eyeTools[0].gameObject, "Makeup/Eyeshadow/{0}.png", Painter("Eyeshadow", 2.49f), logic);
		Build.Wire(eye._toolColor.GetComponent<ScribbleTool>(), "OnPaintFinish", eye, "ToolActionDone", eyeTools[0].gameObject);
		eye._toolPattern = Pattern("EyePattern", 2.49f, "Makeup/EyePattern/{0}.png", eye, eyeTools[1].gameObject);
		eye._toolSticker = Stickers("EyeStickers", 2.49f);
		eye._toolEyelash = Brush<ToolEyelash>(logic._coverEyeMakeup, -76f, "Makeup/Eyelash/{0}.png", Painter("Eyelashes", 2.49f), logic);
		Build.Wire(eye._toolEyelash.GetComponent<ScribbleTool>(), "OnPaintFinish", eye, "ToolActionDone", eyeTools[3].gameObject);
		eye._barItemColor = Scaffold.Items(sidebar, "EyeshadowColors", ItemCount, 0, eye._toolColor, "OnClickSidebarItem");
		eye._barItemPattern = Scaffold.Items(sidebar, "EyePatterns", ItemCount, 0, eye._toolPattern, "OnClickSidebarItem");
		eye._barItemSticker = StickerItems(sidebar, "EyeStickerItems", eye, eyeTools[2].gameObject);
		eye._barItemEyelash = Scaffold.Items(sidebar, "Eyelashes", ItemCount, 0, eye._toolEyelash, "OnClickSidebarItem");
		Build.Wire(eye, "OnFirstTip", logic, "ShowTipEye");

		// Blusher: colour (the brush paints), pattern, stickers.
		logic._coverBlusher = Cover("CoverBlusher", canvas);
		RectTransform[] blushTools;
		BlusherController blusher = Part<BlusherController>("BlusherBench", canvas, logic, missions, 2, out blushTools,
			"Color", "ShowColorBar", "Pattern", "ShowPatternBar", "Sticker", "ShowStickerSidebar");
		logic._blusherController = blusher;
		OnClose(logic._coverBlusher, blusher, "OnClickClose");
		blusher._toolColor = Brush<ToolBlusher>(logic._coverBlusher, -120f, "Makeup/Blusher/{0}.png", Painter("Blush", 1.78f), logic);
		Build.Wire(blusher._toolColor.GetComponent<ScribbleTool>(), "OnPaintFinish", blusher, "ToolActionDone", blushTools[0].gameObject);
		blusher._toolPattern = Pattern("BlushPattern", 1.78f, "Makeup/BlushPattern/{0}.png", blusher, blushTools[1].gameObject);
		blusher._toolSticker = Stickers("BlushStickers", 1.78f);
		blusher._barItemColor = Scaffold.Items(sidebar, "BlushColors", ItemCount, 0, blusher._toolColor, "OnClickSidebarItem");
		blusher._barItemPattern = Scaffold.Items(sidebar, "BlushPatterns", ItemCount, 0, blusher._toolPattern, "OnClickSidebarItem");
		blusher._barItemSticker = StickerItems(sidebar, "BlushStickerItems", blusher, blushTools[2].gameObject);

		// Lips: colour (the brush paints), stickers.
		logic._coverLip = Cover("CoverLip", canvas);
		RectTransform[] lipTools;
		LipController lip = Part<LipController>("LipBench", canvas, logic, missions, 3, out lipTools,
			"Color", "ShowColorBar", "Sticker", "ShowStickerSidebar");
		logic._LipController = lip;
		OnClose(logic._coverLip, lip, "OnClickClose");
		lip._toolColor = Brush<ToolLip>(logic._coverLip, -120f, "Makeup/Lip/{0}.png", Painter("Lips", 1.04f), logic);
		Build.Wire(lip._toolColor.GetComponent<ScribbleTool>(), "OnPaintFinish", lip, "ToolActionDone", lipTools[0].gameObject);
		lip._toolSticker = Stickers("LipStickers", 1.04f);
		lip._barItemColor = Scaffold.Items(sidebar, "LipColors", ItemCount, 0, lip._toolColor, "OnClickSidebarItem");
		lip._barItemSticker = StickerItems(sidebar, "LipStickerItems", lip, lipTools[1].gameObject);

		logic._uiController = Scaffold.End<MakeupUI>(parts);
	}

	static Transform _model;

	/// <summary>
	/// The model in full view; her hair sections each carry offset children named after the lengths
	/// and a url the saved curl and length fill in.
	/// </summary>
	static Transform Model(MakeupLogic logic)
	{
		_model = Build.Sprite("Model", null, -0.47f, -0.85f).transform;
		HairDesignHairChange hair = _model.gameObject.AddComponent<HairDesignHairChange>();
		logic._hairDesignHairChange = hair;
		hair._arrayHair = new ResPreloadKit[Sections.Length];
		for (int i = 0; i < Sections.Length; i++)
		{
			hair._arrayHair[i] = Preload(Sections[i], "HairDesign/Hair/" + Sections[i] + "/{0}/{1}.png");
			foreach (string length in new[] { "Long", "Middle", "Short" }) Build.Empty(length, hair._arrayHair[i].transform);
		}
		hair._styleHair = Preload("Style", "HairDesign/Style/{0}.png");
		hair._styleHair.GetComponent<SpriteRenderer>().enabled = false;
		return _model;
	}

	static ResPreloadKit Preload(string name, string url)
	{
		ResPreloadKit kit = Build.Sprite(name, _model).gameObject.AddComponent<ResPreloadKit>();
		kit.GetComponent<SpriteRenderer>().sprite = null;
		kit._asset = new ResManager.Asset(url);
		return kit;
	}

	/// <summary> A canvas on the model's face at height y (model units), where its part's focus centres it. </summary>
	static RenderTexturePainter Painter(string name, float y)
	{
		RenderTexturePainter painter = Build.Empty(name, _model).AddComponent<RenderTexturePainter>();
		painter.transform.localPosition = new Vector3(0f, y, 0f);
		painter.canvasWidth = 200;
		painter.canvasHeight = 40;
		painter.brushSize = 60f;
		return painter;
	}

	/// <summary> The focus view: Mask/Area and Mask/Frame grow round the part, Close leaves it. </summary>
	static GameObject Cover(string name, Transform canvas)
	{
		RectTransform cover = Build.UI(name, canvas, 0f, 0f, Screen.width, Screen.height);
		RectTransform mask = Build.UI("Mask", cover);
		Build.UI("Area", mask);
		Build.Image("Frame", mask).raycastTarget = false;
		Build.Button("Close", cover, -300f, 330f, null, null);
		cover.gameObject.SetActive(false);
		return cover.gameObject;
	}

	/// <summary> One more call of the cover's close button. </summary>
	static void OnClose(GameObject cover, Object target, string method)
	{
		cover.transform.Find("Close").GetComponent<Button>().onClick.AddPersistentListener(target, method);
	}

	/// <summary> A paint tool on the object: its scribble tool paints the painter and reports the progress. </summary>
	static T PaintTool<T>(GameObject go, string format, RenderTexturePainter painter, MakeupLogic logic) where T : BaseTexturePaintTool
	{
		ScribbleTool scribble = go.AddComponent<ScribbleTool>();
		scribble._arrayPainter = new[] { painter };
		Build.Wire(scribble, "OnPaintPercentage", logic, "SetPaintProgressBar");
		Build.Wire(scribble, "OnPaintProgressShow", logic, "SetPaintProgressShow");
		T tool = go.AddComponent<T>();
		tool._formatImage = format;
		return tool;
	}

	/// <summary> A brush in the cover, off screen (x 1190) until a colour enables it at x 190. </summary>
	static T Brush<T>(GameObject cover, float y, string format, RenderTexturePainter painter, MakeupLogic logic) where T : BaseTexturePaintTool
	{
		return PaintTool<T>(Build.Image("Brush", cover.transform, 1190f, y, 120f, 120f).gameObject, format, painter, logic);
	}

	/// <summary>
	/// A part's bench and controller: each tool (with Normal/Select backgrounds) shows its bar; the
	/// part's last tool done marks the mission and lets the cover close; closing returns to the
	/// main bench and hides the sidebar.
	/// </summary>
	static T Part<T>(string name, Transform canvas, MakeupLogic logic, MissionController missions, int mission, out RectTransform[] tools, params string[] toolAndShow) where T : MonoBehaviour
	{
		string[] names = new string[toolAndShow.Length / 2];
		for (int i = 0; i < names.Length; i++) names[i] = toolAndShow[2 * i];
		BenchController bench = Scaffold.Bench(canvas, name, out tools, names);
		T part = bench.gameObject.AddComponent<T>();
		GameObject[] toolObjs = new GameObject[tools.Length];
		for (int i = 0; i < tools.Length; i++)
		{
			toolObjs[i] = tools[i].gameObject;
			tools[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(part, toolAndShow[2 * i + 1]);
			Build.Image("Normal", tools[i]).raycastTarget = false;
			Build.Image("Select", tools[i]).raycastTarget = false;
		}
		Build.Set(part, "_missionController", missions);
		Build.Set(part, "_benchController", bench);
		Build.Set(part, "_sidebarController", logic._sidebarController);
		Build.Set(part, "_arrayToolObj", toolObjs);
		Build.Set(part, "_arrayToolBackground", tools);
		Build.Wire(part, "OnHideTip", logic, "HideTipFinger");
		Build.Wire(part, "OnToolActionDone", missions, "MissionDone", logic._arrayMissionObj[mission]);
		Build.Wire(part, "OnToolActionDone", logic, "ShowFocusViewBtnClose");
		Build.Wire(part, "OnDone", logic, "FocusModel");
		Build.Wire(part, "OnDone", logic, "ShowToolBenchAndCheckDone");
		Build.Wire(part, "OnDone", logic._sidebarController, "HideSidebar");
		return part;
	}

	/// <summary> A pattern sprite on the face, hidden until an item is chosen; a change done counts the tool. </summary>
	static BaseSpriteUpdateTool Pattern(string name, float y, string format, MonoBehaviour part, GameObject tool)
	{
		SpriteRenderer target = Build.Sprite(name, _model, 0f, y);
		target.enabled = false;
		BaseSpriteUpdateTool pattern = target.gameObject.AddComponent<BaseSpriteUpdateTool>();
		pattern._target = target;
		pattern._formatImage = format;
		Build.Wire(pattern, "OnTriggerChangeDone", part, "ToolActionDone", tool);
		return pattern;
	}

	/// <summary> Stickers stay on the face area of the part (model units) where its focus centres it. </summary>
	static ToolDecorations Stickers(string name, float y)
	{
		Vector3 area = _model.TransformPoint(new Vector3(0f, y, 0f));
		ToolDecorations stickers = Scaffold.Stickers(name, _model, area, new Vector2(3.4f, 1.6f));
		stickers._formatImage = "Makeup/" + name + "/{0}.png";
		stickers.BaseStickerPos = new Vector3(0f, y, 0f);
		return stickers;
	}

	/// <summary> Sticker items: a chosen item places a sticker and counts the sticker tool done. </summary>
	static RectTransform StickerItems(SidebarController sidebar, string name, MonoBehaviour part, GameObject tool)
	{
		ToolDecorations stickers = (ToolDecorations)Build.Get(part, "_toolSticker");
		RectTransform items = Scaffold.Items(sidebar, name, ItemCount, 0, stickers, "OnClickSidebarItem");
		items.GetComponent<SidebarItemKit>().OnClickItem.AddPersistentListener(part, "ToolActionDone", tool);
		return items;
	}
}
