using System;
using UnityEngine;

/// <summary>
/// The game's one door to the native SDK plug-ins: ads, store, album, alerts, permission, network
/// check, rating and quitting.
/// </summary>
public class PluginManager : SingletonKit<PluginManager>
{
	#region Fields

	private const string RATE_US_URL = "https://store.example.com/app/dress-up-story";

	/// <summary>
	/// The scene index the banner is shown for; 100 once the ads are removed.
	/// </summary>
	public int showBannerSceneIdx = 0;

	public InternalSDK internalSDk = new InternalSDK();
	public SharePlugin sharePlugin = new SharePlugin();

	/// <summary>
	/// Receives the answer of RequestPermission: granted, and the plug-in's message.
	/// </summary>
	public Action<bool, string> OnPermissionAction;

	public event Action OnImageSaveSuccessed;
	public event Action OnImageSaveFailed;

	/// <summary>
	/// Raised with the product id when the store reports a purchase.
	/// </summary>
	public event Action<string> OnPurchaseSuccessed;

	#endregion

	#region Life Cycle

	protected override void Awake()
	{
		base.Awake();
		sharePlugin.OnSaveImageResult += OnSaveImageResult;
		StorePlugin.OnPurchased += OnStorePurchased;
	}

	void OnDestroy()
	{
		sharePlugin.OnSaveImageResult -= OnSaveImageResult;
		StorePlugin.OnPurchased -= OnStorePurchased;
	}

	#endregion

	#region Ads

	public void ShowFullScreenAd(Action onClosed)
	{
		AdsPlugin.ShowFullScreenAd(onClosed);
	}

	public void RemoveAllAds()
	{
		AdsPlugin.RemoveAllAds();
	}

	#endregion

	#region Network And Permission

	/// <summary>
	/// The callback runs with the plug-in's message once the network check answers.
	/// </summary>
	public void AddNetworkCheckCallBack(Action<string> callback)
	{
		NetworkPlugin.CheckNetwork(callback);
	}

	/// <summary>
	/// Asks for photo-library access; the answer goes to OnPermissionAction.
	/// </summary>
	public void RequestPermission()
	{
		PermissionPlugin.RequestPermission((bool granted, string message) => {
			if (null != OnPermissionAction) {
				OnPermissionAction(granted, message);
			}
		});
	}

	#endregion

	#region App

	public void QuitGame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Opens the game's store page.
	/// </summary>
	public void RateUs()
	{
		Application.OpenURL(RATE_US_URL);
	}

	#endregion

	#region Plug-in Callbacks

	private void OnSaveImageResult(bool success, string message)
	{
		if (success) {
			if (null != OnImageSaveSuccessed) {
				OnImageSaveSuccessed();
			}
		} else {
			if (null != OnImageSaveFailed) {
				OnImageSaveFailed();
			}
		}
	}

	private void OnStorePurchased(string productId)
	{
		if (null != OnPurchaseSuccessed) {
			OnPurchaseSuccessed(productId);
		}
	}

	#endregion
}
