using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// FileName:UGUIDrag.cs
/// Time:2026/12/13
/// Drags a UI tool with the pointer: pressing picks it up, moving carries it, releasing drops it
/// where it is; the release listeners decide whether it goes back (BackPosition).
/// </summary>
public class UGUIDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[Serializable]
	public class UGUIDragEventWithBool : UnityEvent<bool> { }

	[Serializable]
	public class UGUIDragEvent : UnityEvent<UGUIDrag> { }

	#region Inspector Settings, Set in editor.

	// The dragged tool; this object's own RectTransform when not set.
	[SerializeField]
	public RectTransform dragTarget;

	// True on pick-up, false on release.
	[SerializeField]
	protected UGUIDragEventWithBool _onPickup = new UGUIDragEventWithBool();

	// Raised with this drag on release.
	[SerializeField]
	protected UGUIDragEvent _onRelease = new UGUIDragEvent();

	#endregion

	#region Public Properties

	public UGUIDragEventWithBool OnPickup { get { return _onPickup; } }
	public UGUIDragEvent OnRelease { get { return _onRelease; } }

	#endregion

	#region Private Fields

	private bool _isPicked = false;
	private bool _hasStartPosition = false;
	private Vector3 _startLocalPosition;
	// Keeps the grab point under the pointer instead of snapping the tool's pivot to it.
	private Vector3 _offset;

	#endregion

	#region Unity's Common Func.

	void Awake ()
	{
		if (!dragTarget)
		{
			dragTarget = GetComponent<RectTransform> ();
		}
	}

	#endregion

	#region Handler Func.

	public void OnPointerDown (PointerEventData eventData)
	{
		if (!enabled || !dragTarget || _isPicked)
		{
			return;
		}

		_isPicked = true;
		_hasStartPosition = true;
		_startLocalPosition = dragTarget.localPosition;
		_offset = dragTarget.position - GetPointerWorldPoint ();
		_onPickup.Invoke (true);
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		MoveToPointer ();
	}

	public void OnDrag (PointerEventData eventData)
	{
		MoveToPointer ();
	}

	public void OnEndDrag (PointerEventData eventData)
	{
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		if (!_isPicked)
		{
			return;
		}

		_isPicked = false;
		_onPickup.Invoke (false);
		_onRelease.Invoke (this);
	}

	#endregion

	#region Public Func.

	// Returns the tool to where the drag began (nothing before the first pick-up).
	public void BackPosition ()
	{
		if (!dragTarget || !_hasStartPosition)
		{
			return;
		}
		dragTarget.localPosition = _startLocalPosition;
	}

	#endregion

	#region Private Func.

	private void MoveToPointer ()
	{
		if (!_isPicked || !enabled)
		{
			return;
		}

		Vector3 point = GetPointerWorldPoint () + _offset;
		point.z = dragTarget.position.z;
		dragTarget.position = point;
	}

	private Vector3 GetPointerWorldPoint ()
	{
		return Camera.main.ScreenToWorldPoint (Input.mousePosition);
	}

	#endregion
}
