// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system with its standalone input module and raycasters.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Turns the one pointer's press, moves and release (applied by Input in BeforeUpdate) into handler calls,
	/// as the engine's standalone input module does. The object under the pointer is the topmost UI Graphic,
	/// else the last 2D collider at that point.
	/// </summary>
	internal static class InputModule
	{
		/// <summary>Movement in screen pixels from the press before a drag begins.</summary>
		const float DragThreshold = 10f;

		// The press under way, or null while the pointer is up.
		static PointerEventData _data;
		// The object the host aimed the press at; the release is seen as it would be for that object.
		static GameObject _target;

		internal static void Reset()
		{
			_data = null;
			_target = null;
		}

		#region Pointer
		/// <summary>
		/// Presses at a screen point. A target the host names stands for a press at its own point: the
		/// topmost object there gets it, and nothing does when neither the target nor its children take raycasts there.
		/// </summary>
		internal static void Press(Vector2 screen, GameObject target, Vector2 targetScreen)
		{
			_target = target;
			GameObject over = target != null ? RaycastFor(target, targetScreen) : Raycast(screen);
			PointerEventData data = new PointerEventData();
			data.position = screen;
			data.pressPosition = screen;
			data.delta = Vector2.zero;
			data.eligibleForClick = true;
			_data = data;

			GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(over, h => h.OnPointerDown(data));
			if (pressed == null) pressed = GetEventHandler<IPointerClickHandler>(over);
			data.pointerPress = pressed;
			data.rawPointerPress = over;
			data.pointerDrag = GetEventHandler<IDragHandler>(over);
		}

		internal static void Move(Vector2 screen)
		{
			PointerEventData data = _data;
			if (data == null) return;
			data.delta = screen - data.position;
			data.position = screen;
			if (data.delta.sqrMagnitude == 0f || data.pointerDrag == null) return;

			if (!data.dragging && (data.position - data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
			{
				Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
				data.dragging = true;
			}
			if (data.dragging)
			{
				// A drag taken by another object ends the press: it gets its up now and loses its click.
				if (data.pointerPress != data.pointerDrag)
				{
					Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
					data.eligibleForClick = false;
					data.pointerPress = null;
					data.rawPointerPress = null;
				}
				Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
			}
		}

		internal static void Release(Vector2 screen)
		{
			PointerEventData data = _data;
			if (data == null) return;
			data.delta = screen - data.position;
			data.position = screen;
			GameObject over = _target != null ? RaycastFor(_target, screen) : Raycast(screen);

			Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
			GameObject clickHandler = GetEventHandler<IPointerClickHandler>(over);
			if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
				Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
			data.eligibleForClick = false;
			data.pointerPress = null;
			data.rawPointerPress = null;

			if (data.pointerDrag != null && data.dragging)
				Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
			data.dragging = false;
			data.pointerDrag = null;
			_data = null;
			_target = null;
		}
		#endregion

		#region Raycast
		/// <summary>The object under a screen point: the topmost UI Graphic, else the last 2D collider hit.</summary>
		internal static GameObject Raycast(Vector2 screen)
		{
			List<GameObject> hits = RaycastAll(screen);
			return hits.Count > 0 ? hits[0] : null;
		}

		/// <summary>
		/// What a press at the target's point reaches when the target or a child of it is hit there: the topmost
		/// hit, or off the screen (where nothing is drawn to cover it) that child. Else nothing.
		/// </summary>
		static GameObject RaycastFor(GameObject target, Vector2 screen)
		{
			bool onScreen = screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
			List<GameObject> hits = RaycastAll(screen);
			foreach (GameObject hit in hits)
			{
				for (Transform t = hit.transform; t != null; t = t.parent)
				{
					if (t == target.transform) return onScreen ? hits[0] : hit;
				}
			}
			return null;
		}

		/// <summary>Every object under a screen point, topmost first: the UI Graphics, then the 2D colliders.</summary>
		static List<GameObject> RaycastAll(Vector2 screen)
		{
			List<GameObject> hits = new List<GameObject>();
			Camera camera = Camera.main;
			if (camera == null) return hits;
			Vector3 world = camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));

			// Later in hierarchy order is drawn later, so it is on top.
			foreach (Transform t in ActiveTransforms())
			{
				foreach (Graphic graphic in t.GetComponents<Graphic>())
				{
					if (graphic.enabled && graphic.raycastTarget && Contains(graphic.rectTransform, world))
					{
						hits.Insert(0, t.gameObject);
						break;
					}
				}
			}

			Collider2D[] colliders = Physics2D.OverlapPointAll(world, -1);
			if (colliders == null) return hits;
			for (int i = colliders.Length - 1; i >= 0; i--)
			{
				Collider2D collider = colliders[i];
				if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy) hits.Add(collider.gameObject);
			}
			return hits;
		}

		/// <summary>Whether a world point lies in the RectTransform's rect (sizeDelta around the pivot), seen in its own plane.</summary>
		static bool Contains(RectTransform rectTransform, Vector3 world)
		{
			// A rect scaled to nothing has no area to hit.
			if (rectTransform == null || rectTransform.lossyScale.x == 0f || rectTransform.lossyScale.y == 0f) return false;
			Vector3 local = rectTransform.InverseTransformPoint(world);
			Rect rect = rectTransform.rect;
			return local.x >= rect.xMin && local.x <= rect.xMax && local.y >= rect.yMin && local.y <= rect.yMax;
		}

		/// <summary>Every transform of the live scene that is active in the hierarchy, depth first in sibling order.</summary>
		internal static List<Transform> ActiveTransforms()
		{
			List<Transform> result = new List<Transform>();
			foreach (GameObject root in EngineHost.Roots)
			{
				if (root != null && root.activeSelf) AddActive(root.transform, result);
			}
			return result;
		}

		static void AddActive(Transform t, List<Transform> result)
		{
			result.Add(t);
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.gameObject.activeSelf) AddActive(child, result);
			}
		}
		#endregion

		#region Execute
		/// <summary>The handlers of type T on an active object: its components, skipping disabled Behaviours.</summary>
		static List<T> GetHandlers<T>(GameObject go) where T : class, IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (go == null || !go.activeInHierarchy) return handlers;
			foreach (Component component in go.GetComponents<Component>())
			{
				T handler = component as T;
				if (handler == null) continue;
				Behaviour behaviour = component as Behaviour;
				if (behaviour != null && !behaviour.isActiveAndEnabled) continue;
				handlers.Add(handler);
			}
			return handlers;
		}

		/// <summary>
		/// Calls every T handler on the object; false if it has none. An exception in a handler is reported as an
		/// engine error and the others still run, as the engine's event system logs it and goes on.
		/// </summary>
		static bool Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			List<T> handlers = GetHandlers<T>(go);
			foreach (T handler in handlers)
			{
				try
				{
					call(handler);
				}
				catch (Exception e)
				{
					EngineHost.Error(handler.GetType().Name + " (" + typeof(T).Name + "): " + e);
				}
			}
			return handlers.Count > 0;
		}

		/// <summary>Executes on the first object from <paramref name="go"/> up its parents that has a T handler, and returns it.</summary>
		static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(go);
			if (handler != null) Execute(handler, call);
			return handler;
		}

		/// <summary>The first object from <paramref name="go"/> up its parents that has a T handler.</summary>
		static GameObject GetEventHandler<T>(GameObject go) where T : class, IEventSystemHandler
		{
			if (go == null) return null;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (GetHandlers<T>(t.gameObject).Count > 0) return t.gameObject;
			}
			return null;
		}
		#endregion
	}
}
