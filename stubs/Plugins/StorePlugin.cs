// Stand-in for a native SDK plug-in: the in-app store (purchases).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store answers unpaid for every product. The only way to own a product is a test's own call
/// to SetPurchasedForTest; EngineHost.Reset forgets every purchase.
/// </summary>
public static class StorePlugin
{
	private static readonly HashSet<string> _purchased = new HashSet<string>();

	/// <summary>
	/// Raised with the product id when a purchase is reported.
	/// </summary>
	public static event Action<string> OnPurchased;

	static StorePlugin()
	{
		EngineHost.OnReset += () => {
			_purchased.Clear();
			OnPurchased = null;
		};
	}

	/// <summary>
	/// True only for a product a test has set as purchased.
	/// </summary>
	public static bool IsPurchased(string productId)
	{
		return null != productId && _purchased.Contains(productId);
	}

	/// <summary>
	/// For tests only: records the product as bought and reports the purchase.
	/// </summary>
	public static void SetPurchasedForTest(string productId)
	{
		_purchased.Add(productId);
		if (null != OnPurchased)
		{
			OnPurchased(productId);
		}
	}
}
