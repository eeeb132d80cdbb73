using UnityEngine;

/// <summary>
/// Marks a sprite object whose image the scene's ResPreloadManager loads before the scene starts;
/// the url may hold "{0}" placeholders that the scene fills in before the preload.
/// </summary>
public class ResPreloadKit : MonoBehaviour
{
	public ResManager.Asset _asset;
}
