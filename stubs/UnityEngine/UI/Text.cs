// Stand-in for the Unity engine's UI (UnityEngine.UI): Text, a UI label.
namespace UnityEngine.UI
{
	/// <summary>A label; only its string is kept (nothing is drawn).</summary>
	public class Text : MaskableGraphic
	{
		public string text = "";
	}
}
