/*
 * Plays the hair design scene with drag, click and wait commands, then checks objects found by
 * path and the printed lines. Strokes and Use build drag commands that start from a tool's place
 * on the bench. Unlocked reads a tool image's red channel, Shown reads an object's active state,
 * and Hue reads a hair section's material. The long test runs the bench in order: wash and dry,
 * then cut, grow, curl, straighten, dye and style, and finally checks the saved PlayerPrefs keys.
 * The other two tests check that locked tools do nothing and that cut, grow and dye stop at their
 * limits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The hair design level, played through the player from a fresh start. </summary>
public class HairDesignTests : PlayerTest
{
	const string Tools = "Canvas/Bench/Tools/";
	const string Hair = "Model/Hair/";
	const string Colors = "Canvas/Sidebar/ScrollView/Content/DyeColors/";

	// Paint and wash strokes from each tool's place on the bench (y 112) up over the hair.
	static readonly string[] Shampoo = Strokes("Shampoo", 144, 280, 400, 520);
	static readonly string[] Wash = Strokes("Shower", 304, 250, 360, 470, 560);
	static readonly string[] Conditioner = Strokes("Conditioner", 464, 250, 384, 520);
	static readonly string[] Dry = { "drag " + Tools + "Dryer 624 112 400 560 5", "wait 1" };

	static string[] Strokes(string tool, int x, params int[] ends)
	{
		// Each end x becomes one drag up to y 720, and the list ends with one shared wait 1. For
		// example, Strokes("Shampoo", 144, 280, 400, 520) gives drags from 144 112 to 280, 400 and
		// 520 at y 720, then the wait.
		return ends.Select(end => "drag " + Tools + tool + " " + x + " 112 " + end + " 720 0.5").Concat(new[] { "wait 1" }).ToArray();
	}

	/// <summary> Drops a page-two tool (x on screen) on the screen point, and waits for its action. </summary>
	static string[] Use(string tool, int x, string at)
	{
		// Scissors at RightFront gives "drag Canvas/Bench/Tools/Scissors 114 112 444 537 1",
		// followed by "wait 5".
		return new[] { "drag " + Tools + tool + " " + x + " 112 " + at + " 1", "wait 5" };
	}

	const string RightFront = "444 537";
	const string LeftFront = "324 537";

	static bool Unlocked(string tool)
	{
		// A tool counts as unlocked only when its Tool image's red channel is exactly 1. Any lower
		// red counts as locked.
		return Find(Tools + tool + "/Tool").GetComponent<Image>().color.r == 1f;
	}

	static bool Shown(string path)
	{
		return Find(path).activeInHierarchy;
	}

	static float Hue(string section, string length)
	{
		// Reads the _Hue float on the material of the SpriteRenderer for one length object of a
		// section under Model/Hair.
		return Find(Hair + section + "/" + length).GetComponent<SpriteRenderer>().material.GetFloat("_Hue");
	}

	void StartLevel()
	{
		Run("wait 4", "scene SceneHairDesign", "wait 3");
	}

	[Fact]
	public void WashDryCutCurlDyeAndStyleThenNextSavesTheHairAndPassesLevel1()
	{
		// The tools slide up from below the bench, each in its own column.
		Run("wait 4", "scene SceneHairDesign", "wait 1.2");
		// At 1.2 seconds the Shower tool is still sliding up: x -80 is its column and y -400 is
		// below the bench.
		Assert.Equal(new Vector2(-80f, -400f), ((RectTransform)Find(Tools + "Shower").transform).anchoredPosition);
		Run("wait 1.8");
		// By the 3-second mark the slide has played four button_move sounds.
		Assert.Equal(4, Count("[sound] CommonAudio/button_move"));
		Run(Shampoo);
		Assert.Equal(Vector3.one, Find(Tools + "MissionDoneMark_Shampoo").transform.localScale);
		// One finished mission fills the progress image to 1/9, compared to three decimal places.
		Assert.Equal(1f / 9f, Find("Canvas/Missions/Progress").GetComponent<Image>().fillAmount, 3);
		Run(Wash);
		Run("show Model/WetHair/Back");
		Assert.True(Printed("[show]   SpriteRenderer enabled=True sprite=HairDesign/WetHair/Back color=RGBA(1.000, 1.000, 1.000, 1.000)"));
		Run(Conditioner);
		Run(Wash);
		Run(Dry);
		Run("show " + Hair + "Back/Long", "show Canvas/Bench/Tools");
		Assert.True(Printed("sprite=HairDesign/Hair/Back/Straight/long.png color=RGBA(1.000, 1.000, 1.000, 1.000)"));
		// After the dryer the tools strip sits at anchored x -673, which is the page where the
		// scissors, grow, curl, straight and dye tools are used.
		Assert.True(Printed("[show] Canvas/Bench/Tools: active=True anchoredPosition=(-673.0, 0.0)"));

		Run(Use("Scissors", 114, RightFront));
		Run(Use("Scissors", 114, RightFront));
		Run(Use("Grow", 249, RightFront));
		// Two cuts take RightFront from Long to Short, and one grow brings it back to Middle.
		Assert.True(Shown(Hair + "RightFront/Middle") && !Shown(Hair + "RightFront/Short"));
		Run(Use("Curl", 384, LeftFront));
		Run(Use("Curl", 384, LeftFront));
		Run(Use("Straight", 519, LeftFront));
		Run("show " + Hair + "LeftFront/Long");
		Assert.True(Printed("sprite=HairDesign/Hair/LeftFront/Middle/long "));
		// After its actions the Curl tool's z rotation is back at 0.
		Assert.Equal(0f, Find(Tools + "Curl").transform.localEulerAngles.z);

		Run("click " + Tools + "Dye", "wait 2", "click " + Colors + "3", "wait 1", "drag Canvas/DyeBrush 564 326 " + RightFront + " 1", "wait 5");
		// Dye colour 3 dropped on RightFront gives its Middle sprite a hue of 89.57.
		Assert.Equal(89.57f, Hue("RightFront", "Middle"));
		Assert.Equal(0f, Find("Canvas/DyeBrush").transform.localEulerAngles.z);
		Run("click Canvas/Sidebar/BtnClose", "wait 5", "show UICanvas/BtnNext");
		Assert.True(Printed("[show] UICanvas/BtnNext: active=True"));
		// Style item 2 starts the left smoke within half a second. Three seconds later the style
		// sprite shows and the Model/Hair group is hidden.
		Run("click Canvas/Sidebar/ScrollView/Content/Styles/2", "wait 0.5");
		Assert.True(Find("Model/SmokeLeft").GetComponent<ParticleSystem>().isPlaying);
		Run("wait 3", "show Model/StyleHair");
		Assert.True(Printed("sprite=HairDesign/Style/2 "));
		Assert.False(Shown("Model/Hair"));

		Run("click UICanvas/BtnNext", "wait 6");
		Assert.True(Printed("[scene] SceneMap"));
		// The saved section indexes are compared as the exact stored ints, together with style 2
		// and passed level 1.
		Assert.Equal(2103, PlayerPrefs.GetInt("KEY_HAIR_DESIGN_DATA_INDEX_RIGHT_FRONT"));
		Assert.Equal(1200, PlayerPrefs.GetInt("KEY_HAIR_DESIGN_DATA_INDEX_LEFT_FRONT"));
		Assert.Equal(1100, PlayerPrefs.GetInt("KEY_HAIR_DESIGN_DATA_INDEX_BACK"));
		Assert.Equal(2, PlayerPrefs.GetInt("KEY_HAIR_DESIGN_DATA_INDEX_STYLE"));
		Assert.Equal(1, SingletonKit<MapData>.Instance.PassedLevelIndex);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ALockedBenchToolTakesNoClickOrDragUntilItsTurn()
	{
		const string Moved = "[sound] CommonAudio/benchbar_move";
		StartLevel();
		// The benchbar move sound is counted before and after each click. A locked tool that
		// reacted would raise the count, and its mission mark would appear.
		int moves = Count(Moved);
		Run("click " + Tools + "Conditioner");
		Run(Conditioner);
		Assert.Equal(moves, Count(Moved));
		Assert.Null(Find(Tools + "MissionDoneMark_Conditioner"));
		Run(Shampoo);
		Run(Wash);
		moves = Count(Moved);
		Run("click " + Tools + "Conditioner");
		// Once shampoo and wash are done, the same click on Conditioner plays exactly one move
		// sound.
		Assert.Equal(moves + 1, Count(Moved));
		Run(Conditioner);
		Assert.NotNull(Find(Tools + "MissionDoneMark_Conditioner"));
	}

	[Fact]
	public void BenchUnlocksInOrderCutAndGrowStopAtTheEndsAndDyeZeroResets()
	{
		// Bench: each tool unlocks when the one before is done; the dryer waits for the second wash.
		StartLevel();
		Assert.True(Unlocked("Shampoo"));
		Assert.DoesNotContain(new[] { "Shower", "Conditioner", "Dryer", "Scissors", "Dye" }, Unlocked);
		// A locked tool's image also has raycastTarget off, so pointer raycasts skip its rect.
		Assert.False(Find(Tools + "Shower").GetComponent<Image>().raycastTarget);
		Run(Shampoo);
		Assert.True(Unlocked("Shower") && !Unlocked("Conditioner"));
		Run(Wash);
		Assert.True(Unlocked("Conditioner") && !Unlocked("Dryer"));
		Run(Conditioner);
		// The conditioner alone leaves the dryer locked, and the FingerTip image is enabled at
		// this step.
		Assert.False(Unlocked("Dryer"));
		Assert.True(Find("Canvas/FingerTip").GetComponent<Image>().enabled);
		Run(Wash);
		Assert.True(Unlocked("Dryer") && !Unlocked("Scissors"));
		Run(Dry);
		Assert.True(Unlocked("Scissors") && !Unlocked("Grow"));

		// A tool dropped away from the hair goes back and does nothing.
		Run(Use("Scissors", 114, "114 700"));
		Run("show " + Tools + "Scissors");
		// A drop at 114 700 is away from the hair. The scissors return to their bench place at
		// anchored x 403, RightFront stays Long, and Grow stays locked.
		Assert.True(Printed("[show] " + Tools + "Scissors: active=True anchoredPosition=(403.0, 0.0)"));
		Assert.True(Shown(Hair + "RightFront/Long") && !Unlocked("Grow"));

		// Cut: Long → Middle → Short, and a Short section is not cut; grow: back up to Long, and no further.
		Run(Use("Scissors", 114, RightFront));
		Assert.True(Shown(Hair + "RightFront/Middle") && Unlocked("Grow"));
		Run(Use("Scissors", 114, RightFront));
		Run(Use("Scissors", 114, RightFront));
		// Three cuts in all: Long to Middle, Middle to Short, and a third that leaves Short. The
		// stored length matches the sprites.
		Assert.True(Shown(Hair + "RightFront/Short") && !Shown(Hair + "RightFront/Middle"));
		Assert.Equal(HairDesignData.HAIR_LENGTH.SHORT, SingletonKit<HairDesignData>.Instance.GetLength(HairDesignData.HAIR_TYPE.RIGHT_FRONT));
		Run(Use("Grow", 249, RightFront));
		Run(Use("Grow", 249, RightFront));
		Run(Use("Grow", 249, RightFront));
		// Three grows from Short go to Middle, then to Long, and the third changes nothing.
		Assert.True(Shown(Hair + "RightFront/Long") && !Shown(Hair + "RightFront/Middle"));
		Assert.Equal(HairDesignData.HAIR_LENGTH.LONG, SingletonKit<HairDesignData>.Instance.GetLength(HairDesignData.HAIR_TYPE.RIGHT_FRONT));

		// Dye: a colour tints the section it is dropped on; colour 0 resets every section and puts the brush away.
		Run(Use("Curl", 384, LeftFront));
		Run(Use("Straight", 519, LeftFront));
		Run("click " + Tools + "Dye", "wait 2", "click " + Colors + "5", "wait 1", "drag Canvas/DyeBrush 564 326 " + LeftFront + " 1", "wait 5");
		// Colour 5 on LeftFront gives a hue of 179.5 and stores 5 for that section.
		Assert.Equal(179.5f, Hue("LeftFront", "Long"));
		Assert.Equal(5, SingletonKit<HairDesignData>.Instance.GetColor(HairDesignData.HAIR_TYPE.LEFT_FRONT));
		Run("click " + Colors + "0", "wait 1", "show Canvas/DyeBrush");
		Assert.Equal(0f, Hue("LeftFront", "Long"));
		Assert.Equal(0, SingletonKit<HairDesignData>.Instance.GetColor(HairDesignData.HAIR_TYPE.LEFT_FRONT));
		// Colour 0 also sends the brush back to anchored position (1180, -186).
		Assert.True(Printed("[show] Canvas/DyeBrush: active=True anchoredPosition=(1180.0, -186.0)"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
