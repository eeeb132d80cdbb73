using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// FileName:SpriteDrag.cs
/// Time:2026/12/13
/// Drags a world sprite (with a 2D collider) with the pointer; the actions get this drag. A
/// disabled drag does not move and raises nothing.
/// </summary>
public class SpriteDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	#region Public Actions

	public event Action<SpriteDrag> OnBeginDragAction;
	public event Action<SpriteDrag> OnDragAction;
	public event Action<SpriteDrag> OnEndDragAction;

	#endregion

	#region Private Fields

	private bool _isDragging = false;
	// Keeps the grab point under the pointer instead of snapping the pivot to it.
	private Vector3 _offset;
	private float _zDistanceToCamera;

	#endregion

	#region Handler Func.

	public void OnBeginDrag (PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}

		_isDragging = true;
		_zDistanceToCamera = Mathf.Abs (transform.position.z - Camera.main.transform.position.z);
		// Measured from the press, so the distance moved before the drag began is not lost.
		_offset = transform.position - GetWorldPoint (eventData.pressPosition);
		if (null != OnBeginDragAction)
		{
			OnBeginDragAction (this);
		}
	}

	public void OnDrag (PointerEventData eventData)
	{
		if (!enabled || !_isDragging)
		{
			return;
		}

		transform.position = GetWorldPoint (Input.mousePosition) + _offset;
		if (null != OnDragAction)
		{
			OnDragAction (this);
		}
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		if (!_isDragging)
		{
			return;
		}

		_isDragging = false;
		if (enabled && null != OnEndDragAction)
		{
			OnEndDragAction (this);
		}
	}

	#endregion

	#region Private Func.

	private Vector3 GetWorldPoint (Vector2 screen)
	{
		return Camera.main.ScreenToWorldPoint (new Vector3 (screen.x, screen.y, _zDistanceToCamera));
	}

	#endregion
}
