// Stand-in for a native SDK plug-in: the ads SDK (full-screen ads and banners).
using System;
using UnityEngine;

/// <summary>
/// No ad is ever shown: a full-screen ad closes at once, which runs its close callback.
/// </summary>
public static class AdsPlugin
{
	/// <summary>
	/// Prints "[ad] full-screen ad closed" and runs onClosed before returning.
	/// </summary>
	public static void ShowFullScreenAd(Action onClosed)
	{
		EngineHost.Print("[ad] full-screen ad closed");
		if (null != onClosed)
		{
			onClosed();
		}
	}

	/// <summary>
	/// Removes the banner and every other ad; prints "[ad] all ads removed".
	/// </summary>
	public static void RemoveAllAds()
	{
		EngineHost.Print("[ad] all ads removed");
	}
}
