using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// FileName:BubbleTool.cs
/// Time:2026/12/13
/// Washes foam off: while the tool is held, its point (this transform's world position) erases
/// its painters. PaintPercentage is the share of the masks still covered; the clean-percentage
/// event gets the cleaned share (1 - PaintPercentage), and clean-done is raised once that share
/// passes the threshold (again after the foam has come back).
/// </summary>
public class BubbleTool : MonoBehaviour, IPointerDownHandler
{
	#region Inspector Settings, Set in editor.

	[SerializeField]
	public RenderTexturePainter[] _arrayPainter;

	// Cleaned share at which the washing is done.
	[SerializeField]
	public float _cleanDonePercentage = 0.9f;

	[SerializeField]
	protected CallbackType.UnityEventF _onCleanPercentage = new CallbackType.UnityEventF();

	[SerializeField]
	protected CallbackType.UnityEventV _onCleanDone = new CallbackType.UnityEventV();

	#endregion

	#region Public Properties

	public CallbackType.UnityEventF OnCleanPercentage { get { return _onCleanPercentage; } }
	public CallbackType.UnityEventV OnCleanDone { get { return _onCleanDone; } }

	// The share still covered by foam, as of the last wash.
	public float PaintPercentage { get { return _paintPercentage; } }

	#endregion

	#region Private Fields

	private bool _isPressed = false;
	private bool _isCleanDone = false;
	private float _paintPercentage = 0.0f;
	private Vector3 _lastPoint;

	#endregion

	#region Unity's Common Func.

	void Update ()
	{
		if (!_isPressed)
		{
			return;
		}

		if (!Input.GetMouseButton (0))
		{
			_isPressed = false;
			return;
		}

		Vector3 point = transform.position;
		int paintedAll = 0;
		int totalAll = 0;
		for (int i = 0; i < _arrayPainter.Length; i++)
		{
			RenderTexturePainter painter = _arrayPainter[i];
			if (!painter)
			{
				continue;
			}
			painter.EraseLine (_lastPoint, point);
			int painted, total;
			painter.GetPaintedPixels (out painted, out total);
			paintedAll += painted;
			totalAll += total;
		}
		_lastPoint = point;

		_paintPercentage = totalAll > 0 ? (float)paintedAll / totalAll : 0.0f;
		float cleanPercentage = 1.0f - _paintPercentage;
		_onCleanPercentage.Invoke (cleanPercentage);

		if (cleanPercentage < _cleanDonePercentage)
		{
			_isCleanDone = false;
		}
		else if (!_isCleanDone)
		{
			_isCleanDone = true;
			_onCleanDone.Invoke ();
		}
	}

	#endregion

	#region Handler Func.

	public void OnPointerDown (PointerEventData eventData)
	{
		_isPressed = true;
		_lastPoint = transform.position;
	}

	#endregion
}
