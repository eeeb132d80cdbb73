// Stand-in for a third-party Unity component (SpriteMask): a sprite mask that hands out mask-aware materials.
using UnityEngine;

/// <summary>
/// Holds the materials that draw a sprite only inside this mask; nothing is drawn here.
/// </summary>
public class SpriteMask : MonoBehaviour
{
	public Material[] maskMaterials;
}
