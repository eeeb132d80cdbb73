/*
 * Plays the shared pieces through the player's text commands: the talk box, the back-to-map
 * prompt, the network spinner and the sticker editor. A second class builds the pieces no scene
 * uses straight into EngineHost.Load with Build, then drives them with Input pointer calls and
 * EngineHost.Step or Run. Assertions read the session's log lines, such as [sound], [stop] and
 * [scene], and objects found by path. The player tests end by checking that EngineHost.ErrorCount
 * is still zero.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The shared pieces that live in the player's scenes and prefabs, played through the player. </summary>
public class SharedPiecesTests : PlayerTest
{
	/// <summary>
	/// The clone that choosing a sticker adds under the edit view's sticker layer. Its Close, Scale
	/// and Rotate children are found by appending to this path.
	/// </summary>
	const string Sticker = "EditView/Sticker/Stickers/Sticker(Clone)";

	[Fact]
	public void TalkBoxGrowsTypesItsLineWithTheTypingSoundAndHides()
	{
		// After the phone message is clicked, Mia's speech box grows in. At 1.5 s the line is only
		// partly typed (1 to 39 characters), and the looping typing sound has started but not
		// stopped.
		Run("wait 4", "scene SceneOpenStory", "wait 3", "click Canvas/Logic/Phone/PhoneMsg", "wait 1.5");
		Transform box = Find("Canvas/Logic/Mia/Speech").transform;
		Text text = box.Find("Text").GetComponent<Text>();
		// A full unit scale shows that the box finished growing within the 1.5 s.
		Assert.Equal(Vector3.one, box.localScale);
		Assert.True(text.text.Length > 0 && text.text.Length < 40 && Printed("[sound] TalkBox/typewriting (loop)"));
		Assert.False(Printed("[stop] TalkBox/typewriting"));
		// By 4 s after the click the whole line is typed and the loop has been stopped.
		Run("wait 2.5");
		Assert.Equal("Hi Jessica, We are having a charity ball next week, will you come?", text.text);
		Assert.True(Printed("[stop] TalkBox/typewriting"));
		// A new line while one is still typing stops the earlier typing sound too.
		TalkBox talk = box.GetComponent<TalkBox>();
		talk.ShowTalk("A line long enough to be still typing half a second later.");
		Run("wait 0.5");
		talk.ShowTalk("Another line.");
		Run("wait 3");
		// The story line, the long line and the short line each started the loop. Equal counts
		// mean that each one was stopped, including the one cut off after 0.5 s.
		Assert.Equal(Count("[sound] TalkBox/typewriting (loop)"), Count("[stop] TalkBox/typewriting"));

		bool hidden = false;
		// HideTalk calls its callback when the hide ends. 0.3 s is enough, and the box ends at
		// zero scale.
		talk.HideTalk(() => hidden = true);
		Run("wait 0.3");
		Assert.True(hidden);
		Assert.Equal(Vector3.zero, box.localScale);
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void MapButtonOpensOneBackToMapPromptThatNoClosesAndYesLeavesForTheMap()
	{
		// The second quick click on the map button must not open a second prompt.
		Run("wait 4", "scene SceneHairDesign", "wait 3", "click UICanvas/UIButtons/BtnMap", "click UICanvas/UIButtons/BtnMap", "wait 1");
		Assert.Equal(1, EngineHost.Roots.Count(r => r.name == "TipToMapCanvas(Clone)"));
		// No closes the prompt without loading the map.
		Run("click TipToMapCanvas(Clone)/Popup/BtnNo", "wait 1");
		Assert.Null(Find("TipToMapCanvas(Clone)"));
		Assert.False(Printed("[scene] SceneMap"));
		Run("click UICanvas/UIButtons/BtnMap", "wait 1", "click TipToMapCanvas(Clone)/Popup/BtnYes", "wait 4");
		// Two popup sounds, one for each prompt actually opened, so the second click at the start
		// played none.
		Assert.Equal(2, Count("[sound] CommonAudio/popup_open"));
		Assert.Equal(1, Count("[scene] SceneMap"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	[Fact]
	public void NetLoadingShowsOneSpinnerAndRemovesItAfterTheDelay()
	{
		Run("wait 4");
		// Two Show calls in a row still leave a single spinner, and its canvas is bound to the
		// main camera.
		NetLoading.Show();
		NetLoading.Show();
		Run("wait 0.5");
		GameObject[] spinners = EngineHost.Roots.Where(r => r.name == "NetLoading(Clone)").ToArray();
		Assert.Single(spinners);
		Assert.Same(Camera.main, spinners[0].GetComponent<Canvas>().worldCamera);
		// Remove(1f) delays the removal by one second: the spinner is still there at 0.9 s and
		// gone by 1.1 s.
		NetLoading.Remove(1f);
		Run("wait 0.9");
		Assert.NotNull(Find("NetLoading(Clone)"));
		Run("wait 0.2");
		Assert.Null(Find("NetLoading(Clone)"));
		// Once removed, the next Show makes a new spinner.
		NetLoading.Show();
		Run("wait 0.1");
		Assert.NotNull(Find("NetLoading(Clone)"));
		Assert.Equal(0, EngineHost.ErrorCount);
	}

	/// <summary> Tap selects, the scale button sizes (held in 0.5..2), the rotate button turns, close destroys. </summary>
	[Fact]
	public void StickerIsSelectedScaledRotatedAndClosedWithItsButtons()
	{
		Run("wait 4");
		SingletonKit<MapData>.Instance.PassedLevelIndex = 6;
		// The tap at 460.8 112 is TapTool(2, 4) in the stage tests, the third of four bench tools,
		// which opens the sticker list. Sticker 2 is then picked from it.
		Run("scene ScenePhotographic", "wait 6", "click Canvas/BtnCapture", "wait 1", "tap 384 612", "wait 2",
			"tap 460.8 112", "wait 1.5", "click Canvas/Sidebar/ScrollView/Content/Sticker/2", "wait 0.5");
		// The sticker is at the world origin (screen 384 512), its buttons at its corners one unit out.
		Transform sticker = Find(Sticker).transform;
		// A tap far from the sticker leaves it unselected, so its buttons stay hidden and no
		// select sound plays.
		Run("tap 100 800");
		Assert.False(Find(Sticker + "/Close").activeSelf);
		Assert.False(Printed("[sound] CommonAudio/item_select"));
		Run("tap 384 512");
		foreach (string button in new[] { "Close", "Scale", "Rotate" }) Assert.True(Find(Sticker + "/" + button).activeSelf);
		Assert.True(Printed("[sound] CommonAudio/item_select"));

		// At 100 px per unit the Scale button starts at (+100,+100) from the centre, about 141 px
		// out. Dragging it to (+20,+20), about 28 px out, asks for about 0.2, which is clamped to
		// 0.5.
		Run("drag " + Sticker + "/Scale 484 612 404 532");
		Assert.Equal(new Vector3(0.5f, 0.5f, 1f), sticker.localScale);
		// At scale 0.5 the button sits 50 px out, at 434 562. Dragging it to 300 px out asks for 6
		// times, about 3, which is clamped to 2.
		Run("drag " + Sticker + "/Scale 434 562 684 812");
		Assert.Equal(new Vector3(2f, 2f, 1f), sticker.localScale);
		// At sticker scale 2 the button is set to 0.5, so its world size stays 1 × the original.
		Assert.Equal(0.5f, Find(Sticker + "/Scale").transform.localScale.x);
		Assert.Equal(Vector3.zero, sticker.position);
		// At scale 2 the button is 200 px out. Moving it from (+200,-200) to (+200,+200) sweeps
		// -45° to +45°, a 90° turn.
		Run("drag " + Sticker + "/Rotate 584 312 584 712");
		Assert.Equal(90f, sticker.localEulerAngles.z, 3);

		// The point (-200,-200) from the centre is a corner at scale 2, where Close lies after the
		// turn. Closing spawns an unlock particle and sound, and by 1.5 s later the layer has no
		// children left.
		Run("tap 184 312", "wait 0.3");
		Assert.NotNull(Find("EditView/Sticker/Stickers/UnlockParticle(Clone)"));
		Assert.True(Printed("[sound] UnlockSoundEffect"));
		Run("wait 1.5");
		Assert.Equal(0, Find("EditView/Sticker/Stickers").transform.childCount);
		Assert.Equal(0, EngineHost.ErrorCount);
	}
}

/// <summary> The shared pieces no scene names, each run through its own code on the few objects it needs. </summary>
public class SharedPiecesRuleTests : RuleTest
{
	/// <summary>
	/// Presses on the target, moves in three equal steps to the end point, releases, then runs six
	/// frames so the drag and release handlers finish.
	/// </summary>
	static void Drag(GameObject target, float x1, float y1, float x2, float y2)
	{
		Input.PointerDown(new Vector2(x1, y1), target);
		for (int i = 1; i <= 3; i++) Input.PointerMove(Vector2.Lerp(new Vector2(x1, y1), new Vector2(x2, y2), i / 3f));
		Input.PointerUp();
		EngineHost.Step(6);
	}

	[Fact]
	public void DragSpriteMovesWithinItsLimitAndReportsWhetherItMovedPastTheDistance()
	{
		DragSprite badge = null;
		EngineHost.Load(() => {
			Build.MainCamera();
			badge = Build.Sprite("Badge", null).gameObject.AddComponent<DragSprite>();
		});
		// The limit rect spans -1 to 1 on both axes. _detectMoveDistance is the world distance
		// that decides whether a drag counts as a move.
		badge._rectLimit = new Rect(-1f, -1f, 2f, 2f);
		badge._detectMoveDistance = 0.5f;
		List<bool> ends = new List<bool>(), ups = new List<bool>();
		badge.OnEndDragHandler.AddListener(ends.Add);
		badge.OnPointerUpHandler.AddListener(ups.Add);

		// The drag begins a third of the way (past the event system's threshold): the sprite then moves
		// 2 across, clamped to 1, and 1/3 down.
		Drag(badge.gameObject, 384f, 512f, 684f, 462f);
		Assert.Equal(1f, badge.transform.position.x);
		Assert.Equal(-1f / 3f, badge.transform.position.y, 3);
		// Moved 0.2 across: not past the distance.
		Drag(badge.gameObject, 484f, 479f, 454f, 489f);
		Assert.Equal(0.8f, badge.transform.position.x, 3);
		// The first drag moved well past 0.5 and the second moved only 0.2. OnEndDrag and
		// OnPointerUp report the same flag for each drag.
		Assert.Equal(new[] { true, false }, ends);
		Assert.Equal(new[] { true, false }, ups);
	}

	[Fact]
	public void SpineTalkEventPlaysItsLineAndAfterTheClipEndsTheTalkPausingOnlyWhenAsked()
	{
		SkeletonAnimation mia = null;
		SkeletonGraphic jessica = null;
		BaseSpineEventHandler[] talks = null;
		EngineHost.Load(() => {
			mia = Build.Empty("Mia", null).AddComponent<SkeletonAnimation>();
			// A 3 s clip with a "wave" event at 0.2 s and a "hello" event at 0.5 s. Jessica shares
			// this data, so both skeletons raise the same events.
			mia.skeletonData.AddAnimation("talk", 3f).AddEvent(0.2f, "wave").AddEvent(0.5f, "hello");
			jessica = Build.UI("Jessica", Build.Canvas("Canvas")).gameObject.AddComponent<SkeletonGraphic>();
			jessica.skeletonData = mia.skeletonData;
			talks = new BaseSpineEventHandler[] { mia.gameObject.AddComponent<SkeletonAnimationEventHandler>(), jessica.gameObject.AddComponent<SkeletonGraphicEventHandler>() };
		});
		// Only Jessica's handler turns auto pause off, so Mia's handler keeps it and pauses below.
		talks[1]._isAutoPauseInTalk = false;
		List<string> shown = new List<string>(), hidden = new List<string>();
		foreach (BaseSpineEventHandler talk in talks)
		{
			// "wave" has no voice line, so it raises nothing.
			talk._arrayShowTalkEventName = new[] { "wave", "hello" };
			// The event names and voice clips are matched by index: "hello" at 1 plays VO/hello.
			talk._arrayVO = new[] { null, Resources.Load<AudioClip>("VO/hello") };
			talk.OnShowTalkCallback.AddListener(shown.Add);
			talk.OnHideTalkCallback.AddListener(hidden.Add);
		}
		EngineHost.Step();
		mia.AnimationState.SetAnimation(0, "talk", false);
		jessica.AnimationState.SetAnimation(0, "talk", false);

		// By 1 s both skeletons have passed "hello". Each shows once and plays its voice, and
		// neither has hidden yet.
		EngineHost.Run(1f);
		Assert.Equal(new[] { "hello", "hello" }, shown);
		Assert.Equal(2, Lines.Count(l => l == "[sound] VO/hello"));
		Assert.Empty(hidden);
		EngineHost.Run(1f);
		// Without auto pause the talk ends with the clip; with it the skeleton stops and the end waits for resume.
		Assert.Equal(new[] { "hello" }, hidden);
		Assert.Equal(1f, jessica.timeScale);
		Assert.Equal(0f, mia.timeScale);
		Assert.True(talks[0].IsAnimPaused);
		// ResumeAnim sets Mia's time scale back to 1. One frame later the held hide is raised.
		talks[0].ResumeAnim();
		EngineHost.Step();
		Assert.Equal(new[] { "hello", "hello" }, hidden);
		Assert.Equal(1f, mia.timeScale);

		SpineAudioHandler voice = mia.gameObject.AddComponent<SpineAudioHandler>();
		voice._arrayVO = new[] { Resources.Load<AudioClip>("VO/a"), Resources.Load<AudioClip>("VO/b") };
		// PlayVO takes a zero-based index, so 1 plays VO/b and 2, past the end, plays nothing.
		voice.PlayVO(1);
		voice.PlayVO(2);
		Assert.Equal(new[] { "[sound] VO/b" }, Lines.Where(l => l.StartsWith("[sound] VO/") && l != "[sound] VO/hello"));
	}

	[Fact]
	public void SaveTargetBlendsItsShownLayersIntoOnePngAndCaptureSavesTheScaledRect()
	{
		SpriteRenderer photo = null;
		Camera camera = null;
		EngineHost.Load(() => {
			camera = Build.MainCamera();
			photo = Build.Sprite("Photo", null);
			RenderTexturePainter paint = Build.Empty("Paint", photo.transform).AddComponent<RenderTexturePainter>();
			// A 10 by 10 paint layer with a half-transparent blue pen, painted at the origin
			// below.
			paint.canvasWidth = paint.canvasHeight = 10;
			paint.penColor = new Color(0f, 0f, 1f, 0.5f);
			Build.Sprite("Hidden", photo.transform).enabled = false;
		});
		EngineHost.Step();
		photo.transform.GetChild(0).GetComponent<RenderTexturePainter>().PaintLine(Vector3.zero, Vector3.zero);

		// The output size is taken from the Vector2, 40 by 20, not from the sprite.
		CommonUtility.SaveTarget(photo.transform, "photo.png", new Vector2(40f, 20f));
		Texture2D saved = Load("photo.png");
		Assert.Equal(40, saved.width);
		Assert.Equal(20, saved.height);
		// White, then half-transparent blue over it; the hidden layer is left out.
		Color32 c = saved.GetPixels()[0];
		// Blending blue (0,0,255, alpha 0.5) over opaque white gives r and g of 255×0.5 ≈ 128 and
		// b of 255. Alpha is blended the same way: 0.5×0.5 + 1×0.5 = 0.75, about 191.
		Assert.True(System.Math.Abs(c.r - 128) <= 1 && System.Math.Abs(c.g - 128) <= 1 && c.b == 255 && System.Math.Abs(c.a - 191) <= 1);

		// Captures the 200 by 100 rect at (10,20) of a 768 by 1024 screen, scaled by 0.5, which
		// gives 100 by 50.
		CommonUtility.SaveCameraCapture(camera, "capture.png", new Vector2(768f, 1024f), new Vector2(10f, 20f), new Vector2(200f, 100f), 0.5f);
		Texture2D capture = Load("capture.png");
		Assert.Equal(100, capture.width);
		Assert.Equal(50, capture.height);
	}

	static Texture2D Load(string file)
	{
		Texture2D texture = new Texture2D(2, 2);
		// The saved files are read from Application.persistentDataPath, so SaveTarget and
		// SaveCameraCapture write there.
		Assert.True(texture.LoadImage(File.ReadAllBytes(Path.Combine(Application.persistentDataPath, file))));
		return texture;
	}

	[Fact]
	public void LoadSpriteFromPrefabGivesThePrefabSpriteToAnImageOrRendererAndReportsAMissingPrefab()
	{
		EngineHost.RegisterPrefab("Shared/Badge", () => Build.Sprite("Badge", null, 0f, 0f, "Shared/BadgeArt").gameObject);
		Sprite art = Resources.Load<GameObject>("Shared/Badge").GetComponent<SpriteRenderer>().sprite;
		Image image = Build.Image("Image", Build.Canvas("Canvas"), 0f, 0f, 30f, 30f);
		SpriteRenderer sr = Build.Sprite("Renderer", null);
		List<bool> results = new List<bool>();
		// The same prefab sprite goes to an Image, to a SpriteRenderer, and to a Transform whose
		// object holds a SpriteRenderer.
		ResManager.Instance.LoadSpriteFromPrefab("Shared/Badge", image, results.Add);
		ResManager.Instance.LoadSpriteFromPrefab("Shared/Badge", sr, results.Add);
		ResManager.Instance.LoadSpriteFromPrefab("Shared/Badge", sr.transform, results.Add);
		// A missing prefab path reports false through the callback instead of assigning anything.
		ResManager.Instance.LoadSpriteFromPrefab("Shared/Missing", image, results.Add);
		EngineHost.Step();
		Assert.Equal(new[] { true, true, true, false }, results);
		Assert.Same(art, image.sprite);
		Assert.Same(art, sr.sprite);
		// The Image also ends up 100 by 100, not its built 30 by 30.
		Assert.Equal(new Vector2(100f, 100f), image.rectTransform.sizeDelta);
		// No instance of the prefab is left among the scene roots.
		Assert.DoesNotContain(EngineHost.Roots, r => r.name == "Badge(Clone)");
	}

	[Fact]
	public void TanToolSqueezesTheBottleShowsTheFingerAndPlaysTheDoneVoiceOnce()
	{
		TanTool tan = null;
		RenderTexturePainter skin = null;
		EngineHost.Load(() => {
			Build.MainCamera();
			RectTransform canvas = Build.Canvas("Canvas");
			skin = Build.Empty("Skin", null).AddComponent<RenderTexturePainter>();
			skin.canvasWidth = skin.canvasHeight = 100;
			tan = Build.Image("Tan", canvas, 250f, -400f).gameObject.AddComponent<TanTool>();
			tan._arrayPainter = new[] { skin };
			tan._voDone = Resources.Load<AudioClip>("Tan/done");
			tan._bottle = Build.Image("Bottle", tan.transform, 0f, 50f);
			tan._bottleSqueeze = Build.Image("Squeeze", tan.transform).gameObject;
			tan._liquid = Build.Image("Liquid", canvas).gameObject;
			tan._blockLayer = Build.Image("Block", canvas).gameObject;
			// The finger starts at y 200 and, with the bottle and liquid images, starts hidden.
			tan._finger = Build.Image("Finger", canvas, 0f, 200f).gameObject;
			foreach (GameObject hidden in new[] { tan._bottleSqueeze, tan._liquid, tan._blockLayer, tan._finger }) hidden.SetActive(false);
		});
		EngineHost.Step();
		// The finger moves down by 1136 less the screen height.
		Assert.Equal(88f, tan._finger.transform.localPosition.y);

		// The tool runs twice to show that the done voice plays only once.
		for (int round = 0; round < 2; round++)
		{
			Input.Click(tan.gameObject);
			// At 1.2 s into a squeeze the block layer and squeeze image are on, and the bottle
			// image is off.
			EngineHost.Run(1.2f);
			Assert.True(tan._blockLayer.activeSelf && tan._bottleSqueeze.activeSelf && !tan._bottle.enabled);
			// By 3.3 s the squeeze is over. The liquid and finger show, the bottle is back at its
			// start (0,50), and input is unblocked.
			EngineHost.Run(2.1f);
			Assert.True(tan._liquid.activeSelf && tan._finger.activeSelf && tan._bottle.enabled);
			Assert.False(tan._blockLayer.activeSelf || tan._bottleSqueeze.activeSelf);
			Assert.True(Vector3.Distance(new Vector3(0f, 50f, 0f), tan._bottle.transform.localPosition) < 0.01f);

			// A 40 px drag across the skin at the screen centre paints it and hides the liquid and
			// finger again.
			Drag(skin.gameObject, 364f, 512f, 404f, 512f);
			EngineHost.Run(0.5f);
			Assert.False(tan._liquid.activeSelf || tan._finger.activeSelf);
		}
		int painted, total;
		skin.GetPaintedPixels(out painted, out total);
		Assert.True(painted > 0);
		Assert.Equal(1, Lines.Count(l => l == "[sound] Tan/done"));
	}
}
