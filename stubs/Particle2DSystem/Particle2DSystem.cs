// Stand-in for a third-party Unity component (Particle2DSystem): a 2D/UI particle effect; nothing is drawn.
using UnityEngine;

/// <summary>
/// A device that only keeps whether it has been played.
/// </summary>
public class Particle2DSystem : MonoBehaviour
{
	public bool isPlaying { get; private set; }

	public void Play()
	{
		isPlaying = true;
	}
}
