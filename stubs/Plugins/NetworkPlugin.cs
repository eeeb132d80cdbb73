// Stand-in for a native SDK plug-in: the network reachability check.
using System;

/// <summary>
/// The network is always reachable: every check answers at once.
/// </summary>
public static class NetworkPlugin
{
	public const string MSG_REACHABLE = "reachable";

	/// <summary>
	/// Runs the callback with "reachable" before returning.
	/// </summary>
	public static void CheckNetwork(Action<string> callback)
	{
		if (null != callback)
		{
			callback(MSG_REACHABLE);
		}
	}
}
