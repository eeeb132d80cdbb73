using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// FileName:CollisionTriggerTool.cs
/// Time:2026/12/13
/// While the tool is held, its point (this transform's world position) is tested against the
/// colliders under the target roots: over one, the trigger event is raised every frame; on leaving,
/// the outside event once. Releasing the tool stops the test without an outside event, so release
/// listeners still see what the tool was over.
/// </summary>
public class CollisionTriggerTool : MonoBehaviour, IPointerDownHandler
{
	[Serializable]
	public class CollisionTriggerToolEvent : UnityEvent<CollisionTriggerTool> { }

	#region Inspector Settings, Set in editor.

	// Every collider under these roots is a target.
	[SerializeField]
	public Transform[] _arrayTargetRoot;

	[SerializeField]
	protected CollisionTriggerToolEvent _onAreaTrigger = new CollisionTriggerToolEvent();

	[SerializeField]
	protected CallbackType.UnityEventV _onAreaOutside = new CallbackType.UnityEventV();

	#endregion

	#region Public Properties

	public CollisionTriggerToolEvent OnAreaTrigger { get { return _onAreaTrigger; } }
	public CallbackType.UnityEventV OnAreaOutside { get { return _onAreaOutside; } }

	// The target under the tool, null when none.
	public Collider2D CurrentCollider { get { return _currentCollider; } }

	#endregion

	#region Private Fields

	private List<Collider2D> _listCollider = new List<Collider2D>();
	private Collider2D _currentCollider;
	private bool _isPressed = false;
	private bool _isInside = false;

	#endregion

	#region Unity's Common Func.

	void Start ()
	{
		RefreshCollidersList ();
	}

	void Update ()
	{
		if (!_isPressed)
		{
			return;
		}

		if (!Input.GetMouseButton (0))
		{
			_isPressed = false;
			_isInside = false;
			_currentCollider = null;
			return;
		}

		Collider2D hit = FindTarget (transform.position);
		if (hit)
		{
			_isInside = true;
			_currentCollider = hit;
			_onAreaTrigger.Invoke (this);
		}
		else if (_isInside)
		{
			_isInside = false;
			_currentCollider = null;
			_onAreaOutside.Invoke ();
		}
	}

	#endregion

	#region Handler Func.

	public void OnPointerDown (PointerEventData eventData)
	{
		_isPressed = true;
	}

	#endregion

	#region Public Func.

	// Reads the target colliders again, e.g. after colliders were replaced.
	public void RefreshCollidersList ()
	{
		_listCollider.Clear ();
		for (int i = 0; i < _arrayTargetRoot.Length; i++)
		{
			if (_arrayTargetRoot[i])
			{
				_listCollider.AddRange (_arrayTargetRoot[i].gameObject.GetComponentsInChildren<Collider2D> (true));
			}
		}
	}

	#endregion

	#region Private Func.

	// The current target wins while it is still hit; otherwise the topmost hit target (hits come
	// bottom first).
	private Collider2D FindTarget (Vector2 point)
	{
		Collider2D[] arrayHit = Physics2D.OverlapPointAll (point, -1);
		if (null == arrayHit)
		{
			return null;
		}

		Collider2D found = null;
		for (int i = arrayHit.Length - 1; i >= 0; i--)
		{
			Collider2D hit = arrayHit[i];
			if (!hit || !hit.isActiveAndEnabled || !_listCollider.Contains (hit))
			{
				continue;
			}
			if (hit == _currentCollider)
			{
				return hit;
			}
			if (!found)
			{
				found = hit;
			}
		}
		return found;
	}

	#endregion
}
