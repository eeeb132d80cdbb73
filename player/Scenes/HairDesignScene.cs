/*
 * Builds the hair design level when the host loads "SceneHairDesign". Create starts from
 * Scaffold.Begin and lays out the world model (messy, wet and clean hair, style hair, helmet, foam
 * painter). It then adds the nine-tool bench, the dye brush, the helmet tool, one sidebar with dye
 * and style panels, and the progress and tip images. Last it calls Scaffold.End. The tools work
 * together only through persistent listeners added with Build.Wire: drag components report pickup
 * and release, and each tool reports progress to the logic and completion to
 * MissionController.MissionDone, passing its own bench GameObject. Painting, Drag, Trigger,
 * ViewButton and Fx hold the wiring that repeats.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneHairDesign (level 1): the model with its messy, wet and clean hair (five sections, each with
/// Long/Middle/Short sprites and polygon colliders), the foam painter, the style hair and the helmet; a
/// bench of nine tools on two pages (shampoo, shower, conditioner, dryer | scissors, grow, curl,
/// straighten, dye), the dye brush, one sidebar for dye colours and styles, and each tool wired to the
/// logic and its mission.
/// </summary>
public static class HairDesignScene
{
	/// <summary>
	/// Sections and SectionPositions run in parallel: index i names a clean hair section and gives
	/// its local position under "Hair".
	/// </summary>
	static readonly string[] Sections = { "Back", "LeftBack", "LeftFront", "RightBack", "RightFront" };
	static readonly Vector2[] SectionPositions = {
		new Vector2(0f, 1.9f), new Vector2(-1.3f, 0.5f), new Vector2(-0.6f, 1.1f), new Vector2(1.3f, 0.5f), new Vector2(0.6f, 1.1f) };
	/// <summary>
	/// Used both as child names and, in lower case, in sprite paths such as
	/// "HairDesign/Hair/Back/Straight/long.png".
	/// </summary>
	static readonly string[] Lengths = { "Long", "Middle", "Short" };

	public static void Register()
	{
		EngineHost.RegisterScene("SceneHairDesign", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<HairDesignManager, HairDesignLogic>(GameSceneType.HairDesign);
		HairDesignLogic logic = (HairDesignLogic)parts.Logic;
		RectTransform canvas = parts.Canvas;

		// The model: hair before washing (messy), wet hair (the dryer's target) and the clean sections.
		Transform model = Build.Empty("Model", null).transform;
		model.localPosition = new Vector3(0f, -0.85f, 0f);
		logic._model = model;
		// One HairDesignHairChange on the model, shared later by the curl and straighten tools and
		// by the dye brush.
		logic._hairDesignHairChange = model.gameObject.AddComponent<HairDesignHairChange>();
		Transform messy = Strands("MessyHair", model, false);
		Transform wet = Strands("WetHair", model, true);
		// Only the messy strands show at first. The shower gets both the messy and wet roots, and
		// the dryer gets the wet one.
		wet.gameObject.SetActive(false);
		Transform hair = Build.Empty("Hair", model).transform;
		for (int i = 0; i < Sections.Length; i++)
		{
			Transform section = Build.Empty(Sections[i], hair).transform;
			section.localPosition = SectionPositions[i];
			section.localScale = new Vector3(0.7f, 0.7f, 1f);
			foreach (string length in Lengths)
			{
				SpriteRenderer sprite = Build.Sprite(length, section, 0f, 0f, "HairDesign/Hair/" + Sections[i] + "/Straight/" + length.ToLower() + ".png");
				sprite.gameObject.AddComponent<PolygonCollider2D>();
				// Five sections with three lengths each make 15 sprites; only the five "Long" ones
				// start active.
				sprite.gameObject.SetActive(length == "Long");
			}
		}
		// The whole clean set starts hidden. The dryer gets it as _cleanHair, and the page-two
		// tools and dye collide with it.
		hair.gameObject.SetActive(false);
		SpriteRenderer styleHair = Build.Sprite("StyleHair", model, 0f, 1.2f);
		styleHair.gameObject.SetActive(false);
		logic._helmet = Build.Sprite("Helmet", model, 0f, 8.12f).transform;
		RenderTexturePainter foam = Build.Empty("Foam", model).AddComponent<RenderTexturePainter>();
		foam.transform.localPosition = new Vector3(0f, 1.2f, 0f);
		// A single 200×200 foam canvas with a brush of 70, painted by shampoo and conditioner and
		// cleaned by the shower's BubbleTool.
		foam.canvasWidth = foam.canvasHeight = 200;
		foam.brushSize = 70f;

		// The bench: four tools on page one, five on page two (673 px to the right).
		RectTransform[] tools;
		// The order of names fixes the tool indices used below: 0 Shampoo, 1 Shower, 2
		// Conditioner, 3 Dryer, 4 Scissors, 5 Grow, 6 Curl, 7 Straight, 8 Dye.
		logic._benchController = Scaffold.Bench(canvas, "Bench", out tools,
			"Shampoo", "Shower", "Conditioner", "Dryer", "Scissors", "Grow", "Curl", "Straight", "Dye");
		logic._benchTool = logic._benchController._toolParent;
		for (int i = 0; i < tools.Length; i++)
		{
			// Page one: x = -240, -80, 80, 240. Page two is centred at 673: x = 403, 538, 673,
			// 808, 943.
			tools[i].anchoredPosition = new Vector2(i < 4 ? -240f + 160f * i : 673f - 270f + 135f * (i - 4), 0f);
			tools[i].sizeDelta = new Vector2(130f, 130f);
		}
		Build.Button("BtnLeft", logic._benchController._bench, -364f, 0f, logic, "OnClickBenchLeft").GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 100f);
		Build.Button("BtnRight", logic._benchController._bench, 364f, 0f, logic, "OnClickBenchRight").GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 100f);
		// The mission objects are the nine tools themselves, so the total is 9. Each MissionDone
		// wiring below passes one of these GameObjects.
		GameObject[] missionObjects = new GameObject[tools.Length];
		for (int i = 0; i < tools.Length; i++) missionObjects[i] = tools[i].gameObject;
		logic._arrayMissionObj = missionObjects;
		MissionController missions = logic._missionController = Scaffold.Missions(canvas, missionObjects);

		// Shampoo and conditioner paint foam where they are held; the shower washes it off.
		HairDesignShampoo shampoo = tools[0].gameObject.AddComponent<HairDesignShampoo>();
		shampoo._toolDoneParticle = Fx("ShampooDone", model);
		Painting(tools[0], foam, logic, shampoo);
		Build.Wire(shampoo, "OnToolDone", missions, "MissionDone", tools[0].gameObject);
		HairDesignShower shower = tools[1].gameObject.AddComponent<HairDesignShower>();
		shower._pipe = Build.Image("Pipe", tools[1], 0f, 120f, 60f, 120f);
		shower._pipe.enabled = false;
		shower._messyHair = messy;
		shower._wetHair = wet;
		shower._toolDoneParticle = Fx("ShowerDone", model);
		shower._doneVO = Resources.Load<AudioClip>("HairDesign/Sound/ShowerDone");
		// The BubbleTool on the shower works on the same foam painter that shampoo and conditioner
		// paint.
		BubbleTool bubble = tools[1].gameObject.AddComponent<BubbleTool>();
		bubble._arrayPainter = new[] { foam };
		Build.Wire(bubble, "OnCleanPercentage", shower, "OnCleanPercentageCallback");
		Build.Wire(bubble, "OnCleanDone", shower, "OnCleanDoneCallback");
		Build.Wire(shower, "OnCleanPercentage", logic, "SetPaintProgressBar");
		Build.Wire(shower, "OnToolDone", missions, "MissionDone", tools[1].gameObject);
		Build.Wire(shower, "OnCleanConditionerDone", logic, "SetConditionerCleanDone");
		UGUIDrag showerDrag = Drag(tools[1], logic);
		Build.Wire(showerDrag, "OnPickup", shower, "OnUseShower");
		// OnPickup gets four listeners in a row; SetUsedBubbleTool receives the BubbleTool as its
		// argument.
		Build.Wire(showerDrag, "OnPickup", shower, "SetUsedBubbleTool", bubble);
		Build.Wire(showerDrag, "OnPickup", logic, "SetPaintProgressShow");
		Build.Wire(showerDrag, "OnPickup", logic, "HideFingerTip");
		HairDesignConditioner conditioner = tools[2].gameObject.AddComponent<HairDesignConditioner>();
		conditioner._toolDoneParticle = Fx("ConditionerDone", model);
		Painting(tools[2], foam, logic, conditioner);
		// Conditioner completion has three listeners: the mission, the shower's
		// SetCheckCleanConditioner and the logic's SetToShowTipShower.
		Build.Wire(conditioner, "OnToolDone", missions, "MissionDone", tools[2].gameObject);
		Build.Wire(conditioner, "OnToolDone", shower, "SetCheckCleanConditioner");
		Build.Wire(conditioner, "OnToolDone", logic, "SetToShowTipShower");

		// The dryer, held over the wet hair, shows the clean sections.
		HairDesignDryer dryer = tools[3].gameObject.AddComponent<HairDesignDryer>();
		dryer._air = Build.Image("Air", tools[3], 0f, 120f, 80f, 120f);
		dryer._air.enabled = false;
		dryer._wetHair = wet;
		dryer._cleanHair = hair;
		dryer._toolDoneParticle = Fx("DryerDone", model);
		dryer._inAreaTargetTime = 0.5f;
		// The dryer's trigger uses the wet strands, the only strands with colliders. No outside
		// handler is wired.
		Trigger(tools[3], wet, dryer, "OnAreaTrigger", null);
		UGUIDrag dryerDrag = Drag(tools[3], logic);
		Build.Wire(dryerDrag, "OnPickup", dryer, "OnUseShower");
		Build.Wire(dryerDrag, "OnPickup", logic, "SetPaintProgressShow");
		Build.Wire(dryer, "OnToolProgressUpdate", logic, "SetPaintProgressBar");
		Build.Wire(dryer, "OnToolDone", missions, "MissionDone", tools[3].gameObject);

		// Page two: the tools act on the section they are dropped on, from the tool view's "RightFront".
		RectTransform toolView = Build.UI("HairToolView", canvas);
		Build.UI("RightFront", toolView);
		// A hidden "StateClose" image on the scissors tool.
		Build.Image("StateClose", tools[4], 0f, 0f, 130f, 130f).enabled = false;
		CollisionTriggerTool[] hairTools = new CollisionTriggerTool[5];
		string[] actions = { "Cut", "Grow", "Curl", "Straight" };
		// i = 0 and 1 are scissors and grow (HairDesignCut); i = 2 and 3 are curl and straighten
		// (HairDesignCurly). Handler names come from actions: i = 2 gives "OnCurlAreaTrigger" and
		// "CheckCurlHair".
		for (int i = 0; i < 4; i++)
		{
			MonoBehaviour action;
			if (i < 2)
			{
				HairDesignCut cut = tools[4 + i].gameObject.AddComponent<HairDesignCut>();
				cut._hairCutToolView = toolView;
				cut._actionDoneParticle = Fx(actions[i] + "Done", model);
				cut._actionEffect = Resources.Load<AudioClip>("HairDesign/Sound/" + actions[i]);
				action = cut;
			}
			else
			{
				HairDesignCurly curly = tools[4 + i].gameObject.AddComponent<HairDesignCurly>();
				curly._hairDesignHairChange = logic._hairDesignHairChange;
				curly._hairCurlyToolView = toolView;
				curly._actionDoneParticle = Fx(actions[i] + "Done", model);
				curly._actionEffect = Resources.Load<AudioClip>("HairDesign/Sound/" + actions[i]);
				action = curly;
			}
			// hairTools[i] matches actions[i]; index 4 is filled by the dye brush further down.
			// All of them collide with the clean "Hair" root.
			hairTools[i] = Trigger(tools[4 + i], hair, action, "On" + actions[i] + "AreaTrigger", "OnAreaOutside");
			// These drags skip the Drag helper, so release calls only the Check method. The return
			// to the bench comes through _onDone.
			UGUIDrag drag = tools[4 + i].gameObject.AddComponent<UGUIDrag>();
			Build.Wire(drag, "OnRelease", action, "Check" + actions[i] + "Hair");
			// The event names start with an underscore because they are fields; Build.Wire falls
			// back to the field when there is no property by that name.
			Build.Wire(action, "_onActionDone", missions, "MissionDone", tools[4 + i].gameObject);
			Build.Wire(action, "_onUpdateToolTarget", logic, "UpdateHairTool");
			Build.Wire(action, "_onDone", logic, "ShowToolBenchAndCheckDone");
		}

		// Dye: the bench tool opens the colours; a colour brings the brush, dropped on a section it tints it.
		KTButton dyeButton = tools[8].gameObject.AddComponent<KTButton>();
		dyeButton.OnAnimDone.AddPersistentListener(logic, "ShowDyeSidebar");
		// The brush sits on the main canvas, not the bench, starting at (1180, -186).
		Image brush = Build.Image("DyeBrush", canvas, 1180f, -186f, 100f, 100f);
		HairDesignDye dye = brush.gameObject.AddComponent<HairDesignDye>();
		dye._hairDesignHairChange = logic._hairDesignHairChange;
		dye._hair = hair;
		dye._hairCutToolView = toolView;
		dye._actionDoneParticle = Fx("DyeDone", model);
		dye._actionEffect = Resources.Load<AudioClip>("HairDesign/Sound/Dye");
		hairTools[4] = Trigger(brush.rectTransform, hair, dye, "OnAreaTrigger", "OnAreaOutside");
		UGUIDrag brushDrag = brush.gameObject.AddComponent<UGUIDrag>();
		Build.Wire(brushDrag, "OnPickup", dye, "StopToolTipAnim");
		Build.Wire(brushDrag, "OnRelease", dye, "CheckDyeHair");
		Build.Wire(dye, "_onActionDone", missions, "MissionDone", tools[8].gameObject);
		// Assigned only now, after the dye brush has filled the fifth slot.
		logic._arrayToolUpdateHair = hairTools;

		// The helmet tool: a style from the sidebar changes the hair behind smoke.
		RectTransform helmetTool = Build.UI("ToolHelmet", canvas);
		logic._toolHelmet = helmetTool.gameObject.AddComponent<KTButton>();
		// The persistent listener passes true to SetHelmetShow.
		logic._toolHelmet.OnAnimDone.AddPersistentListener(logic, "SetHelmetShow", true);
		HairDesignStyle style = helmetTool.gameObject.AddComponent<HairDesignStyle>();
		style._target = styleHair;
		style._formatImage = "HairDesign/Style/{0}.png";
		style._cleanHair = hair.gameObject;
		style._styleHair = styleHair.gameObject;
		style._smokeLeft = Fx("SmokeLeft", model);
		style._smokeRight = Fx("SmokeRight", model);
		style._steamSound = Resources.Load<AudioClip>("HairDesign/Sound/Steam");
		style._arrayChangeVO = new[] { Resources.Load<AudioClip>("HairDesign/Sound/Wow"), Resources.Load<AudioClip>("HairDesign/Sound/Beautiful") };
		// The style listens to its own OnTriggerChangeDone.
		Build.Wire(style, "OnTriggerChangeDone", style, "CheckShowStyle");
		logic._helmetStartVO = Resources.Load<AudioClip>("HairDesign/Sound/HelmetStart");

		// One sidebar serves both panels: 13 dye colours and 7 styles, each counted from index 0,
		// the reset item.
		SidebarController sidebar = logic._sidebarController = Scaffold.Sidebar(canvas);
		// Closing the bar calls the same ShowToolBenchAndCheckDone that dropped tools call.
		logic._btnBarClose = Build.Button("BtnClose", sidebar._bar, 0f, 440f, logic, "ShowToolBenchAndCheckDone").gameObject;
		logic._barItemDye = Scaffold.Items(sidebar, "DyeColors", 13, 0, dye, "OnClickSidebarItem");
		logic._barItemStyle = Scaffold.Items(sidebar, "Styles", 7, 0, style, "OnClickSidebarItem");

		logic._btnToHelmet = ViewButton("BtnToHelmet", canvas, logic, "OnClickToHelmet");
		logic._btnToHair = ViewButton("BtnToHair", canvas, logic, "OnClickToHair");
		logic._paintProgress = Build.Image("PaintProgress", canvas, 0f, 420f, 400f, 40f).gameObject;
		logic._paintProgressBar = Build.Image("Bar", logic._paintProgress.transform, 0f, 0f, 400f, 40f);
		logic._paintProgress.SetActive(false);
		logic._fingerTip = Build.Image("FingerTip", canvas, -26f, -382f);
		logic._fingerTip.enabled = false;
		logic._fingerTip.raycastTarget = false;

		// The UI kit exists only after End, so the block-view wiring has to come after this call.
		HairDesignUI ui = Scaffold.End<HairDesignUI>(parts);
		logic._uiController = ui;
		Build.Wire(style, "_onStartChangeHair", ui, "ShowBlockView");
		Build.Wire(style, "_onEndChangeHair", ui, "HideBlockView");
	}

	/// <summary> Hair strands of one state: a large back piece and two side pieces (the dryer's three). </summary>
	static Transform Strands(string name, Transform model, bool collide)
	{
		Transform root = Build.Empty(name, model).transform;
		string[] names = { "Back", "Left", "Right" };
		// Parallel arrays for back, left and right: the back strand is 3.6 units wide, the sides
		// 1.5, and all are 3.6 high.
		float[] x = { 0f, -1.3f, 1.3f }, y = { 0.6f, -0.6f, -0.6f }, width = { 3.6f, 1.5f, 1.5f };
		for (int i = 0; i < 3; i++)
		{
			SpriteRenderer strand = Build.Sprite(names[i], root, x[i], y[i], "HairDesign/" + name + "/" + names[i]);
			strand.transform.localScale = new Vector3(width[i], 3.6f, 1f);
			// Only the wet strands get colliders, because only they are a trigger target (the
			// dryer's).
			if (collide) strand.gameObject.AddComponent<PolygonCollider2D>();
		}
		return root;
	}

	/// <summary> A painting tool (shampoo or conditioner) that paints foam at its point while dragged. </summary>
	static void Painting(RectTransform tool, RenderTexturePainter foam, HairDesignLogic logic, MonoBehaviour paint)
	{
		ScribbleTool scribble = tool.gameObject.AddComponent<ScribbleTool>();
		scribble._scribbleMode = ScribbleTool.ScribbleMode.DragTool;
		scribble._arrayPainter = new[] { foam };
		Build.Wire(scribble, "OnPaintPercentage", paint, "OnPaintPercentage");
		Build.Wire(scribble, "OnPaintPercentage", logic, "SetPaintProgressBar");
		Build.Wire(scribble, "OnPaintFinish", paint, "OnPaintFinish");
		Build.Wire(scribble, "OnPaintProgressShow", logic, "SetPaintProgressShow");
		UGUIDrag drag = tool.gameObject.AddComponent<UGUIDrag>();
		Build.Wire(drag, "OnRelease", paint, "CheckOnRelease");
		// The tool's existing UGUIDrag is reused, so CheckOnRelease comes before the
		// return-to-bench listeners on one OnRelease event.
		Drag(tool, logic, drag);
	}

	/// <summary> Dropped anywhere, the tool goes back to the bench, which checks what is done. </summary>
	static UGUIDrag Drag(RectTransform tool, HairDesignLogic logic, UGUIDrag drag = null)
	{
		// A new UGUIDrag is added only when none is passed in; Painting passes its own.
		if (drag == null) drag = tool.gameObject.AddComponent<UGUIDrag>();
		Build.Wire(drag, "OnRelease", drag, "BackPosition");
		Build.Wire(drag, "OnRelease", logic, "ShowToolBenchAndCheckDone");
		return drag;
	}

	/// <summary>
	/// Watches one target root. The outside handler is wired only when a name is given.
	/// </summary>
	static CollisionTriggerTool Trigger(RectTransform tool, Transform targets, Object target, string enter, string outside)
	{
		CollisionTriggerTool trigger = tool.gameObject.AddComponent<CollisionTriggerTool>();
		trigger._arrayTargetRoot = new[] { targets };
		Build.Wire(trigger, "OnAreaTrigger", target, enter);
		if (outside != null) Build.Wire(trigger, "OnAreaOutside", target, outside);
		return trigger;
	}

	static KTButton ViewButton(string name, Transform canvas, HairDesignLogic logic, string method)
	{
		GameObject button = Build.Image(name, canvas, 300f, 300f).gameObject;
		KTButton kt = button.AddComponent<KTButton>();
		kt.OnAnimDone.AddPersistentListener(logic, method);
		// Both view buttons start inactive at (300, 300).
		button.SetActive(false);
		return kt;
	}

	static ParticleSystem Fx(string name, Transform parent)
	{
		// A bare ParticleSystem on a new empty child of the parent.
		return Build.Empty(name, parent).AddComponent<ParticleSystem>();
	}
}
