using UnityEngine;

/// <summary>
/// Extension methods for Transform.
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// Sets only localScale.x; y and z are kept.
	/// </summary>
	public static void SetLocalScaleX(this Transform t, float x)
	{
		Vector3 scale = t.localScale;
		scale.x = x;
		t.localScale = scale;
	}
}
