using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// The game's button: a click plays a short press animation and the click sound, then raises
/// OnAnimDone, which the scene wires to the button's action.
/// </summary>
public class KTButton : MonoBehaviour, IPointerClickHandler
{
	#region Inspector Settings

	public CallbackType.UnityEventV OnAnimDone = new CallbackType.UnityEventV();

	#endregion

	#region Private Fields

	// The press shrinks the button to this part of its size and back.
	private const float PRESS_SCALE = 0.9f;
	private const float PRESS_TIME = 0.1f;

	private Vector3 _normalScale = Vector3.one;

	#endregion

	#region Unity

	void Awake()
	{
		_normalScale = transform.localScale;
	}

	#endregion

	#region Interface

	public void OnPointerClick(PointerEventData eventData)
	{
		AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_BUTTON_CLICK, 1f, 0f, true);

		// A press that is still running is cut short, so the button always starts from its normal
		// size.
		transform.DOKill();
		transform.localScale = _normalScale;
		transform.DOScale(_normalScale * PRESS_SCALE, PRESS_TIME)
			.SetEase(Ease.Linear)
			.SetLoops(2, LoopType.Yoyo)
			.OnComplete(() => {
				OnAnimDone.Invoke();
			});
	}

	#endregion
}
