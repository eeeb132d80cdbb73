/*
 * Runs the game from text commands. Start sends every printed line to Lines (and to the console
 * when echo is on), resets EngineHost with the data folder, registers all scenes, loads
 * SceneLaunch and steps one frame. Execute splits a line into tokens, skips blank and # lines,
 * prints the line back with "> " and passes it to Command. Input commands send pointer or key
 * events through Input, then step frames so their effects land before the next command. A
 * CommandException from a bad argument is printed with "[player]" and the run goes on. Finished
 * turns true on "quit" or when EngineHost asks to quit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One run of the game: the host's setup of every scene and prefab, the frame loop, and the commands
/// wait, click, drag, tap, key, scene, show, tree, prefs and quit.
/// </summary>
public class PlayerSession
{
	/// <summary>
	/// Every line printed through EngineHost.Output after Start, in order: command echoes,
	/// "[player]" errors and the output of show, tree and prefs.
	/// </summary>
	public readonly List<string> Lines = new List<string>();
	readonly string _dataPath;
	readonly bool _echo;
	/// <summary>
	/// Set only by the "quit" command; Finished also turns true when EngineHost.QuitRequested is
	/// set.
	/// </summary>
	bool _quit;

	public PlayerSession(string dataPath, bool echo)
	{
		_dataPath = dataPath;
		_echo = echo;
	}

	public bool Finished { get { return _quit || EngineHost.QuitRequested; } }

	/// <summary> Builds SceneLaunch (its LaunchManager and loading prefab) and steps its first frame. </summary>
	public void Start()
	{
		// The sink is installed before the reset and the first Step, so output from those steps is
		// collected too.
		EngineHost.Output = line =>
		{
			Lines.Add(line);
			if (_echo) Console.WriteLine(line);
		};
		EngineHost.Reset(_dataPath);
		Scenes.RegisterAll();
		EngineHost.LoadScene("SceneLaunch");
		EngineHost.Step();
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands) Execute(command);
	}

	public void Execute(string line)
	{
		// Splits on runs of spaces and tabs, so "click  Canvas/Btn" gives two tokens. An object
		// path with a space in it cannot be passed.
		string[] a = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Only the first token is checked, so "#note" and "# note" are both skipped without being
		// echoed.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		EngineHost.Print("> " + line.Trim());
		// Only CommandException is caught here; any other exception goes up to the caller.
		try { Command(a); }
		catch (CommandException e) { EngineHost.Print("[player] " + e.Message); }
	}

	/// <summary> A command the player cannot carry out: a missing argument, an object not found, a number or key that does not parse. </summary>
	class CommandException : Exception
	{
		public CommandException(string message) : base(message) { }
	}

	void Command(string[] a)
	{
		switch (a[0])
		{
			case "wait": EngineHost.Run(F(Arg(a, 1))); break;
			// Two frames are stepped after the click so that handlers that act a frame later have
			// run.
			case "click": Input.Click(Need(Arg(a, 1))); EngineHost.Step(2); break;
			// A tap presses at the given point, holds for one frame, releases, then steps two more
			// frames.
			case "tap":
				Input.PointerDown(new Vector2(F(Arg(a, 1)), F(Arg(a, 2))));
				EngineHost.Step();
				Input.PointerUp();
				EngineHost.Step(2);
				break;
			// The sixth token is optional and gives the drag time in seconds; the default is 0.5.
			case "drag": Drag(Need(Arg(a, 1)), new Vector2(F(Arg(a, 2)), F(Arg(a, 3))), new Vector2(F(Arg(a, 4)), F(Arg(a, 5))), a.Length > 6 ? F(a[6]) : 0.5f); break;
			case "key": Input.KeyDown(Key(Arg(a, 1))); EngineHost.Step(); break;
			case "scene": EngineHost.LoadScene(Arg(a, 1)); EngineHost.Step(); break;
			case "show": Show(Arg(a, 1)); break;
			case "tree": foreach (GameObject root in EngineHost.Roots) Tree(root.transform, ""); break;
			case "prefs": foreach (string pref in PlayerPrefs.Dump()) EngineHost.Print("[pref] " + pref); break;
			case "quit": _quit = true; break;
			// An unknown command only prints a message, so a script goes on past it.
			default: EngineHost.Print("[player] unknown command: " + a[0]); break;
		}
	}

	static string Arg(string[] a, int i)
	{
		// The number in the message is the token's index: "drag Obj 1 2" gives "drag: missing
		// argument 4".
		if (i >= a.Length) throw new CommandException(a[0] + ": missing argument " + i);
		return a[i];
	}

	static float F(string s)
	{
		float value;
		// Parsed with the invariant culture, so "0.5" works on every machine locale and "0,5" is
		// rejected.
		if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw new CommandException("not a number: " + s);
		return value;
	}

	static KeyCode Key(string name)
	{
		KeyCode key;
		// This Enum.TryParse overload is case-sensitive and also accepts numeric strings such as
		// "13".
		if (!Enum.TryParse(name, out key)) throw new CommandException("unknown key: " + name);
		return key;
	}

	static GameObject Need(string path)
	{
		GameObject go = EngineHost.Find(path);
		if (go == null) throw new CommandException("no object at " + path);
		return go;
	}

	/// <summary> Holds the button down on the object and moves the pointer over the given seconds, a step a frame. </summary>
	static void Drag(GameObject target, Vector2 from, Vector2 to, float seconds)
	{
		Input.PointerDown(from, target);
		EngineHost.Step();
		// Example: 0.5 s at a FrameTime of 1/60 gives 30 moves. Short drags still get at least 2
		// moves.
		int frames = Math.Max(2, (int)Math.Round(seconds / EngineHost.FrameTime));
		for (int i = 1; i <= frames; i++)
		{
			// The fraction runs from 1/frames up to 1, so the first move is already past "from"
			// and the last one lands exactly on "to".
			Input.PointerMove(Vector2.Lerp(from, to, i / (float)frames));
			EngineHost.Step();
		}
		Input.PointerUp();
		EngineHost.Step(2);
	}

	static void Tree(Transform t, string indent)
	{
		// Marks an object inactive by its own activeSelf flag, not by whether a parent is
		// inactive.
		EngineHost.Print("[tree] " + indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
		foreach (Transform child in t) Tree(child, indent + "  ");
	}

	static void Show(string path)
	{
		// A missing object prints "none" and throws nothing, unlike click and drag.
		GameObject go = EngineHost.Find(path);
		if (go == null)
		{
			EngineHost.Print("[show] " + path + ": none");
			return;
		}
		Transform t = go.transform;
		RectTransform rt = t as RectTransform;
		EngineHost.Print("[show] " + path + ": active=" + go.activeInHierarchy
			+ (rt != null ? " anchoredPosition=" + rt.anchoredPosition : " position=" + t.position)
			+ " scale=" + t.localScale);
		// State returns null for the Transform, which is skipped because its position and scale
		// were already printed.
		foreach (Component c in go.GetComponents<Component>())
		{
			string state = State(c);
			if (state != null) EngineHost.Print("[show]   " + c.GetType().Name + state);
		}
	}

	static string State(Component c)
	{
		if (c is Text) return " text=\"" + ((Text)c).text + "\"";
		if (c is Image)
		{
			Image i = (Image)c;
			return " enabled=" + i.enabled + " sprite=" + (i.sprite != null ? i.sprite.name : "none") + " color=" + i.color + " fill=" + i.fillAmount;
		}
		if (c is SpriteRenderer)
		{
			SpriteRenderer s = (SpriteRenderer)c;
			return " enabled=" + s.enabled + " sprite=" + (s.sprite != null ? s.sprite.name : "none") + " color=" + s.color;
		}
		if (c is Spine.Unity.SkeletonAnimation)
		{
			Spine.Unity.SkeletonAnimation s = (Spine.Unity.SkeletonAnimation)c;
			return " enabled=" + s.enabled + " animation=" + s.AnimationState.GetCurrent(0) + Slots(s.Skeleton);
		}
		if (c is Spine.Unity.SkeletonGraphic)
		{
			Spine.Unity.SkeletonGraphic g = (Spine.Unity.SkeletonGraphic)c;
			return " enabled=" + g.enabled + " animation=" + g.AnimationState.GetCurrent(0) + " color=" + g.color;
		}
		if (c is Transform) return null;
		Behaviour b = c as Behaviour;
		// Any other Behaviour prints only enabled. A component that is not a Behaviour prints just
		// its type name.
		return b != null ? " enabled=" + b.enabled : "";
	}

	/// <summary> Each shown slot's attachment, or the texture swapped in (with a tint shader's hue). </summary>
	static string Slots(Spine.Skeleton skeleton)
	{
		string text = "";
		foreach (Spine.Slot slot in skeleton.Slots)
		{
			// Slots with no attachment are left out of the line.
			if (slot.Attachment == null) continue;
			Spine.RegionAttachment region = slot.Attachment as Spine.RegionAttachment;
			Spine.AtlasRegion atlas = region != null ? region.RendererObject as Spine.AtlasRegion : null;
			Material m = atlas != null ? atlas.page.rendererObject as Material : null;
			// If the attachment's atlas page has a material, its texture name is printed instead
			// of the attachment name. The shader name and "_Hue" are added only when the shader
			// name does not end in "/Default".
			text += " " + slot + "=" + (m == null ? slot.Attachment.Name : m.mainTexture.name
				+ (m.shader.name.EndsWith("/Default") ? "" : "(" + m.shader.name + " hue=" + m.GetFloat("_Hue") + ")"));
		}
		return text;
	}
}
