/*
 * Marks a tool as finished when painting ends by playing a particle effect and sound and firing
 * OnToolDone. After that, a release makes this object's Image stop receiving raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class HairDesignConditioner : MonoBehaviour {
    public CallbackType.UnityEventV OnToolDone;

    public ParticleSystem _toolDoneParticle;

    private bool _isToolDone = false;

    public void OnPaintPercentage(float percentage) {
    }

    public void OnPaintFinish() {
        _isToolDone = true;

        _toolDoneParticle.Play();
        AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1f, 0f, true);

        OnToolDone.Invoke();
    }

	public void CheckOnRelease() {
		// A release before OnPaintFinish has run changes nothing, so the tool stays touchable.
		if(!_isToolDone){
            return;
        }

        GetComponent<Image>().raycastTarget = false;
	}
}
