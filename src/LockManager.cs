using UnityEngine;

/// <summary>
/// Answers what the player has bought, asking the store each time; nothing is unlocked without a
/// purchase.
/// </summary>
public class LockManager : SingletonKit<LockManager>
{
	#region Products

	/// <summary>
	/// Store product that unlocks every scene and removes the ads.
	/// </summary>
	public const string PRODUCT_FULL_UNLOCK = "full_unlock";

	/// <summary>
	/// Store product that only removes the ads.
	/// </summary>
	public const string PRODUCT_NO_ADS = "no_ads";

	#endregion

	#region Checks

	public bool IsFullUnlocked()
	{
		return StorePlugin.IsPurchased(PRODUCT_FULL_UNLOCK);
	}

	public bool IsNoAdsUnlocked()
	{
		return StorePlugin.IsPurchased(PRODUCT_NO_ADS);
	}

	/// <summary>
	/// Another name for the full unlock: it reads the same purchase as IsFullUnlocked.
	/// </summary>
	public bool IsAllUnlock()
	{
		return IsFullUnlocked();
	}

	#endregion
}
