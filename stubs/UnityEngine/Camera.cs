// Stand-in for the Unity engine (UnityEngine): Camera, orthographic screen/world mapping only.
namespace UnityEngine
{
	/// <summary>
	/// A camera looking down its local +z. Points map as an orthographic camera does: the view is
	/// 2 * orthographicSize high and Screen.width / Screen.height times that wide, centred on the camera.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		/// <summary>Where Render would draw; null is the screen.</summary>
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera, active in the scene, on an object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Transform t in EventSystems.InputModule.ActiveTransforms())
				{
					if (t.gameObject.tag != "MainCamera") continue;
					foreach (Camera camera in t.GetComponents<Camera>())
					{
						if (camera.enabled) return camera;
					}
				}
				return null;
			}
		}

		/// <summary>Screen pixels (z = distance in front of the camera) to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * Aspect();
			Vector3 local = new Vector3(
				(position.x / Screen.width * 2f - 1f) * halfWidth,
				(position.y / Screen.height * 2f - 1f) * halfHeight,
				position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>A world point to screen pixels; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * Aspect();
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(local.x / halfWidth + 1f) * 0.5f * Screen.width,
				(local.y / halfHeight + 1f) * 0.5f * Screen.height,
				local.z);
		}

		/// <summary>Draws nothing: there is no renderer, so a target texture keeps whatever it holds.</summary>
		public void Render() { }

		static float Aspect() { return (float)Screen.width / Screen.height; }
	}
}
