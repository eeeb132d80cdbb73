/*
 * Plays the makeup scene after seeding the saved hair and one passed level, and checks each face
 * part in turn. Enter sets the back hair and the passed level, then loads the scene. Brush builds
 * the colour, brush and stroke commands for one part. Close shuts a part's cover and checks its
 * mission mark, and Locked reads a tool's red tint. The test works through eyebrow, eye makeup,
 * blusher and lip in that order, each unlocking the next, until Next records level 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The makeup level, played through the player. </summary>
public class MakeupTests : PlayerTest
{
	const string Bar = "Canvas/Sidebar/ScrollView/Content/";
	// A stroke across the focused part (it sits at the focus centre, y 629 on screen).
	const string Stroke = " 150 629 620 629";
	const string Sticker = "Model/EyeStickers/Stickers/Sticker(Clone)";

	void Enter()
	{
		Run("wait 4");
		SingletonKit<HairDesignData>.Instance.SetHair(HairDesignData.HAIR_TYPE.BACK,
			HairDesignData.HAIR_LENGTH.SHORT, HairDesignData.HAIR_CURLY.CURL, 7);
		SingletonKit<MapData>.Instance.PassedLevelIndex = 1;
		Run("scene SceneMakeup", "wait 3");
	}

	static bool Locked(string tool)
	{
		// A tool is locked when its red channel is below 1, the reverse of a full-red unlocked
		// tool.
		return Find(tool + "/Tool").GetComponent<Image>().color.r < 1f;
	}

	/// <summary> Picks colour 1 of the part, takes its brush and paints the part. </summary>
	static string[] Brush(string colors, string cover, string painter)
	{
		// Brush("LipColors", "CoverLip", "Lips") drags "Model/Lips 150 629 620 629", a horizontal
		// stroke at the focus centre.
		return new[] { "click " + Bar + colors + "/1", "wait 0.5", "click Canvas/" + cover + "/Brush", "drag Model/" + painter + Stroke, "wait 0.5" };
	}

	void Close(string cover, string tool)
	{
		Run("wait 1", "click Canvas/" + cover + "/Close", "wait 2");
		// A close counts only if the main bench then shows that part's MissionDoneMark.
		Assert.NotNull(Find("Canvas/Bench/Tools/MissionDoneMark_" + tool));
	}

	[Fact]
	public void MakeupWearsTheSavedHairDoesEachPartInTurnAndPassesLevel2()
	{
		Enter();
		SpriteRenderer back = Find("Model/Back").GetComponent<SpriteRenderer>();
		Assert.Equal("HairDesign/Hair/Back/Curl/short", back.sprite.name);
		// Back hair set to short, curl and colour 7 shows the Curl/short sprite with a hue of
		// 144.5.
		Assert.Equal(144.5f, back.material.GetFloat("_Hue"));
		string[] parts = { "Eyebrow", "EyeMakeup", "Blusher", "Lip" };
		// The loop starts at 1: the eyebrow is open from the start and the other three parts are
		// locked.
		for (int i = 1; i < parts.Length; i++) Assert.True(Locked("Canvas/Bench/Tools/" + parts[i]));

		Run("click Canvas/Bench/Tools/Eyebrow", "wait 2");
		Run(Brush("EyebrowColors", "CoverEyebrow", "Eyebrows"));
		Close("CoverEyebrow", "Eyebrow");
		Assert.False(Locked("Canvas/Bench/Tools/EyeMakeup"));
		Assert.True(Locked("Canvas/Bench/Tools/Blusher"));

		// Eye: eyeshadow, pattern, stickers, eyelash, each unlocking the next.
		string eye = "Canvas/EyeBench/Tools/";
		Run("click Canvas/Bench/Tools/EyeMakeup", "wait 2");
		Assert.True(Locked(eye + "Pattern"));
		Run("drag Model/Eyeshadow" + Stroke, "wait 0.5");
		Assert.False(Locked(eye + "Pattern"));
		Assert.True(Locked(eye + "Sticker"));
		Run("click " + eye + "Pattern", "wait 1", "click " + Bar + "EyePatterns/3", "wait 0.5");
		Assert.Equal("Makeup/EyePattern/3", Find("Model/EyePattern").GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(Locked(eye + "Sticker"));
		Run("click " + eye + "Sticker", "wait 1", "click " + Bar + "EyeStickerItems/2", "wait 0.5");
		// A sticker dropped outside the eye area is destroyed; one dropped inside stays.
		Run("drag " + Sticker + " 384 629 60 900", "wait 2");
		Assert.Null(Find(Sticker));
		Run("click " + Bar + "EyeStickerItems/4", "wait 0.5", "drag " + Sticker + " 384 629 300 600", "wait 2");
		Assert.Equal("Makeup/EyeStickers/4", Find(Sticker).GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(Locked(eye + "Eyelash"));
		// The eye cover's close button stays at scale 0 until the eyelash, the last eye step, is
		// done.
		Assert.Equal(0f, Find("Canvas/CoverEyeMakeup/Close").transform.localScale.x);
		Run("click " + eye + "Eyelash", "wait 1");
		Run(Brush("Eyelashes", "CoverEyeMakeup", "Eyelashes"));
		Close("CoverEyeMakeup", "EyeMakeup");
		// Once the eye cover closes, the model is back at scale 1.
		Assert.Equal(1f, Find("Model").transform.localScale.x);

		Run("click Canvas/Bench/Tools/Blusher", "wait 2");
		Run(Brush("BlushColors", "CoverBlusher", "Blush"));
		Run("click Canvas/BlusherBench/Tools/Pattern", "wait 1", "click " + Bar + "BlushPatterns/2", "wait 0.5");
		Run("click Canvas/BlusherBench/Tools/Sticker", "wait 1", "click " + Bar + "BlushStickerItems/5");
		Close("CoverBlusher", "Blusher");

		Run("click Canvas/Bench/Tools/Lip", "wait 2");
		Run(Brush("LipColors", "CoverLip", "Lips"));
		Run("click Canvas/LipBench/Tools/Sticker", "wait 1", "click " + Bar + "LipStickerItems/1");
		// Next stays inactive until the lip, the last part, is closed.
		Assert.False(Find("UICanvas/BtnNext").activeSelf);
		Close("CoverLip", "Lip");

		Run("wait 1");
		Assert.True(Printed("[sound] Makeup/VO_Done"));
		Run("click UICanvas/BtnNext", "wait 5", "prefs");
		Assert.True(Printed("[scene] SceneMap"));
		Assert.True(Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=2"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
