using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the popups: the panel pops in when the popup opens and shrinks away when it closes;
/// closing destroys the popup and reports through CloseCallback.
/// </summary>
public class PopupViewKit : MonoBehaviour
{
	#region Inspector Settings

	/// <summary> The panel that pops in and out. </summary>
	[SerializeField]
	protected GameObject _popup;

	#endregion

	/// <summary>
	/// Runs whenever the popup closes, by any button; the argument is always true (closed).
	/// </summary>
	public CallbackType.CallbackB CloseCallback;

	#region Private Fields

	private bool _isClosing = false;

	#endregion

	#region Unity

	void Start()
	{
		Init();
	}

	#endregion

	/// <summary>
	/// Called once when the popup opens: the panel grows from half size with the open sound.
	/// </summary>
	protected virtual void Init()
	{
		AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_POPUP_OPEN, 1f, 0f, true);
		_popup.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.5f)
			.From()
			.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Handler for the popup's No / close button.
	/// </summary>
	public void OnClickClose()
	{
		Close(null);
	}

	/// <summary>
	/// Shrinks the panel with the close sound, then destroys the popup and calls CloseCallback
	/// and the callback. Only the first call closes; later ones are ignored.
	/// </summary>
	protected void Close(CallbackType.CallbackV callback)
	{
		if (_isClosing) {
			return;
		}
		_isClosing = true;

		AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_POPUP_CLOSE, 1f, 0f, true);
		_popup.transform.DOKill();
		_popup.transform.DOScale(Vector3.zero, 0.3f)
			.SetEase(Ease.InBack)
			.OnComplete(() => {
				Destroy(gameObject);
				if (null != CloseCallback) {
					CloseCallback(true);
				}
				if (null != callback) {
					callback();
				}
			});
	}
}
