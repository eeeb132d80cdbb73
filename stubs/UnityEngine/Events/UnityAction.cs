// Stand-in for the Unity engine (UnityEngine.Events): the listener delegate types of UnityEvents.
namespace UnityEngine.Events
{
	/// <summary>A runtime listener of a UnityEvent.</summary>
	public delegate void UnityAction();

	/// <summary>A runtime listener of a UnityEvent with one argument.</summary>
	public delegate void UnityAction<T0>(T0 arg0);
}
