using UnityEngine;

/// <summary>
/// The loading view between scenes (the "LoadingCustom" prefab). It works as LaunchLogic does,
/// except that it does not wait for the network check, and it keeps its own _current.
/// </summary>
public class Loading : LaunchLogic
{
	/// <summary>
	/// The loading view that is up, if any; LaunchLogic.Remove clears it.
	/// </summary>
	public new static Loading _current = null;

	#region Unity

	/// <summary>
	/// LaunchLogic's Awake and Start run for this class too; OnEnable follows Awake.
	/// </summary>
	void OnEnable()
	{
		_current = this;
		// The network was checked at launch, so loading goes on without waiting for it.
		IsNetworkAvailable = true;
	}

	#endregion
}
