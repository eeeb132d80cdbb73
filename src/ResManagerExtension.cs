/*
 * Loads a prefab from Resources by path, instantiates a temporary copy, copies the sprite from its
 * root SpriteRenderer onto the target, then destroys the copy. The optional callback runs
 * synchronously and gets true only when the prefab loaded and its copy was created.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ResManagerExtension
{
	/// <summary>
	/// Load Sprite vào UI Image
	/// </summary>
	public static void LoadSpriteFromPrefab(this ResManager manager, string url, Image image, CallbackType.CallbackB callback = null)
	{
		bool check = false;
		GameObject asset = Resources.Load<GameObject>(url);
		if (null != asset)
		{
			GameObject obj = GameObject.Instantiate(asset);
			if (null != obj)
			{
				// Reads the sprite from the SpriteRenderer on the copy's root before the copy is
				// destroyed.
				image.sprite = obj.GetComponent<SpriteRenderer>().sprite;
				GameObject.Destroy(obj);
				// Resizes the Image to the sprite's pixel size.
				image.SetNativeSize();
				check = true;
			}
		}
		
		// A failed load still calls back, with false.
		if (null != callback)
		{
			callback(check);
		}
	}
	
	public static void LoadSpriteFromPrefab(this ResManager manager, string url, SpriteRenderer sr, CallbackType.CallbackB callback = null)
	{
		bool check = false;
		GameObject asset = Resources.Load<GameObject>(url);
		if (null != asset)
		{
			GameObject obj = GameObject.Instantiate(asset);
			
			if (null != obj)
			{
				sr.sprite = obj.GetComponent<SpriteRenderer>().sprite;
				GameObject.Destroy(obj);
				check = true;
			}
		}
		
		if (null != callback)
		{
			callback(check);
		}
	}
	
	public static void LoadSpriteFromPrefab(this ResManager manager, string url, Transform parent, CallbackType.CallbackB callback = null)
	{
		bool check = false;
		GameObject asset = Resources.Load<GameObject>(url);

		if (null != asset)
		{
			GameObject obj = GameObject.Instantiate(asset);
			
			if (null != obj)
			{
				GameObject.Destroy(obj);
				check = true;
			}
		}
		
		if (null != callback)
		{
			callback(check);
		}
	}
}
