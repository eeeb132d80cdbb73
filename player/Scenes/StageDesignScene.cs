using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneStageDesign: the view "View" with the three areas (x 0, 794, 1536) holding one item picture
/// per type (ToolSpriteFlowUpdate), the bench of the six types (each tool a mission, its click the
/// type's Show*Sidebar), and the sidebar whose items record the choice (Mark*Index), change the
/// picture, and on change done mark the type's mission; the sidebar's close button brings the
/// bench back.
/// </summary>
public static class StageDesignScene
{
	public static readonly string[] Types = { "Balloon", "TableItem", "LongTableWall", "LongTable", "Sofa", "Carpet" };
	static readonly float[] AreaX = { 0f, 0f, 794f, 794f, 1536f, 1536f };

	public static void Register()
	{
		EngineHost.RegisterScene("SceneStageDesign", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<StageDesignManager, StageDesignLogic>(GameSceneType.StageDesign);
		StageDesignLogic logic = (StageDesignLogic)parts.Logic;
		logic._view = Build.UI("View", parts.Canvas, 0f, 0f, Screen.width, Screen.height);
		RectTransform[] tools;
		logic._benchController = Scaffold.Bench(parts.Canvas, "Bench", out tools, Types);
		logic._sidebarController = Scaffold.Sidebar(parts.Canvas);
		Build.Button("BtnClose", logic._sidebarController._bar, 0f, 450f, logic, "CloseBarShowBenchCheckDone");
		logic._arrayMissionObj = new GameObject[Types.Length];
		for (int i = 0; i < Types.Length; i++) logic._arrayMissionObj[i] = tools[i].gameObject;
		logic._missionController = Scaffold.Missions(parts.Canvas, logic._arrayMissionObj);
		logic._doneVO = Resources.Load<AudioClip>("StageDesign/done");
		for (int i = 0; i < Types.Length; i++)
		{
			string type = Types[i];
			ToolSpriteFlowUpdate picture = Build.UI(type, logic._view, AreaX[i], i % 2 == 0 ? 150f : -150f).gameObject.AddComponent<ToolSpriteFlowUpdate>();
			picture._formatImage = "StageDesign/" + type + "/{0}.png";
			picture._targetBottom = Build.Image("Bottom", picture.transform);
			picture._targetBottom.sprite = Resources.Load<Sprite>("StageDesign/" + type + "/0");
			picture._targetTop = Build.Image("Top", picture.transform);
			picture._targetTop.enabled = false;
			Build.Wire(picture, "OnTriggerChangeDone", logic._missionController, "MissionDone", tools[i].gameObject);
			tools[i].gameObject.AddComponent<Button>().onClick.AddPersistentListener(logic, "Show" + type + "Sidebar");
			RectTransform items = Scaffold.Items(logic._sidebarController, type, 3, 1, logic, "Mark" + type + "Index");
			items.GetComponent<SidebarItemKit>().OnClickItem.AddPersistentListener(picture, "OnClickSidebarItem");
			Build.Set(logic, "_barItem" + type, items);
		}
		logic._uiController = Scaffold.End<StageDesignUI>(parts);
	}
}
