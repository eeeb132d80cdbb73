/*
 * Plays launch, home, the quit prompt, the opening story and the map through the player's
 * commands. Each test waits for launch to reach home, then clicks, taps, drags or presses keys. It
 * checks log lines such as [scene], [sound], [show] and [url], and objects found by path. Popups
 * are checked to open only once and to close or leave as chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> Start, home, the open story and the map, played through the player. </summary>
public class StartStoryMapTests : PlayerTest
{
	const string Story = "Canvas/Logic/";
	const string Map = "Canvas/ScrollView/View";
	const string RateUs = "RateUsCanvas(Clone)/Popup/";

	[Fact]
	public void LaunchLoadsHomeRemovesItsLoadingViewAndHomePlaysItsIntro()
	{
		Run("wait 1");
		// One second in, the launch progress bar is part filled, between 0.2 and 0.8.
		float fill = Find("LaunchLoading(Clone)/Content/Progress").GetComponent<Image>().fillAmount;
		Assert.InRange(fill, 0.2f, 0.8f);
		Run("wait 1.5", "show Canvas/Logic/Model", "show Canvas/Logic/BtnPlay");
		Assert.True(Printed("[scene] SceneHome"));
		Assert.Null(Find("LaunchLoading(Clone)"));
		Assert.False(LaunchLogic._current);
		Assert.False(InputUtil.isOnUI);
		// The play button is active but starts at zero scale. Two seconds later it has grown past
		// 0.7.
		Assert.True(Printed("animation=jinru") && Printed("[show] Canvas/Logic/BtnPlay: active=True anchoredPosition=(0.0, -330.0) scale=(0.0, 0.0, 0.0)"));
		Run("wait 2", "show Canvas/Logic/Model", "show UICanvas/UIButtons");
		Assert.True(Printed("animation=huxi") && Printed("[show] UICanvas/UIButtons: active=True"));
		Assert.True(Find("Canvas/Logic/BtnPlay").transform.localScale.x > 0.7f);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void EscapeOpensOneQuitPromptAtATimeAndYesQuits()
	{
		// Two Escape presses in a row must still leave a single quit prompt.
		Run("wait 4", "key Escape", "key Escape", "wait 1");
		Assert.Single(EngineHost.Roots, r => r.name == "QuitGameCanvas(Clone)");
		Run("click QuitGameCanvas(Clone)/Popup/BtnNo", "wait 1");
		Assert.Null(Find("QuitGameCanvas(Clone)"));
		Run("key Escape", "wait 1", "click QuitGameCanvas(Clone)/Popup/BtnYes", "wait 1");
		// One popup sound for each prompt actually opened.
		Assert.Equal(2, Count("[sound] CommonAudio/popup_open"));
		// Yes logs [quit] and ends the session.
		Assert.True(Printed("[quit]") && Game.Finished);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void StoryTypesTheTalkAroundTheChosenReplyAndLeavesForTheMapOnce()
	{
		Run("wait 4", "click Canvas/Logic/BtnPlay", "wait 4");
		Assert.True(Printed("[scene] SceneOpenStory") && Printed("[sound] OpenStory/phoneRingEffect (loop)"));
		Run("click " + Story + "Phone/PhoneMsg", "wait 4", "show " + Story + "Mia/Speech/Text");
		Assert.True(Printed("[stop] OpenStory/phoneRingEffect"));
		Assert.True(Printed("text=\"Hi Jessica, We are having a charity ball next week, will you come?\""));
		// Mia's Next shows the reply choices. CheckBox/3 being active shows that all three are up.
		Run("click " + Story + "Mia/BtnNext", "wait 2", "show " + Story + "CheckBox/3");
		Assert.True(Printed("[show] " + Story + "CheckBox/3: active=True"));
		// Reply 2 gets Jessica's matching line and its second voice clip.
		Run("click " + Story + "CheckBox/2", "wait 3", "show " + Story + "JessicaCheck/TalkBox/Text");
		Assert.True(Printed("text=\"Sure! But my hair is a mess.\"") && Printed("[sound] OpenStory/jessicaVO2"));
		Run("wait 8", "show " + Story + "Mia/TalkBox/Text", "show " + Story + "Jessica/TalkBox/Text", "show " + Story + "BtnNext");
		// Mia's line is matched by its start only, with no closing quote.
		Assert.True(Printed("text=\"So let's go to hair salon") && Printed("text=\"Ok. That's a good idea.\""));
		Assert.True(Printed("[show] " + Story + "BtnNext: active=True"));
		// Next and then Skip in the same step still load the map only once.
		Run("click " + Story + "BtnNext", "click " + Story + "BtnSkip", "wait 4");
		Assert.Equal(1, Count("[scene] SceneMap"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void MapShowsTheNextLevelScrollsInItsLimitsIgnoresALockedLevelAndEntersAnOpenOne()
	{
		Run("wait 3");
		SingletonKit<MapData>.Instance.PassedLevelIndex = 3;
		// With level 3 passed, level 4 is the next level. Its background is full white, level 5's
		// is dimmed to 0.31, and the tip is shown.
		Run("scene SceneMap", "wait 9", "show " + Map, "show " + Map + "/Level4/Bg", "show " + Map + "/Level5/Bg", "show " + Map + "/Tip");
		Assert.True(Printed("[show] " + Map + ": active=True anchoredPosition=(0.0, 0.0)"));
		Assert.True(Printed("Image enabled=True sprite=Bg color=RGBA(1.000, 1.000, 1.000, 1.000)"));
		Assert.True(Printed("Image enabled=True sprite=Bg color=RGBA(0.310, 0.310, 0.310, 1.000)"));
		Assert.True(Printed("Image enabled=True sprite=Tip"));

		// Level 5 is locked: the tap on it does nothing.
		Run("tap 704 612", "wait 3");
		Assert.False(Printed("[sound] CommonAudio/item_select"));
		Assert.Equal(Vector3.one, Find(Map).transform.localScale);

		// Why switches the popup to its second frame. Rate Us then opens a link and shows Not Now,
		// which closes the popup.
		Run("click UICanvas/UIButtons/BtnRateUs", "wait 1", "click " + RateUs + "BtnWhy", "wait 1", "click " + RateUs + "BtnRateUs");
		Assert.False(Find(RateUs + "Frame1").activeSelf);
		Assert.True(Find(RateUs + "Frame2").activeSelf && Find(RateUs + "BtnNotNow").activeSelf);
		Assert.True(Printed("[url] "));
		Run("click " + RateUs + "BtnNotNow", "wait 1");
		Assert.Null(Find("RateUsCanvas(Clone)"));

		// A 600 px drag to the left leaves the map at -768, not at -600.
		Run("drag Canvas/ScrollView 700 500 100 500", "wait 2", "show " + Map);
		Assert.True(Printed("[show] " + Map + ": active=True anchoredPosition=(-768.0, 0.0)"));
		// Dragging back, then tapping level 4, plays the tap sound and zooms the map to 2 before
		// the shoe design scene loads.
		Run("drag Canvas/ScrollView 100 500 500 500", "wait 2", "tap 384 362", "wait 2.5", "show " + Map);
		Assert.True(Printed("[sound] Map/tap") && Printed("scale=(2.0, 2.0, 1.0)"));
		Run("wait 1.5");
		Assert.True(Printed("[scene] SceneShoeDesign"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
