/*
 * Checks the paint, collision trigger and drag tools on small scenes built in EngineHost.Load.
 * Each helper turns pointer calls into strokes, clicks or drags and then runs enough frames for
 * the handlers. Each test reads the events the tool raises and its own state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary> The rules of the paint, collision trigger and drag tools the levels are built from. </summary>
public class ToolRuleTests : RuleTest
{
	// A stroke through canvas pixels of a 100x100 painter at the world origin (screen centre 384,512).
	static void Stroke(params float[] xy)
	{
		// Canvas pixel (x, y) is at screen (334+x, 462+y): the 100 px canvas is centred on 384
		// 512, offset by 50.
		Input.PointerDown(new Vector2(334f + xy[0], 462f + xy[1]));
		for (int i = 2; i < xy.Length; i += 2) Input.PointerMove(new Vector2(334f + xy[i], 462f + xy[i + 1]));
		Input.PointerUp();
		// One frame for each point, plus two so the release is handled.
		EngineHost.Step(xy.Length / 2 + 2);
	}

	static void Click(Component tool)
	{
		Input.Click(tool.gameObject);
		EngineHost.Step(3);
	}

	[Fact]
	public void ScribblePaintsOnlyWhileSelectedAndFinishesOnTheShareInsideTheMask()
	{
		ScribbleTool pen = null;
		EngineHost.Load(() => {
			Build.MainCamera();
			RenderTexturePainter painter = Build.Empty("Nails", null).AddComponent<RenderTexturePainter>();
			painter.canvasWidth = painter.canvasHeight = 100;
			Texture2D mask = new Texture2D(100, 100);
			// SetPixels fills rows from x = 0, so pixels with x < 50, the left half, are inside
			// the mask.
			mask.SetPixels(Enumerable.Range(0, 10000).Select(i => i % 100 < 50 ? Color.white : Color.clear).ToArray());
			painter.maskTexture = mask;
			pen = Build.Empty("Pen", null).AddComponent<ScribbleTool>();
			pen.gameObject.AddComponent<BoxCollider2D>();
			pen.transform.position = new Vector3(3f, 3f, 0f);
			pen._arrayPainter = new[] { painter };
		});
		int finished = 0;
		pen.OnPaintFinish.AddListener(() => finished++);
		float[] leftHalf = { 15, 0, 15, 100, 35, 100, 35, 0 };

		Stroke(25, 50);
		Assert.Equal(0f, pen.PaintPercentage);
		// The first click selects the pen. A stroke at x 75 lies outside the mask and paints
		// nothing.
		Click(pen);
		Stroke(75, 10, 75, 90);
		Assert.Equal(0f, pen.PaintPercentage);
		Stroke(25, 50);
		float dot = pen.PaintPercentage;
		Assert.InRange(dot, 0.2f, 0.3f);

		// A second click deselects, so the full left-half stroke adds nothing.
		Click(pen);
		Stroke(leftHalf);
		Assert.Equal(dot, pen.PaintPercentage);

		// The whole masked half is half the canvas, yet passes the 0.6 threshold: once.
		Click(pen);
		Stroke(leftHalf);
		Assert.True(pen.PaintPercentage > 0.95f);
		// OnPaintFinish fires a single time, even though the share goes past the threshold.
		Assert.Equal(1, finished);
	}

	[Fact]
	public void CollisionTriggerRaisesTriggerEachFrameOverATargetAndOutsideOnceOnLeaving()
	{
		CollisionTriggerTool dryer = null;
		BoxCollider2D strand = null;
		EngineHost.Load(() => {
			Build.MainCamera();
			GameObject hair = Build.Empty("Hair", null);
			strand = Build.Empty("Strand", hair.transform).AddComponent<BoxCollider2D>();
			strand.size = Vector2.one;
			GameObject other = Build.Empty("Other", null);
			other.transform.position = new Vector3(3f, 0f, 0f);
			other.AddComponent<BoxCollider2D>().size = Vector2.one;
			dryer = Build.Empty("Dryer", null).AddComponent<CollisionTriggerTool>();
			dryer.gameObject.AddComponent<BoxCollider2D>();
			dryer.transform.position = new Vector3(-3f, 0f, 0f);
			dryer._arrayTargetRoot = new[] { hair.transform };
		});
		int triggers = 0, outside = 0;
		Collider2D over = null;
		dryer.OnAreaTrigger.AddListener(t => { triggers++; over = t.CurrentCollider; });
		dryer.OnAreaOutside.AddListener(() => outside++);

		// Screen x 84 is 300 px, or 3 units, left of the centre, on the dryer. Before it reaches a
		// target no event fires.
		Input.PointerDown(new Vector2(84f, 512f), dryer.gameObject);
		EngineHost.Step(3);
		// Over the strand, each of the three frames raises one trigger.
		dryer.transform.position = new Vector3(0.2f, 0.2f, 0f);
		EngineHost.Step(3);
		Assert.Equal(3, triggers);
		Assert.Equal(0, outside);
		Assert.Same(strand, over);

		// Over a collider that is not a target counts as outside.
		dryer.transform.position = new Vector3(3f, 0f, 0f);
		EngineHost.Step(3);
		Assert.Equal(3, triggers);
		Assert.Equal(1, outside);
		Assert.Null(dryer.CurrentCollider);

		// Back over the hair, then released: no outside event, no more triggers.
		dryer.transform.position = Vector3.zero;
		// One frame back over the hair adds the fourth trigger. After the release, leaving raises
		// no outside event.
		EngineHost.Step();
		Input.PointerUp();
		EngineHost.Step();
		dryer.transform.position = new Vector3(-3f, 0f, 0f);
		EngineHost.Step(2);
		Assert.Equal(4, triggers);
		Assert.Equal(1, outside);
	}

	[Fact]
	public void UGUIDragBackPositionReturnsTheToolToWhereItsLastDragBegan()
	{
		UGUIDrag comb = null;
		EngineHost.Load(() => {
			Build.MainCamera();
			comb = Build.Image("Comb", Build.Canvas("Canvas"), 100f, 0f).gameObject.AddComponent<UGUIDrag>();
		});
		bool back = false;
		int released = 0;
		comb.OnRelease.AddListener(d => { released++; if (back) d.BackPosition(); });
		RectTransform rt = (RectTransform)comb.transform;

		// On the canvas 1 px is 1 unit, so a drag of +100,+50 moves the comb from 100,0 to 200,50.
		Drag(comb, 484f, 512f, 584f, 562f);
		Assert.True(Vector2.Distance(new Vector2(200f, 50f), rt.anchoredPosition) < 0.01f);
		back = true;
		// BackPosition on release returns the comb to 200,50, where this second drag began, not to
		// 100,0.
		Drag(comb, 584f, 562f, 384f, 312f);
		Assert.True(Vector2.Distance(new Vector2(200f, 50f), rt.anchoredPosition) < 0.01f);
		Assert.Equal(2, released);
	}

	/// <summary>
	/// Presses, moves to the midpoint and the end, releases, then runs five frames.
	/// </summary>
	static void Drag(UGUIDrag tool, float x1, float y1, float x2, float y2)
	{
		Input.PointerDown(new Vector2(x1, y1), tool.gameObject);
		Input.PointerMove(new Vector2((x1 + x2) / 2f, (y1 + y2) / 2f));
		Input.PointerMove(new Vector2(x2, y2));
		Input.PointerUp();
		EngineHost.Step(5);
	}
}
