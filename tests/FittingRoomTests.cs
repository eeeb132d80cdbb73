/*
 * Drives the fitting room scene through the player's commands (wait, scene, click, show, prefs)
 * and checks the lines it printed. Each test waits out the opening, sets the singleton data the
 * level reads, then loads the scene. The main test follows one outfit from the sidebar, through
 * the bag and the walk, to the change, the like button and the map. The other two check that a
 * higher passed level is kept, and that outfit clicks are held back while a change runs.
 */
using UnityEngine;
using Xunit;

/// <summary> The fitting room, played through the player from level 5. </summary>
public class FittingRoomTests : PlayerTest
{
	const string Items = "Canvas/Sidebar/ScrollView/Content/ClothItems/";
	const string Walk = "[sound] FittingRoom/Walk (loop)";

	void StartLevel()
	{
		Run("wait 4");
		// The passed level is set between the opening wait and the scene load, so four levels
		// count as passed when the room opens.
		SingletonKit<MapData>.Instance.PassedLevelIndex = 4;
		Run("scene SceneFittingRoom", "wait 2");
	}

	[Fact]
	public void PickedOutfitIsChangedInTheBoothAndNextPassesLevel5()
	{
		Run("wait 4");
		SingletonKit<HairDesignData>.Instance.SetHair(HairDesignData.HAIR_TYPE.LEFT_FRONT, HairDesignData.HAIR_LENGTH.SHORT, HairDesignData.HAIR_CURLY.CURL, 7);
		ModelHandler.ClothIndex = 1;
		SingletonKit<MapData>.Instance.PassedLevelIndex = 4;
		Run("scene SceneFittingRoom", "wait 2", "show View/Girl");
		Assert.True(Printed("hair_1_l=Common/Model/Fragment/hair/1_l/Curl/short(_Game/Filter2D/Sprite Color HSV hue=144.5)"));
		Assert.True(Printed("ok/dress=Common/Model/Fragment/dress/1 "));
		// The same image again keeps the one swapped in.
		Find("View/Girl").GetComponent<SpineSkinHandler>().UpdateSlotImage("ok/dress", "ok/dress/ok", "Common/Model/Fragment/dress/1.png");
		Run("wait 0.5", "show View/Girl");
		// Each show prints the dress slot once. A count of 2 after the second show therefore means
		// the repeated UpdateSlotImage left dress 1 in place.
		Assert.Equal(2, Count("ok/dress=Common/Model/Fragment/dress/1 "));

		Run("click " + Items + "3", "wait 0.7", "show View/Bag", "wait 1.5", "show View/Girl");
		Assert.True(Printed("[show]   SpriteRenderer enabled=True sprite=Bag"));
		Assert.True(Printed("animation=lv1_0 ") && Printed("shopping-bag=shopping-bag"));
		Run("wait 4", "show View/Girl", "show View");
		Assert.True(Printed("animation=walk ") && Printed(Walk));
		Run("wait 6", "show View/Girl", "show View");
		// By now View has moved to x 7.7 and the dress slot reads item 3, with the change sound
		// played.
		Assert.True(Printed("[show] View: active=True position=(7.7, 0.0, 0.0)"));
		Assert.True(Printed("ok/dress=Common/Model/Fragment/dress/3 ") && Printed("[sound] FittingRoom/Change"));
		Run("wait 8", "show View/Girl", "show Canvas/BtnLike");
		Assert.True(Printed("[show] View/Girl: active=True position=(-1.2, -2.6, 0.0) scale=(0.5, 0.5, 1.0)"));
		Assert.True(Printed("[show] Canvas/BtnLike: active=True"));

		Run("click Canvas/BtnLike", "wait 3", "show UICanvas/BtnNext", "click UICanvas/BtnNext", "wait 5", "prefs");
		Assert.True(Printed("[show] UICanvas/BtnNext: active=True"));
		Assert.True(Printed("[scene] SceneMap"));
		// Next saves the picked item, 3, and raises the passed level from 4 to 5.
		Assert.True(Printed("[pref] KEY_MODEL_HANDLER_CLOTH_INDEX=3") && Printed("[pref] KEY_MAP_DATA_PASSED_LEVEL_INDEX=5"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void ReplayingTheLevelKeepsTheLaterLevelsPassed()
	{
		Run("wait 4");
		SingletonKit<MapData>.Instance.PassedLevelIndex = 6;
		Run("scene SceneFittingRoom", "wait 2", "click " + Items + "3", "wait 20", "click Canvas/BtnLike", "wait 3", "click UICanvas/BtnNext", "wait 5");
		Assert.True(Printed("[scene] SceneMap"));
		// The index started at 6. Finishing this level again leaves it at 6 and does not lower it
		// to 5.
		Assert.Equal(6, SingletonKit<MapData>.Instance.PassedLevelIndex);
	}

	[Fact]
	public void OutfitClicksAreIgnoredWhileAChangeRuns()
	{
		StartLevel();
		Run("click " + Items + "2", "wait 5", "click " + Items + "4", "wait 16", "show View/Girl");
		Assert.True(Printed("ok/dress=Common/Model/Fragment/dress/2 "));
		// Item 4 was clicked 5 seconds into the change to item 2, so no dress/4 line may appear
		// anywhere in the output.
		Assert.False(Printed("dress/4"));
		// At the like/dislike step the outfits still wait.
		Run("click " + Items + "4", "wait 6", "show Canvas/BtnDislike");
		// The walk sound still counts 2, so the click during the like/dislike step started no
		// walk. The third walk, after dislike, shows that item 4 now takes.
		Assert.Equal(2, Count(Walk));
		Assert.True(Printed("[show] Canvas/BtnDislike: active=True"));
		// Dislike brings the bar back and the outfits answer again.
		Run("click Canvas/BtnDislike", "wait 2", "click " + Items + "4", "wait 12", "show View/Girl");
		Assert.Equal(3, Count(Walk));
		Assert.True(Printed("ok/dress=Common/Model/Fragment/dress/4 "));
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}
