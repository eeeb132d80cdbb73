using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the images of the active ResPreloadKits in the scene into their SpriteRenderers, then
/// calls back. A url that fails to load is skipped and does not hold up the callback.
/// </summary>
public class ResPreloadManager : MonoBehaviour
{
	#region Preload

	/// <summary>
	/// The assets this manager marked cached, so that RemovePreloadCached clears only its own marks.
	/// </summary>
	private List<ResManager.Asset> _listPreloadCached = new List<ResManager.Asset>();

	/// <summary>
	/// The kits are looked up now, after ActionBeforePreload has filled in their urls; the callback
	/// runs on a later frame even with no kit.
	/// </summary>
	public void StartPreload(CallbackType.CallbackV onComplete)
	{
		StartCoroutine(Preload(onComplete));
	}

	/// <summary>
	/// Lets the preloaded assets be released again by DisposeAll(false).
	/// </summary>
	public void RemovePreloadCached()
	{
		foreach (ResManager.Asset asset in _listPreloadCached) {
			asset.cached = false;
		}
		_listPreloadCached.Clear();
	}

	private IEnumerator Preload(CallbackType.CallbackV onComplete)
	{
		int waitCount = 0;
		foreach (Object obj in FindObjectsOfType(typeof(ResPreloadKit))) {
			ResPreloadKit kit = (ResPreloadKit)obj;
			if (null == kit._asset || string.IsNullOrEmpty(kit._asset.url)) {
				continue;
			}
			SpriteRenderer spriteRenderer = kit.GetComponent<SpriteRenderer>();
			waitCount++;
			ResManager.Instance.LoadAsset(kit._asset, (ResManager.Asset asset) => {
				if (spriteRenderer && null != asset.sprite) {
					spriteRenderer.sprite = asset.sprite;
				}
				// Kept through DisposeAll(false) while the scene uses it.
				if (!asset.cached) {
					asset.cached = true;
					_listPreloadCached.Add(asset);
				}
				waitCount--;
			}, (ResManager.Asset asset) => {
				waitCount--;
			});
		}

		yield return null;
		while (waitCount > 0) {
			yield return null;
		}

		if (null != onComplete) {
			onComplete();
		}
	}

	#endregion
}
