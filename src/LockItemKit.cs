using UnityEngine;

/// <summary>
/// The lock state of a bench tool: a lock icon shown while the tool is locked.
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
	}

	#endregion
}
