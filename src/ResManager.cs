using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads sprites and textures by url and holds each loaded asset by its url until it is disposed.
/// Callbacks always run on a later frame; a url already held answers with the held Asset instance.
/// </summary>
public class ResManager : SingletonKit<ResManager>
{
	#region Asset

	/// <summary>
	/// What an asset yields: SPRITE (alias Sprite) gives the sprite and its texture, Texture only the
	/// texture.
	/// </summary>
	public enum AssetType
	{
		SPRITE,
		Sprite = SPRITE,
		Texture
	}

	/// <summary>
	/// Where an asset lives: STATIC_UI_HOME is art shipped with the game (Resources), Modify an
	/// image the game saved under Application.persistentDataPath.
	/// </summary>
	public enum AssetPath
	{
		STATIC_UI_HOME,
		Modify
	}

	/// <summary>
	/// One loadable image. A cached asset survives DisposeAll(false).
	/// </summary>
	[Serializable]
	public class Asset
	{
		public string url;
		public AssetType type;
		public AssetPath path;

		public bool cached = false;
		/// <summary>
		/// False asks to keep the texture readable on the CPU; textures here are always readable.
		/// </summary>
		public bool textureReadonly = true;

		public Sprite sprite;
		public Texture2D texture;

		/// <summary>
		/// For the Inspector, which creates the asset before setting its url.
		/// </summary>
		public Asset() : this(string.Empty)
		{
		}

		public Asset(string url) : this(url, AssetType.SPRITE)
		{
		}

		public Asset(string url, AssetType type) : this(url, type, AssetPath.STATIC_UI_HOME)
		{
		}

		public Asset(string url, AssetType type, AssetPath path)
		{
			this.url = url;
			this.type = type;
			this.path = path;
		}
	}

	#endregion

	#region Load And Dispose

	private const float PIXELS_PER_UNIT = 100f;

	private Dictionary<string, Asset> _dicAsset = new Dictionary<string, Asset>();

	/// <summary>
	/// Loads the asset and on a later frame calls onSuccess with it, or with the instance already
	/// held for its url; onFail (may be null) gets the asset when nothing could be loaded.
	/// </summary>
	public void LoadAsset(Asset asset, Action<Asset> onSuccess, Action<Asset> onFail)
	{
		StartCoroutine(LoadAssetByNextFrame(asset, onSuccess, onFail));
	}

	/// <summary>
	/// Releases one asset: the manager no longer holds it for its url.
	/// </summary>
	public void DisposeAsset(Asset asset)
	{
		if (null == asset || null == asset.url) {
			return;
		}
		Asset held;
		if (_dicAsset.TryGetValue(asset.url, out held) && held == asset) {
			_dicAsset.Remove(asset.url);
		}
	}

	/// <summary>
	/// Releases every held asset that is not cached; with includeCached the cached ones too.
	/// </summary>
	public void DisposeAll(bool includeCached)
	{
		List<string> listUrl = new List<string>();
		foreach (KeyValuePair<string, Asset> pair in _dicAsset) {
			if (includeCached || !pair.Value.cached) {
				listUrl.Add(pair.Key);
			}
		}
		foreach (string url in listUrl) {
			_dicAsset.Remove(url);
		}
	}

	/// <summary>
	/// The check for a held url runs after the wait, so requests made in the same frame for one
	/// url all end with the same instance.
	/// </summary>
	private IEnumerator LoadAssetByNextFrame(Asset asset, Action<Asset> onSuccess, Action<Asset> onFail)
	{
		yield return null;

		Asset held;
		if (null != asset.url && _dicAsset.TryGetValue(asset.url, out held)) {
			if (null != onSuccess) {
				onSuccess(held);
			}
			yield break;
		}

		bool loaded = asset.path == AssetPath.Modify ? LoadSavedImage(asset) : LoadArt(asset);
		if (!loaded) {
			if (null != onFail) {
				onFail(asset);
			}
			yield break;
		}

		_dicAsset[asset.url] = asset;
		if (null != onSuccess) {
			onSuccess(asset);
		}
	}

	/// <summary>
	/// Art is a Resources asset named by the url without its file extension.
	/// </summary>
	private bool LoadArt(Asset asset)
	{
		if (string.IsNullOrEmpty(asset.url)) {
			return false;
		}
		string resPath = ResourcesPath(asset.url);
		if (asset.type == AssetType.Texture) {
			asset.texture = Resources.Load<Texture2D>(resPath);
			return null != asset.texture;
		}
		asset.sprite = Resources.Load<Sprite>(resPath);
		if (null == asset.sprite) {
			return false;
		}
		asset.texture = asset.sprite.texture;
		return true;
	}

	/// <summary>
	/// A saved image is the file at persistentDataPath/url; a missing or unreadable file fails.
	/// </summary>
	private bool LoadSavedImage(Asset asset)
	{
		if (string.IsNullOrEmpty(asset.url)) {
			return false;
		}
		string filePath = Application.persistentDataPath + "/" + asset.url;
		if (!File.Exists(filePath)) {
			return false;
		}
		Texture2D texture = new Texture2D(2, 2);
		if (!texture.LoadImage(File.ReadAllBytes(filePath))) {
			return false;
		}
		texture.name = asset.url;
		asset.texture = texture;
		if (asset.type != AssetType.Texture) {
			// Centred pivot, 100 pixels per unit, as the art sprites.
			asset.sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), PIXELS_PER_UNIT);
			asset.sprite.name = asset.url;
		}
		return true;
	}

	private static string ResourcesPath(string url)
	{
		int dot = url.LastIndexOf('.');
		if (dot > url.LastIndexOf('/')) {
			return url.Substring(0, dot);
		}
		return url;
	}

	#endregion
}
