/*
 * Plays the necklace and shoe design scenes and checks sprites, painted pixels, the saved pendant
 * files and the recorded level. Enter seeds the passed level and then loads the scene. TapTool
 * turns a shoe tool index into a screen tap, and Paint returns a RenderTexturePainter's pixels.
 * The pendant test picks a chain and a pendant, paints a masked design, and checks that the design
 * is saved as PNG files and worn. The shoe tests open the five tools in turn and check how the
 * colour items set the painter.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary> The necklace and the shoe design, played through the player. </summary>
public class NecklaceShoeTests : PlayerTest
{
	const string Bar = "Canvas/Sidebar/ScrollView/Content/";
	const string DesignBar = "ViewDesign/DesignCanvas/DesignSidebar/ScrollView/Content/";
	const string DesignTools = "ViewDesign/DesignCanvas/DesignBench/Tools/";
	const string Close = "click Canvas/Sidebar/BtnClose";

	void Enter(int passed, string scene)
	{
		Run("wait 4");
		SingletonKit<MapData>.Instance.PassedLevelIndex = passed;
		Run("scene " + scene, "wait 3");
	}

	/// <summary> Taps shoe bench tool i of five (the bench is in at y -400). </summary>
	static string TapTool(int i)
	{
		// Tools sit 128 pixels apart at y 112: i 0 taps x 128 and i 4 taps x 640.
		return "tap " + 128 * (i + 1) + " 112";
	}

	static Color[] Paint(string painter)
	{
		// The checks below read these pixels row by row, as row * width + column.
		return Find(painter).GetComponent<RenderTexturePainter>().renderTexture.pixels;
	}

	[Fact]
	public void DesignedPendantIsSavedThenWornAndNextPassesLevel3()
	{
		Enter(2, "SceneNecklaceDesign");
		Run("click Canvas/Bench/Tools/Chain", "wait 1.5", "click " + Bar + "Chains/3", "wait 0.5", "show ViewNeck/Chain", Close, "wait 2",
			"click Canvas/Bench/Tools/Pendant", "wait 1.5", "click " + Bar + "Pendants/2", "wait 0.5", "show ViewNeck/Pendant", Close, "wait 2");
		Assert.True(Printed("sprite=NecklaceDesign/Chain/3") && Printed("sprite=NecklaceDesign/Pendant/2"));

		// The art is missing: the mask of design 1 gets a shape, its left half left out.
		Texture2D mask = Resources.Load<Sprite>("NecklaceDesign/Mask/1").texture;
		Color[] shape = mask.GetPixels();
		// i % width is the pixel's column, so every column below width / 2 is cleared. With a
		// width of 200, columns 0 to 99 lose their shape.
		for (int i = 0; i < shape.Length; i++) if (i % mask.width < mask.width / 2) shape[i] = Color.clear;
		mask.SetPixels(shape);
		mask.Apply();
		Run("click Canvas/Bench/Tools/Design", "wait 1.5", "click " + Bar + "Designs/1", "wait 2",
			"show ViewDesign/PendantDesign/Base", "show ViewDesign/PendantDesign/Frame", "show " + DesignTools + "Pattern/Tool");
		Assert.True(Printed("[show] ViewDesign/PendantDesign/Base: active=True position=(0.0, 0.5, 0.0)"));
		Assert.True(Printed("sprite=NecklaceDesign/Mask/1 ") && Printed("sprite=NecklaceDesign/Frame/1 "));
		// When the design opens, the pattern tool's image is tinted 0.5 grey.
		Assert.True(Printed("sprite=Tool color=RGBA(0.500, 0.500, 0.500, 1.000)"));

		// The colour tool is on with its bar: colour 4 painted over the whole canvas stays inside the mask.
		Run("click " + DesignBar + "Colors/4", "drag ViewDesign/PendantDesign 334 412 334 712", "drag ViewDesign/PendantDesign 434 412 434 712", "wait 0.5");
		Color[] paint = Paint("ViewDesign/PendantDesign/Color");
		// Row 150, column 20 lies in the cleared left half and stays clear. Column 180, in the
		// kept right half, takes colour 4.
		Assert.Equal(Color.clear, paint[150 * 200 + 20]);
		Assert.Equal(new Color32(135, 30, 255, 255), (Color32)paint[150 * 200 + 180]);

		Run("click " + DesignTools + "Pattern", "wait 1", "click " + DesignBar + "Patterns/2", "wait 0.5",
			"click " + DesignTools + "Sticker", "wait 1", "click " + DesignBar + "Stickers/3", "wait 0.5",
			"show ViewDesign/PendantDesign/Pattern", "show ViewDesign/PendantDesign/StickerTool/Stickers/Sticker(Clone)");
		Assert.True(Printed("sprite=NecklaceDesign/Pattern/2 ") && Printed("sprite=NecklaceDesign/Sticker/3 "));

		Run("click ViewDesign/DesignCanvas/DesignBench/BtnClose", "wait 2", "show ViewNeck/Pendant/Design", "show ViewDesign");
		// Closing the design writes both the icon and the full pendant image under DataPath and
		// logs each path. The neck's Design renderer then shows pendant_1.png.
		Assert.True(Printed("[log] path:" + DataPath + "/pendant_icon_1.png") && Printed("[log] path:" + DataPath + "/pendant_1.png"));
		Assert.True(File.Exists(Path.Combine(DataPath, "pendant_1.png")));
		Assert.True(Printed("[show]   SpriteRenderer enabled=True sprite=pendant_1.png"));
		Assert.True(Printed("[show] ViewDesign: active=True position=(7.7, 0.0, 0.0)"));
		// Placed stickers are removed when the design view closes.
		Assert.Null(Find("ViewDesign/PendantDesign/StickerTool/Stickers/Sticker(Clone)"));

		Run(Close, "wait 3", "click UICanvas/BtnNext", "wait 5", "prefs");
		Assert.True(Printed("[scene] SceneMap") && Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=3"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ShoeToolsUnlockInTurnAndNextPassesLevel4()
	{
		Enter(3, "SceneShoeDesign");
		Run("show Shoe", TapTool(1), "wait 1.5", "show Canvas/Sidebar");
		// Tapping a colour tool before any style is picked leaves the shoe at (2000, 2000) and the
		// sidebar at x 600.
		Assert.True(Printed("[show] Shoe: active=True position=(2000.0, 2000.0, 0.0)"));
		Assert.True(Printed("[show] Canvas/Sidebar: active=True anchoredPosition=(600.0, 0.0)"));

		Run(TapTool(0), "wait 1.5", "click " + Bar + "Styles/2", "wait 0.5", "show Shoe", "show Shoe/Base1", "show Shoe/Base2",
			"show Shoe/StickerTool/Area", "show Shoe/Shadow", Close, "wait 2");
		Assert.True(Printed("[show] Shoe: active=True position=(0.0, 0.0, 0.0)"));
		// Style 2 sets each of the four layers to sprite 2 and moves the shoe to the origin.
		foreach (string layer in new[] { "Base1", "Base2", "Sticker", "Shadow" }) Assert.True(Printed("sprite=ShoeDesign/" + layer + "/2 "));

		Run(TapTool(1), "wait 1.5", "drag Shoe 234 512 534 512", "drag Shoe 234 612 534 612", Close, "wait 2",
			TapTool(2), "wait 1.5", "drag Shoe 234 437 534 437", Close, "wait 2",
			TapTool(3), "wait 1.5", "click " + Bar + "Patterns/4", "wait 0.5", "show Shoe/Pattern", Close, "wait 2",
			TapTool(4), "wait 1.5", "click " + Bar + "Stickers/5", "wait 0.5", Close, "wait 3");
		// Tools 1 and 2 are the top and bottom colours. Column 150 of row 150 in the top texture
		// and of row 50 in the bottom texture must be painted.
		Assert.NotEqual(Color.clear, Paint("Shoe/ColorTop")[150 * 300 + 150]);
		Assert.NotEqual(Color.clear, Paint("Shoe/ColorBottom")[50 * 300 + 150]);
		Assert.True(Printed("sprite=ShoeDesign/Pattern/4 "));
		Assert.NotNull(Find("Shoe/StickerTool/Stickers/Sticker(Clone)"));
		// All five tools have their done mark before Next is clicked.
		foreach (string tool in new[] { "Style", "ColorTop", "ColorBottom", "Pattern", "Sticker" }) Assert.NotNull(Find("Canvas/Bench/Tools/MissionDoneMark_" + tool));

		Run("click UICanvas/BtnNext", "wait 5", "prefs");
		Assert.True(Printed("[scene] SceneMap") && Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=4"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ColourItemZeroClearsOneIsMulticolourAndTwoToTenAreOneColourEach()
	{
		Enter(3, "SceneShoeDesign");
		Run(TapTool(0), "wait 1.5", "click " + Bar + "Styles/1", "wait 0.5", Close, "wait 2", TapTool(1), "wait 1.5");
		RenderTexturePainter painter = Find("Shoe/ColorTop").GetComponent<RenderTexturePainter>();
		// _arrayColor is the tool's colour list; the bar items below map onto it.
		Color[] colours = Find("Canvas/Bench/Tools/ColorTop").GetComponent<ShoeDesignColor>()._arrayColor;
		Assert.Equal(RenderTexturePainter.PaintType.Multicolor, painter.paintType);

		Run("click " + Bar + "TopColors/2", "drag Shoe 234 562 534 562");
		Assert.Equal(RenderTexturePainter.PaintType.Single, painter.paintType);
		// Item 2 sets colours[0] as a single pen colour, read back at row 100, column 150.
		Assert.Equal(colours[0], Paint("Shoe/ColorTop")[100 * 300 + 150]);
		Run("click " + Bar + "TopColors/10");
		// Item 10 gives colours[8], so item n maps to colours[n - 2].
		Assert.Equal(colours[8], painter.penColor);
		Run("click " + Bar + "TopColors/1");
		Assert.Equal(RenderTexturePainter.PaintType.Multicolor, painter.paintType);
		// Item 1 returns to multicolour and gives the painter the very same array instance.
		Assert.Same(colours, painter.paintColorful);
		Run("click " + Bar + "TopColors/0");
		// Item 0 clears the whole texture, leaving no pixel with any alpha.
		Assert.DoesNotContain(Paint("Shoe/ColorTop"), c => c.a > 0f);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
