// Stand-in for the Unity engine (UnityEngine.EventSystems): the data handed to the pointer handlers.
namespace UnityEngine.EventSystems
{
	/// <summary>Base of the event data types.</summary>
	public class BaseEventData { }

	/// <summary>The one pointer's state, in screen pixels, as the input module keeps it for a press.</summary>
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		/// <summary>Movement since the previous pointer event.</summary>
		public Vector2 delta;
		public Vector2 pressPosition;
		/// <summary>The object that received the press (down or click handler), until a drag elsewhere takes it.</summary>
		public GameObject pointerPress;
		/// <summary>The object under the pointer when it was pressed.</summary>
		public GameObject rawPointerPress;
		/// <summary>The drag handler found at the press.</summary>
		public GameObject pointerDrag;
		public bool dragging;
		public bool eligibleForClick;
	}
}
