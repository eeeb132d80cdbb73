// Stand-in for the Unity engine's UI (UnityEngine.UI): CanvasScaler, the canvas' reference resolution.
namespace UnityEngine.UI
{
	/// <summary>Keeps the resolution the UI was laid out for; no scaling is done.</summary>
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800f, 600f);
	}
}
