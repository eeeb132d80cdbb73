// Stand-in for the Unity engine's UI (UnityEngine.UI): Graphic and MaskableGraphic, the drawable UI elements.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI element on a RectTransform. Nothing is drawn; its rect takes pointer raycasts while
	/// raycastTarget is on (later in the hierarchy is on top).
	/// </summary>
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	/// <summary>A Graphic that a mask could clip (no masking here).</summary>
	public abstract class MaskableGraphic : Graphic { }
}
