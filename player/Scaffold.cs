using UnityEngine;
using UnityEngine.UI;

/// <summary> The pieces every scene of the game has, as returned by Scaffold.Begin. </summary>
public class SceneParts
{
	public Camera Camera;
	public RectTransform Canvas;
	public GameSceneKit Manager;
	public MonoBehaviour Logic;
	public GameUIKit UI;
}

/// <summary>
/// The objects each scene's code binds, built the same way in every scene: camera, canvas, the
/// manager (with its preload manager), the logic, the UI kit's buttons, and the level kit (missions,
/// bench, sidebar, sticker tool).
/// </summary>
public static class Scaffold
{
	/// <summary> Camera, "Canvas", "Manager" (TManager) and "Logic" (TLogic); the UI kit comes in End. </summary>
	public static SceneParts Begin<TManager, TLogic>(GameSceneType type)
		where TManager : GameSceneKit where TLogic : MonoBehaviour
	{
		SceneParts parts = new SceneParts();
		parts.Camera = Build.MainCamera();
		parts.Canvas = Build.Canvas("Canvas");
		parts.Manager = new GameObject("Manager").AddComponent<TManager>();
		Build.Set(parts.Manager, "_sceneType", type);
		parts.Logic = Build.UI("Logic", parts.Canvas).gameObject.AddComponent<TLogic>();
		return parts;
	}

	/// <summary>
	/// "UICanvas" on top of the scene: the UI buttons (the map button), the Next button (wired to the
	/// logic's OnClickNext when it has one), the banner and the block view; then the manager gets its
	/// controllers and the logic's OnAllDone leads to the next scene. Home, story and map (isLevel
	/// false) have neither the map button nor Next.
	/// </summary>
	public static TUI End<TUI>(SceneParts parts, bool isLevel = true) where TUI : GameUIKit
	{
		RectTransform canvas = Build.Canvas("UICanvas");
		TUI ui = canvas.gameObject.AddComponent<TUI>();
		parts.UI = ui;
		RectTransform buttons = Build.UI("UIButtons", canvas, 0f, 0f, Screen.width, Screen.height);
		if (isLevel) Build.Button("BtnMap", buttons, -320f, 450f, ui, "OnClickMap");
		ui._uiButtons = buttons.gameObject;
		bool hasNext = parts.Logic.GetType().GetMethod("OnClickNext") != null;
		if (isLevel) ui._btnNext = Build.Button("BtnNext", canvas, 300f, -430f, hasNext ? parts.Logic : null, "OnClickNext").gameObject;
		ui._simulateBanner = Build.Image("Banner", canvas, 0f, -480f, Screen.width, 64f).gameObject;
		Image block = Build.Image("BlockView", canvas, 0f, 0f, Screen.width, Screen.height);
		block.color = new Color(0f, 0f, 0f, 0f);
		ui._blockView = block.gameObject;
		Build.Set(parts.Manager, "_uiController", ui);
		Build.Set(parts.Manager, "_logicController", parts.Logic);
		if (parts.Logic.GetType().GetProperty("OnAllDone") != null) Build.Wire(parts.Logic, "OnAllDone", parts.Manager, "GoToNextScene");
		return ui;
	}

	/// <summary> A MissionController counting the given mission objects, with its empty progress bar. </summary>
	public static MissionController Missions(Transform parent, params GameObject[] missions)
	{
		MissionController controller = Build.UI("Missions", parent).gameObject.AddComponent<MissionController>();
		controller._totalMissionCount = missions.Length;
		controller._progress = Build.Image("Progress", controller.transform);
		controller._progress.fillAmount = 0f;
		controller._progress.raycastTarget = false;
		return controller;
	}

	/// <summary>
	/// A bench sliding in from below with one tool per name: each tool is an image with a LockItemKit
	/// and a child "Tool" image; the tools are returned in order.
	/// </summary>
	public static BenchController Bench(Transform parent, string name, out RectTransform[] tools, params string[] toolNames)
	{
		RectTransform bench = Build.UI(name, parent, 0f, -800f, Screen.width, 200f);
		RectTransform toolParent = Build.UI("Tools", bench, 0f, 0f, Screen.width, 200f);
		tools = new RectTransform[toolNames.Length];
		float step = Screen.width / (float)(toolNames.Length + 1);
		for (int i = 0; i < toolNames.Length; i++)
		{
			Image tool = Build.Image(toolNames[i], toolParent, -Screen.width / 2f + step * (i + 1), 0f, 150f, 150f);
			Image icon = Build.Image("Tool", tool.transform, 0f, 0f, 120f, 120f);
			icon.raycastTarget = false;
			tool.gameObject.AddComponent<LockItemKit>();
			tools[i] = (RectTransform)tool.transform;
		}
		BenchController controller = bench.gameObject.AddComponent<BenchController>();
		controller._bench = bench;
		controller._toolParent = toolParent;
		controller._benchInPos = new Vector2(0f, -400f);
		controller._benchOutPos = new Vector2(0f, -800f);
		return controller;
	}

	/// <summary> A sidebar sliding in from the right; item panels wait in "Items" off screen. </summary>
	public static SidebarController Sidebar(Transform parent, string name = "Sidebar")
	{
		RectTransform bar = Build.UI(name, parent, 600f, 0f, 200f, Screen.height);
		RectTransform scroll = Build.UI("ScrollView", bar, 0f, 0f, 200f, Screen.height);
		RectTransform content = Build.UI("Content", scroll, 0f, 0f, 200f, Screen.height);
		RectTransform items = Build.UI("Items", parent, 2000f, 2000f);
		SidebarController controller = bar.gameObject.AddComponent<SidebarController>();
		controller._bar = bar;
		controller._barScrollView = scroll;
		controller._barContent = content;
		controller._itemParent = items;
		controller._barInPos = new Vector2(280f, 0f);
		controller._barOutPos = new Vector2(600f, 0f);
		return controller;
	}

	/// <summary>
	/// An item panel for the sidebar: count items from firstIndex (0 = the reset item), each click
	/// calling the method on the target with the item's index.
	/// </summary>
	public static RectTransform Items(SidebarController sidebar, string name, int count, int firstIndex, Object target, string method)
	{
		RectTransform panel = Build.UI(name, sidebar._itemParent);
		SidebarItemKit kit = panel.gameObject.AddComponent<SidebarItemKit>();
		kit._itemCount = count;
		kit._firstIndex = firstIndex;
		kit._formatIcon = name + "/{0}.png";
		if (target != null) kit.OnClickItem.AddPersistentListener(target, method);
		return panel;
	}

	/// <summary>
	/// A sticker tool (ToolDecorations): stickers go under "Stickers" in the world and stay only when
	/// dropped on the area (a UI-layer collider of the given size). Its item prefab is the sticker:
	/// a sprite with a box collider, SpriteDrag, and ToolEditDrag with its close, scale and rotate
	/// buttons (ToolEditDrag moves them to the sticker's corners when it starts).
	/// </summary>
	public static ToolDecorations Stickers(string name, Transform parent, Vector3 areaPosition, Vector2 areaSize)
	{
		GameObject root = Build.Empty(name, parent);
		GameObject area = Build.Empty("Area", root.transform);
		area.layer = LayerMask.NameToLayer("UI");
		area.transform.position = areaPosition;
		area.AddComponent<BoxCollider2D>().size = areaSize;
		SpriteMask mask = Build.Empty("Mask", root.transform).AddComponent<SpriteMask>();
		mask.maskMaterials = new[] { new Material(Shader.Find("Sprites/Default")) };
		ToolDecorations tool = root.AddComponent<ToolDecorations>();
		tool._itemParent = Build.Empty("Stickers", root.transform).transform;
		tool._itemPrefab = EngineHost.Asset(StickerItem);
		tool._maskCollisionArea = area;
		tool._mask = mask;
		tool.BaseStickerPos = areaPosition;
		return tool;
	}

	static GameObject StickerItem()
	{
		SpriteRenderer sticker = Build.Sprite("Sticker", null);
		sticker.gameObject.AddComponent<BoxCollider2D>();
		SpriteDrag drag = sticker.gameObject.AddComponent<SpriteDrag>();
		ToolEditDrag edit = sticker.gameObject.AddComponent<ToolEditDrag>();
		edit._dragTarget = drag;
		edit._colliderClose = Build.Sprite("Close", sticker.transform).gameObject.AddComponent<CircleCollider2D>();
		edit._colliderScale = Build.Sprite("Scale", sticker.transform).gameObject.AddComponent<CircleCollider2D>();
		edit._colliderRotate = Build.Sprite("Rotate", sticker.transform).gameObject.AddComponent<CircleCollider2D>();
		return sticker.gameObject;
	}
}
