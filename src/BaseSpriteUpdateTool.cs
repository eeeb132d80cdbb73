using UnityEngine;

/// <summary>
/// FileName:BaseSpriteUpdateTool.cs
/// Time:2026/12/13
/// A sidebar item changes the target sprite; index 0 is the reset, which hides it.
/// </summary>
public class BaseSpriteUpdateTool : MonoBehaviour
{
	#region Inspector Settings, Set in editor.

	[SerializeField]
	public SpriteRenderer _target;

	public string _formatImage = "{0}.png";

	public CallbackType.UnityEventI OnTriggerChangeDone { get { return _onTriggerChangeDone; } }

	// Raised with the index once a change is done.
	[SerializeField]
	protected CallbackType.UnityEventI _onTriggerChangeDone = new CallbackType.UnityEventI();

	[SerializeField]
	public bool _isAutoPlayRandomVO = true;

	#endregion

	#region Private Fields

	// The sprite in use, released when another one replaces it.
	private ResManager.Asset _lastAsset;

	#endregion

	#region Handler Func.

	// Loads the item's sprite into the target.
	protected virtual void SelectItem (int index)
	{
		UpdateTargetSprite (index, delegate(int doneIndex) {

			if (_isAutoPlayRandomVO)
			{
				SingletonKit<GameManager>.Instance.PlayRandomSidebarSoundEffect (-1);
			}

			OnTriggerChangeDone.Invoke (doneIndex);
		});
	}

	// Hides the target and releases its sprite.
	protected virtual void SelectReset ()
	{
		_target.enabled = false;
		if (null != _lastAsset)
		{
			_lastAsset.cached = false;
			ResManager.Instance.DisposeAsset (_lastAsset);
			_lastAsset = null;
		}

		OnTriggerChangeDone.Invoke (0);
	}

	// A sidebar item was chosen.
	public void OnClickSidebarItem (int index)
	{
		if (index == 0)
		{
			SelectReset ();
			return;
		}

		SelectItem (index);
	}

	#endregion

	#region Private Func.

	// The callback gets the index whether the load succeeds or fails.
	private void UpdateTargetSprite (int index, CallbackType.CallbackI callback)
	{
		string imgName = string.Format (_formatImage, index);
		ResManager.Instance.LoadAsset (new ResManager.Asset (imgName), obj => {

			if (null != obj.sprite)
			{
				obj.cached = true;
				_target.enabled = true;
				_target.sprite = obj.sprite;

				if ((null != _lastAsset) && (_lastAsset != obj))
				{
					_lastAsset.cached = false;
					ResManager.Instance.DisposeAsset (_lastAsset);
				}
				_lastAsset = obj;
			}

			if (null != callback)
			{
				callback (index);
			}

		}, objFailed => {

			_target.enabled = false;
			if (null != callback)
			{
				callback (index);
			}
		});
	}

	#endregion
}
