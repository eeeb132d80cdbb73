/*
 * Plays the stage design and photo shoot scenes through the player's commands. Enter waits for
 * launch, sets the passed level and loads a scene. TapTool turns a bench tool's index into a tap
 * point. Shoot is the shortest photo loop, and it must run before Next moves on to another stage.
 * Results are read from log lines, PlayerPrefs, the album file and the positions of the model and
 * view.
 */
using System.IO;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The stage design and the photo shoot, played through the player. </summary>
public class StagePhotoTests : PlayerTest
{
	/// <summary>
	/// Sidebar items are addressed as Bar + type + "/" + choice number.
	/// </summary>
	const string Bar = "Canvas/Sidebar/ScrollView/Content/";
	/// <summary>
	/// Each walk starts this loop once, so its count is the number of walks taken.
	/// </summary>
	const string Walk = "[sound] Photographic/Walk (loop)";
	// A capture, the frame opened (tapped where it rests), the bench closed at once, done.
	static readonly string[] Shoot = { "click Canvas/BtnCapture", "wait 1", "tap 384 612", "wait 2", "click Canvas/Bench/BtnClose", "wait 3", "click Canvas/BtnDone", "wait 1" };

	void Enter(int passed, string scene)
	{
		Run("wait 4");
		SingletonKit<MapData>.Instance.PassedLevelIndex = passed;
		Run("scene " + scene);
	}

	/// <summary> Taps the bench tool i of count (the bench is in at y -400). </summary>
	static string TapTool(int i, int count)
	{
		// On a 768 px wide screen, tool i of count sits at 768/(count+1)×(i+1): tool 2 of 4 is at
		// 460.8. The y value 112 is the centre 512 less the bench's 400.
		return "tap " + (768f / (count + 1) * (i + 1)) + " 112";
	}

	static int Painted()
	{
		int painted, total;
		Find("EditView/Painter").GetComponent<RenderTexturePainter>().GetPaintedPixels(out painted, out total);
		return painted;
	}

	[Fact]
	public void StageDesignPansToEachTypeRecordsTheChoicesAndPassesLevel6()
	{
		Enter(5, "SceneStageDesign");
		Run("wait 2.5");
		string[] types = StageDesignScene.Types;
		// The expected view x for each type: each pair of types shares one area.
		float[] areaX = { 0f, 0f, -794f, -794f, -1536f, -1536f };
		// Tools open one at a time: the second is locked until the first is done.
		Transform content = Find("Canvas/Sidebar/ScrollView/Content").transform;
		// Tapping tool 1 first lists nothing in the sidebar, because tool 0 is not done yet.
		Run(TapTool(1, 6), "wait 2.5");
		Assert.Equal(0, content.childCount);
		for (int i = 0; i < types.Length; i++)
		{
			Run(TapTool(i, 6), "wait 2.5");
			Assert.Equal(types[i], content.GetChild(0).name);
			Assert.Equal(areaX[i], ((RectTransform)Find("Canvas/View").transform).anchoredPosition.x);
			// Choices run 1, 2, 3, 1, 2, 3. Closing the sidebar marks the tool done and shows the
			// choice on the type's Bottom image.
			Run("click " + Bar + types[i] + "/" + (i % 3 + 1), "wait 0.5", "click Canvas/Sidebar/BtnClose", "wait 1.5");
			Assert.NotNull(Find("Canvas/Bench/Tools/MissionDoneMark_" + types[i]));
			Assert.Equal("StageDesign/" + types[i] + "/" + (i % 3 + 1), Find("Canvas/View/" + types[i] + "/Bottom").GetComponent<Image>().sprite.name);
		}
		Run("click UICanvas/BtnNext", "wait 4", "prefs");
		Assert.True(Printed("[scene] SceneMap"));
		Assert.True(Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=6"));
		// The keys follow the order of Types, so key i must hold choice i % 3 + 1.
		string[] keys = { "BALLOON", "TABLE_ITEM", "LONG_TABLE_WALL", "LONG_TABLE", "SOFA", "CARPET" };
		for (int i = 0; i < keys.Length; i++)
			Assert.Equal(i % 3 + 1, PlayerPrefs.GetInt("KEY_STAGE_DESIGN_DATA_INDEX_" + keys[i], 0));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void PhotoShootEditsSavesTheFramedPhotoAndPassesLevel7OnStage3()
	{
		Run("wait 4");
		StageDesignData stage = SingletonKit<StageDesignData>.Instance;
		// Only Sofa and LONG_TABLE are set. Balloon keeps index 0, and LONG_TABLE's choice shows
		// on LongTableItem.
		stage.SetTargetIndex(StageDesignData.TARGET_TYPE.SOFA, 2);
		stage.SetTargetIndex(StageDesignData.TARGET_TYPE.LONG_TABLE, 3);
		stage.Save();
		ModelHandler.ClothIndex = 2;
		SingletonKit<MapData>.Instance.PassedLevelIndex = 6;
		Run("scene ScenePhotographic", "wait 0.5", "show View/Sofa", "show View/Balloon", "show View/LongTableItem");
		// The trailing space keeps, for example, "Sofa/2" from also matching a longer index.
		Assert.True(Printed("sprite=StageDesign/Sofa/2 ") && Printed("sprite=StageDesign/Balloon/0 ") && Printed("sprite=StageDesign/LongTableItem/3 "));

		Run("wait 5.5", "show View/Model", "show Canvas/BtnCapture");
		Assert.True(Printed("[show] View/Model: active=True position=(1.0, -2.6, 0.0)") && Printed("animation=lv2_pose"));
		Assert.True(Printed("ok/dress=Common/Model/Fragment/dress/2 ") && Printed("[show] Canvas/BtnCapture: active=True"));
		// The capture opens the frame, and the tap where it rests opens the edit view. The photo
		// texture is 1024 high.
		Run("click Canvas/BtnCapture", "wait 1", "show FrameView", "tap 384 612", "wait 2", "show EditView");
		Sprite photo = Find("FrameView/FrameImage").GetComponent<SpriteRenderer>().sprite;
		Assert.Equal(1024, photo.texture.height);
		Assert.True(Printed("[show] FrameView: active=True position=(0.0, 1.0, 0.0)") && Printed("[show] EditView: active=True position=(0.0, 0.0, 0.0)"));

		string[] tools = { "Glasses", "Headwear", "Sticker" };
		for (int i = 0; i < tools.Length; i++)
		{
			// Each of the first three of four tools adds exactly one sticker to its own layer.
			Run(TapTool(i, 4), "wait 1.5", "click " + Bar + tools[i] + "/2", "wait 0.5", "click Canvas/Sidebar/BtnClose", "wait 1.5");
			Assert.Equal(1, Find("EditView/" + tools[i] + "/Stickers").transform.childCount);
		}
		// The fourth tool is the pen: choice 5, then a drag across the painter, must paint pixels.
		Run(TapTool(3, 4), "wait 1.5", "click " + Bar + "Pen/5", "drag EditView/Painter 300 500 400 600");
		Assert.True(Painted() > 0);
		Run("click Canvas/Sidebar/BtnClose", "wait 1.5", "click Canvas/Bench/BtnClose", "wait 3");
		// Closing the bench puts a new sprite in the frame, and leaves the sticker layer and the
		// painter empty.
		Assert.NotSame(photo, Find("FrameView/FrameImage").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0, Find("EditView/Sticker/Stickers").transform.childCount);
		Assert.Equal(0, Painted());

		Run("click Canvas/BtnSave");
		Assert.True(Printed("[alert] Photo saved in album."));
		byte[] jpeg = File.ReadAllBytes(Path.Combine(DataPath, "Album", "ScreenShot.jpg"));
		// A JPEG file starts with the bytes FF D8.
		Assert.True(jpeg[0] == 0xFF && jpeg[1] == 0xD8);
		Run("click Canvas/BtnDone", "wait 1", "show Canvas/BtnCapture", "show UICanvas/BtnNext");
		Assert.True(Printed("[show] Canvas/BtnCapture: active=True") && Printed("[show] UICanvas/BtnNext: active=True"));
		Run("click UICanvas/BtnNext", "wait 5");
		Run(Shoot);
		Run("click UICanvas/BtnNext", "wait 5");
		Run(Shoot);
		Run("click UICanvas/BtnNext", "wait 4", "prefs");
		// Three walks: one on entry and one for each of the two Next clicks between shoots. The
		// last Next leaves for the map instead.
		Assert.Equal(3, Count(Walk));
		Assert.True(Printed("[scene] SceneMap") && Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=7"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ModelWalksTheStagesInOrderFacingItsWayAndBackFromStage1DoesNothing()
	{
		Enter(6, "ScenePhotographic");
		Transform model = Find("View/Model").transform;
		Transform view = Find("View").transform;
		// Each leg: the command, the facing while walking (-1 right), the model's spot and the view's place.
		object[][] legs = {
			new object[] { "wait 0.1", -1f, 1.01f, 0f },
			new object[] { "click UICanvas/BtnNext", -1f, 7.4f, -7.94f },
			new object[] { "click UICanvas/BtnNext", -1f, 14.49f, -15.36f },
			new object[] { "click Canvas/BtnBack", 1f, 7.4f, -7.94f },
			new object[] { "click Canvas/BtnBack", 1f, 1.01f, 0f },
		};
		for (int i = 0; i < legs.Length; i++)
		{
			// Next only moves on after a shoot, so one runs before each forward leg.
			if (i == 1 || i == 2) Run(Shoot);
			Run((string)legs[i][0], "wait 2");
			Assert.Equal((float)legs[i][1], Mathf.Sign(model.localScale.x));
			Run("wait 4");
			Assert.Equal((float)legs[i][2], model.localPosition.x, 3);
			Assert.Equal((float)legs[i][3], view.localPosition.x, 3);
		}
		// Back at stage 1 the back button is hidden. Calling its handler directly still moves
		// nothing, and it adds no walk, so the count stays at 5, one per leg.
		Assert.False(Find("Canvas/BtnBack").activeSelf);
		Assert.True(Find("UICanvas/BtnNext").activeSelf);
		Find("Canvas/Logic").GetComponent<PhotographicLogic>().OnClickBtnBack();
		Run("wait 4");
		Assert.Equal(1.01f, model.localPosition.x, 3);
		Assert.Equal(0f, view.localPosition.x, 3);
		Assert.Equal(5, Count(Walk));
		Assert.StartsWith("lv2_pose", Find("View/Model").GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).Animation.Name);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
