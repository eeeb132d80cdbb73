// Stand-in for a native SDK plug-in: the in-house native bridge (native alert dialogs).
using UnityEngine;

/// <summary>
/// The native bridge behind PluginManager.internalSDk; an alert only prints its text.
/// </summary>
public class InternalSDK
{
	/// <summary>
	/// Shows a native alert with one message; here it is printed as "[alert] text".
	/// </summary>
	public void popAlertDialog(string message)
	{
		EngineHost.Print("[alert] " + message);
	}
}
