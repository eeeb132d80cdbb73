/*
 * Builds the shoe design scene in code: a "Shoe" object with its sprites, two colour painters, a
 * pattern sprite and a sticker tool, then the canvas bench, missions, sidebar, paint progress bar
 * and finger tip. The five bench tools, in the order style, top colour, bottom colour, pattern and
 * sticker, each get a button opening their sidebar and a mission on their own object. Different
 * events mark those missions: paint finish for the colours, a done change for the pattern, a
 * sticker item click, and the style's after-click event.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneShoeDesign: the shoe (style layers: top and bottom bases with their colour painters, the
/// sticker layer that masks the pattern and takes the stickers, the shadow) and the bench of five
/// tools, style, top colour, bottom colour, pattern and stickers, each opening its sidebar.
/// </summary>
public static class ShoeDesignScene
{
	public static void Register()
	{
		EngineHost.RegisterScene("SceneShoeDesign", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<ShoeDesignManager, ShoeDesignLogic>(GameSceneType.ShoeDesign);
		ShoeDesignLogic logic = (ShoeDesignLogic)parts.Logic;
		RectTransform canvas = parts.Canvas;

		Transform shoe = Build.Empty("Shoe", null).transform;
		ShoeDesignStyle style = shoe.gameObject.AddComponent<ShoeDesignStyle>();
		style._shoe = shoe;
		// Shadow, Base1 and Base2 sit at y -1.5, 0.5 and -0.75, and each colour painter takes its
		// base's y.
		style._shadow = Build.Sprite("Shadow", shoe, 0f, -1.5f);
		style._base1 = Build.Sprite("Base1", shoe, 0f, 0.5f);
		style._colorBase1 = Painter("ColorTop", shoe, 0.5f, 200);
		style._base2 = Build.Sprite("Base2", shoe, 0f, -0.75f);
		style._colorBase2 = Painter("ColorBottom", shoe, -0.75f, 100);
		// One material, shared by the style and the pattern renderer below.
		style._maskMaterial = new Material(Shader.Find("Sprites/Default"));
		style._formatBase1 = "ShoeDesign/Base1/{0}.png";
		style._formatBase2 = "ShoeDesign/Base2/{0}.png";
		style._formatSticker = "ShoeDesign/Sticker/{0}.png";
		style._formatShadow = "ShoeDesign/Shadow/{0}.png";
		// The pattern starts hidden; index 0 hides it again and frees its sprite, and other items
		// show the loaded one.
		BaseSpriteUpdateTool pattern = Build.Sprite("Pattern", shoe).gameObject.AddComponent<BaseSpriteUpdateTool>();
		pattern._target = pattern.GetComponent<SpriteRenderer>();
		pattern._target.material = style._maskMaterial;
		pattern._target.enabled = false;
		pattern._formatImage = "ShoeDesign/Pattern/{0}.png";
		ToolDecorations stickers = Scaffold.Stickers("StickerTool", shoe, Vector3.zero, new Vector2(3f, 3f));
		stickers._formatImage = "ShoeDesign/Decoration/{0}.png";
		// The sticker renderer goes on the sticker tool's mask collision area object.
		style._sticker = stickers._maskCollisionArea.AddComponent<SpriteRenderer>();

		RectTransform[] tools;
		logic._benchController = Scaffold.Bench(canvas, "Bench", out tools, "Style", "ColorTop", "ColorBottom", "Pattern", "Sticker");
		logic._arrayMissionObj = System.Array.ConvertAll(tools, t => t.gameObject);
		MissionController missions = Scaffold.Missions(canvas, logic._arrayMissionObj);
		logic._toolColorTop = ColorTool(tools[1], style._colorBase1, logic, missions);
		logic._toolColorBottom = ColorTool(tools[2], style._colorBase2, logic, missions);
		// opens is read by the same index as tools, so it needs at least as many entries.
		string[] opens = { "ShowStyleSidebar", "ShowColorTopSidebar", "ShowColorBottomSidebar", "ShowPatternSidebar", "ShowStickerSidebar" };
		for (int i = 0; i < tools.Length; i++) tools[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(logic, opens[i]);

		SidebarController sidebar = Scaffold.Sidebar(canvas);
		Build.Button("BtnClose", sidebar.transform, 0f, 430f, logic, "CloseBarShowBenchCheckDone");
		logic._barItemStyle = Scaffold.Items(sidebar, "Styles", 6, 1, style, "UpdateByIndex");
		logic._barItemColorTop = Scaffold.Items(sidebar, "TopColors", 11, 0, logic._toolColorTop, "OnChangeColor");
		logic._barItemColorBottom = Scaffold.Items(sidebar, "BottomColors", 11, 0, logic._toolColorBottom, "OnChangeColor");
		logic._barItemPattern = Scaffold.Items(sidebar, "Patterns", 9, 0, pattern, "OnClickSidebarItem");
		logic._barItemSticker = Scaffold.Items(sidebar, "Stickers", 9, 0, stickers, "OnClickSidebarItem");
		// The sticker mission is marked on any sticker item click, not on a finished change.
		logic._barItemSticker.GetComponent<SidebarItemKit>().OnClickItem.AddPersistentListener(missions, "MissionDone", tools[4].gameObject);
		// The pattern's done event fires after a load whether it worked or failed, and after a
		// reset with index 0, so any of these marks the mission.
		pattern.OnTriggerChangeDone.AddPersistentListener(missions, "MissionDone", tools[3].gameObject);

		logic._paintProgress = Build.UI("PaintProgress", canvas, 0f, 420f, 300f, 40f).gameObject;
		logic._paintProgressBar = Build.Image("Bar", logic._paintProgress.transform, 0f, 0f, 300f, 40f);
		// Hidden at start; the colour tools' progress events drive it through SetPaintProgressShow
		// and SetPaintProgressBar.
		logic._paintProgress.SetActive(false);
		logic._fingerTip = Build.Image("Finger", canvas);
		logic._fingerTip.enabled = false;
		logic._fingerTip.raycastTarget = false;
		logic._missionController = missions;
		logic._sidebarController = sidebar;
		logic._toolStyle = style;
		logic._toolSticker = stickers;
		logic._doneVO = Resources.Load<AudioClip>("ShoeDesign/Audio/done");
		// The style's listeners are added after End because the ui they call is End's result.
		ShoeDesignUI ui = Scaffold.End<ShoeDesignUI>(parts);
		logic._uiController = ui;
		// The block view is shown before a style item is handled and hidden after it, when the
		// style mission is also marked.
		style._prevClickItem.AddPersistentListener(ui, "ShowBlockView");
		style._afterClickItem.AddPersistentListener(ui, "HideBlockView");
		style._afterClickItem.AddPersistentListener(missions, "MissionDone", tools[0].gameObject);
	}

	/// <summary> A colour painter over the shoe, 300 pixels wide. </summary>
	static RenderTexturePainter Painter(string name, Transform shoe, float y, int height)
	{
		// The width is fixed at 300 and the height comes from the caller: 200 for the top and 100
		// for the bottom.
		RenderTexturePainter painter = Build.Empty(name, shoe).AddComponent<RenderTexturePainter>();
		painter.transform.localPosition = new Vector3(0f, y, 0f);
		painter.canvasWidth = 300;
		painter.canvasHeight = height;
		painter.brushSize = 100f;
		return painter;
	}

	/// <summary> A bench colour tool: it paints its painter while selected and marks its mission when done. </summary>
	static ShoeDesignColor ColorTool(RectTransform tool, RenderTexturePainter painter, ShoeDesignLogic logic, MissionController missions)
	{
		// The colour tool and its scribble tool live on the bench tool's object, with the painter
		// as the scribble's only painter.
		ShoeDesignColor color = tool.gameObject.AddComponent<ShoeDesignColor>();
		color._painter = painter;
		ScribbleTool scribble = tool.gameObject.AddComponent<ScribbleTool>();
		scribble._arrayPainter = new[] { painter };
		// Finished painting marks this tool's mission, while progress show and percentage go to
		// the logic's bar.
		scribble.OnPaintFinish.AddPersistentListener(missions, "MissionDone", tool.gameObject);
		scribble.OnPaintProgressShow.AddPersistentListener(logic, "SetPaintProgressShow");
		scribble.OnPaintPercentage.AddPersistentListener(logic, "SetPaintProgressBar");
		return color;
	}
}
