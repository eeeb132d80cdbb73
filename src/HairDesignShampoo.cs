/*
 * When painting finishes, marks the shampoo step done, plays the particle and shine sound, and
 * fires OnToolDone. From then on, releasing the tool turns off its Image raycast target.
 */
using UnityEngine;
using UnityEngine.UI;

public class HairDesignShampoo : MonoBehaviour {
	public CallbackType.UnityEventV  OnToolDone;

	public ParticleSystem _toolDoneParticle;

	private bool _isToolDone = false;

	public void OnPaintPercentage(float percentage)
	{
	}

	public void OnPaintFinish()
	{
		_isToolDone = true;
		_toolDoneParticle.Play();
		AudioManager.Instance.PlaySoundEffect (GameResPath.SFX_SHINY, 1, 0, true);
		OnToolDone.Invoke();
	}

	public void CheckOnRelease()
	{
		if (!_isToolDone) {
			return;
		}
		base.GetComponent<Image>().raycastTarget = false;
	}

}
