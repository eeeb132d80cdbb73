// Stand-in for the Unity engine (UnityEngine): Canvas, the root of a UI hierarchy.
namespace UnityEngine
{
	/// <summary>A UI root; only the camera it is drawn with is kept (nothing is drawn).</summary>
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}
