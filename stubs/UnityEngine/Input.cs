// Stand-in for the Unity engine (UnityEngine): Input (keys, mouse, touch count) fed by the host, and KeyCode.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>The keys the host can press (values as in the engine).</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	/// <summary>
	/// One pointer (mouse button 0 / one finger) and key taps. The host queues input; from the next frame on,
	/// each frame takes one queued pointer action (so a press and its release fall in different frames) and all
	/// queued keys, then the event system sends the pointer handlers. Down/up flags last one frame.
	/// </summary>
	public static class Input
	{
		enum Kind { Move, Down, Up }

		/// <summary>A queued pointer action; no screen point means the target's screen point (or, without one, where the pointer is).</summary>
		struct PointerAction
		{
			public Kind kind;
			public Vector2? screen;
			public GameObject target;
		}

		static readonly Queue<PointerAction> _actions = new Queue<PointerAction>();
		static readonly List<KeyCode> _queuedKeys = new List<KeyCode>();
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		static Vector3 _mousePosition;
		static bool _pressed;
		static bool _pressedThisFrame;
		static bool _releasedThisFrame;

		static Input()
		{
			EngineHost.BeforeUpdate += ApplyQueued;
			EngineHost.EndOfFrame += ClearFrameFlags;
			EngineHost.OnReset += Clear;
		}

		#region Game API
		public static Vector3 mousePosition { get { return _mousePosition; } }

		/// <summary>1 while the pointer is pressed, else 0.</summary>
		public static int touchCount { get { return _pressed ? 1 : 0; } }

		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		public static bool GetMouseButtonDown(int button) { return button == 0 && _pressedThisFrame; }

		public static bool GetMouseButton(int button) { return button == 0 && _pressed; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && _releasedThisFrame; }
		#endregion

		#region Host API
		/// <summary>Presses at a screen point; with a target, the events go where a press at the target's own point would send them.</summary>
		public static void PointerDown(Vector2 screen, GameObject target = null) { Enqueue(Kind.Down, screen, target); }

		public static void PointerMove(Vector2 screen) { Enqueue(Kind.Move, screen, null); }

		/// <summary>Releases where the pointer is.</summary>
		public static void PointerUp() { Enqueue(Kind.Up, null, null); }

		public static void KeyDown(KeyCode key) { _queuedKeys.Add(key); }

		/// <summary>A press and a release on the object at its screen point (the centre of a UI rect), without a drag.</summary>
		public static void Click(GameObject target)
		{
			Enqueue(Kind.Down, null, target);
			Enqueue(Kind.Up, null, null);
		}
		#endregion

		#region Frame
		static void Enqueue(Kind kind, Vector2? screen, GameObject target)
		{
			PointerAction action = new PointerAction();
			action.kind = kind;
			action.screen = screen;
			action.target = target;
			_actions.Enqueue(action);
		}

		static void ApplyQueued()
		{
			foreach (KeyCode key in _queuedKeys) _keysDown.Add(key);
			_queuedKeys.Clear();
			if (_actions.Count == 0) return;

			PointerAction action = _actions.Dequeue();
			Vector2 screen = action.screen.HasValue ? action.screen.Value : ScreenPointOf(action.target);
			_mousePosition = new Vector3(screen.x, screen.y, 0f);
			switch (action.kind)
			{
				case Kind.Move:
					InputModule.Move(screen);
					break;
				case Kind.Down:
					if (_pressed) break;
					_pressed = true;
					_pressedThisFrame = true;
					InputModule.Press(screen, action.target, action.target != null ? ScreenPointOf(action.target) : screen);
					break;
				case Kind.Up:
					if (!_pressed) break;
					_pressed = false;
					_releasedThisFrame = true;
					InputModule.Release(screen);
					break;
			}
		}

		/// <summary>The screen point of an object (the centre of its rect for UI), or the pointer's if there is none.</summary>
		static Vector2 ScreenPointOf(GameObject target)
		{
			Camera camera = Camera.main;
			if (target == null || camera == null) return _mousePosition;
			Vector3 world = target.transform.position;
			RectTransform rectTransform = target.transform as RectTransform;
			if (rectTransform != null)
			{
				Vector2 size = rectTransform.sizeDelta;
				Vector2 pivot = rectTransform.pivot;
				world = rectTransform.TransformPoint(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f));
			}
			return camera.WorldToScreenPoint(world);
		}

		static void ClearFrameFlags()
		{
			_pressedThisFrame = false;
			_releasedThisFrame = false;
			_keysDown.Clear();
		}

		static void Clear()
		{
			_actions.Clear();
			_queuedKeys.Clear();
			_mousePosition = Vector3.zero;
			_pressed = false;
			ClearFrameFlags();
			InputModule.Reset();
		}
		#endregion
	}
}
