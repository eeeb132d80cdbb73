using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// FileName:ScribbleTool.cs
/// Time:2026/12/13
/// Scribble tool: paints over its painters while the pointer moves. Click mode: a click on the
/// tool selects it, a second click deselects it, and while selected the pointer paints where it
/// is. Drag mode: a press on the tool paints at the tool's own point until release.
/// </summary>
public class ScribbleTool : BaseTool, IPointerDownHandler, IPointerClickHandler
{
	public enum ScribbleMode
	{
		ClickTool,
		DragTool
	}

	[Serializable]
	public class ScribbleToolEventWithBool : UnityEvent<bool> { }

	#region Inspector Settings, Set in editor.

	[SerializeField]
	public RenderTexturePainter[] _arrayPainter;

	[SerializeField]
	public ScribbleMode _scribbleMode = ScribbleMode.ClickTool;

	// Guide finger shown while the tool waits to be used.
	[SerializeField]
	public GameObject _finger;

	[SerializeField]
	public AudioClip _voDone;

	// Painted share inside the masks at which painting counts as finished.
	[SerializeField]
	public float _finishPercentage = 0.6f;

	[SerializeField]
	protected CallbackType.UnityEventF _onPaintPercentage = new CallbackType.UnityEventF();

	[SerializeField]
	protected CallbackType.UnityEventV _onPaintFinish = new CallbackType.UnityEventV();

	// True when the tool becomes usable (selected or held), false when it stops.
	[SerializeField]
	protected ScribbleToolEventWithBool _onPaintProgressShow = new ScribbleToolEventWithBool();

	#endregion

	#region Public Properties

	public CallbackType.UnityEventF OnPaintPercentage { get { return _onPaintPercentage; } }
	public CallbackType.UnityEventV OnPaintFinish { get { return _onPaintFinish; } }
	public ScribbleToolEventWithBool OnPaintProgressShow { get { return _onPaintProgressShow; } }

	public float PaintPercentage { get { return _paintPercentage; } }
	/// <summary> Whether the share has passed the threshold since the last ResetPainterChecker. </summary>
	public bool IsPaintFinished { get { return _isPaintFinished; } }

	#endregion

	#region Protected Fields

	// Pointer input is ignored while true.
	protected bool _isStopFingerTouch = false;
	protected bool _hasPlayVODone = false;

	#endregion

	#region Private Fields

	private bool _isPressOnTool = false;
	private bool _isPainting = false;
	private bool _isProgressShow = false;
	private bool _isPaintFinished = false;
	private float _paintPercentage = 0.0f;
	private Vector3 _lastPaintPoint;
	private Vector3 _fingerScale = Vector3.one;

	#endregion

	#region Unity's Common Func.

	protected virtual void Start ()
	{
		if (_finger)
		{
			_fingerScale = _finger.transform.localScale;
		}
	}

	void Update ()
	{
		bool isActive = IsToolActive ();
		if (isActive != _isProgressShow)
		{
			_isProgressShow = isActive;
			_onPaintProgressShow.Invoke (isActive);
		}

		if (Input.GetMouseButtonDown (0))
		{
			// In click mode a press on the tool itself is a click, not paint.
			bool isPressOk = _scribbleMode == ScribbleMode.DragTool ? _isPressOnTool : !_isPressOnTool;
			if (isActive && isPressOk && !_isStopFingerTouch)
			{
				_isPainting = true;
				_lastPaintPoint = GetPaintPoint ();
				PaintLine (_lastPaintPoint, _lastPaintPoint);
				MouseButtonDownAction ();
			}
		}
		else if (_isPainting && Input.GetMouseButton (0))
		{
			if (!isActive || _isStopFingerTouch)
			{
				_isPainting = false;
			}
			else
			{
				Vector3 point = GetPaintPoint ();
				if (point != _lastPaintPoint)
				{
					PaintLine (_lastPaintPoint, point);
					_lastPaintPoint = point;
					MouseButtonMovingAction ();
				}
			}
		}
		else if (_isPainting)
		{
			_isPainting = false;
			MouseButtonUpAction ();
		}

		if (!Input.GetMouseButton (0))
		{
			_isPressOnTool = false;
		}
	}

	#endregion

	#region Handler Func.

	public void OnPointerDown (PointerEventData eventData)
	{
		_isPressOnTool = true;
	}

	public void OnPointerClick (PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}
		ClickAction ();
	}

	// Select on the first click, deselect on the second.
	protected virtual void ClickAction ()
	{
		if (_scribbleMode == ScribbleMode.DragTool)
		{
			return;
		}

		if (this != BaseTool._currentTool)
		{
			if (null != BaseTool._currentTool)
			{
				BaseTool._currentTool.ResetAnim ();
			}
			BaseTool._currentTool = this;
			ShowFinger (true);
		}
		else
		{
			BaseTool._currentTool = null;
			_isPainting = false;
			HideFinger (null, true);
		}
	}

	protected virtual void MouseButtonDownAction ()
	{
		// The guide is not needed once painting starts.
		HideFinger (null, true);
	}

	protected virtual void MouseButtonMovingAction ()
	{
	}

	protected virtual void MouseButtonUpAction ()
	{
	}

	#endregion

	#region Public Func.

	// A click on the tool from code.
	public void TriggerClickTool ()
	{
		ClickAction ();
	}

	public override void ResetAnim ()
	{
		_isPainting = false;
		HideFinger (null, false);
	}

	/// <summary>
	/// Clears every painter and the finish check.
	/// </summary>
	public void ResetPainter ()
	{
		for (int i = 0; i < _arrayPainter.Length; i++)
		{
			if (_arrayPainter[i])
			{
				_arrayPainter[i].ClearCanvas ();
			}
		}
		ResetPainterChecker ();
	}

	/// <summary>
	/// Lets painting finish again, e.g. after the canvases were cleared.
	/// </summary>
	public void ResetPainterChecker ()
	{
		_isPaintFinished = false;
		_paintPercentage = 0.0f;
	}

	#endregion

	#region Protected Func.

	protected void InitPainter (RenderTexturePainter painter)
	{
		if (painter)
		{
			painter.Init ();
		}
	}

	protected void ShowFinger (bool isAnim)
	{
		if (!_finger)
		{
			return;
		}

		Transform fingerTF = _finger.transform;
		fingerTF.DOKill ();
		_finger.SetActive (true);
		fingerTF.localScale = _fingerScale;
		if (isAnim)
		{
			fingerTF.localScale = Vector3.zero;
			fingerTF.DOScale (_fingerScale, 0.3f);
		}
	}

	// The callback runs once the finger is hidden (at once when it is not shown or isAnim is false).
	protected void HideFinger (CallbackType.CallbackV callback, bool isAnim)
	{
		if (!_finger || !_finger.activeSelf || !isAnim)
		{
			if (_finger)
			{
				_finger.transform.DOKill ();
				_finger.SetActive (false);
				_finger.transform.localScale = _fingerScale;
			}
			if (null != callback)
			{
				callback ();
			}
			return;
		}

		Transform fingerTF = _finger.transform;
		fingerTF.DOKill ();
		fingerTF.DOScale (Vector3.zero, 0.3f).OnComplete (() => {

			_finger.SetActive (false);
			fingerTF.localScale = _fingerScale;
			if (null != callback)
			{
				callback ();
			}
		});
	}

	#endregion

	#region Private Func.

	private bool IsToolActive ()
	{
		if (_scribbleMode == ScribbleMode.DragTool)
		{
			return _isPressOnTool;
		}
		return this == BaseTool._currentTool;
	}

	// Drag mode paints at the tool's point, click mode under the pointer.
	private Vector3 GetPaintPoint ()
	{
		if (_scribbleMode == ScribbleMode.DragTool)
		{
			return transform.position;
		}
		return Camera.main.ScreenToWorldPoint (Input.mousePosition);
	}

	private void PaintLine (Vector3 from, Vector3 to)
	{
		for (int i = 0; i < _arrayPainter.Length; i++)
		{
			if (_arrayPainter[i])
			{
				_arrayPainter[i].PaintLine (from, to);
			}
		}
		UpdatePaintPercentage ();
	}

	private void UpdatePaintPercentage ()
	{
		int paintedAll = 0;
		int totalAll = 0;
		for (int i = 0; i < _arrayPainter.Length; i++)
		{
			if (_arrayPainter[i])
			{
				int painted, total;
				_arrayPainter[i].GetPaintedPixels (out painted, out total);
				paintedAll += painted;
				totalAll += total;
			}
		}
		_paintPercentage = totalAll > 0 ? (float)paintedAll / totalAll : 0.0f;
		_onPaintPercentage.Invoke (_paintPercentage);

		if (_isPaintFinished || _paintPercentage < _finishPercentage)
		{
			return;
		}

		_isPaintFinished = true;
		if (_voDone && !_hasPlayVODone)
		{
			AudioManager.Instance.PlaySoundEffect (_voDone, 1.0f);
			_hasPlayVODone = true;
		}
		_onPaintFinish.Invoke ();
	}

	#endregion
}
