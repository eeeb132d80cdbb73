// Stand-in for a native SDK plug-in: the photo-library permission request.
using System;

/// <summary>
/// Every permission request is granted at once.
/// </summary>
public static class PermissionPlugin
{
	public const string MSG_GRANTED = "granted";

	/// <summary>
	/// Answers (true, "granted") before returning.
	/// </summary>
	public static void RequestPermission(Action<bool, string> onResult)
	{
		if (null != onResult)
		{
			onResult(true, MSG_GRANTED);
		}
	}
}
