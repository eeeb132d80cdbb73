// Stand-in for the Unity engine (UnityEngine): Event, present only so `using Event = UnityEngine.Event;` binds.
namespace UnityEngine
{
	/// <summary>The engine's GUI event; nothing of it is used.</summary>
	public class Event { }
}
