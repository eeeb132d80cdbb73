using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lock state of a bench tool: a lock icon shown, and the tool's image taking no input, while
/// the tool is locked.
/// </summary>
public class LockItemKit : MonoBehaviour
{
	#region Inspector Settings

	public GameObject _lockIcon;

	#endregion

	#region Public Func.

	public void SetToolLock(bool isLock)
	{
		if (_lockIcon) {
			_lockIcon.SetActive(isLock);
		}
		Image image = GetComponent<Image>();
		if (image) {
			image.raycastTarget = !isLock;
		}
	}

	#endregion
}
