/*
 * Moves this GameObject in world space so it follows the pointer while dragged, optionally clamped
 * to a rectangle. Pointer-down and begin-drag clear _hasMove, each drag step sets it once the
 * object leaves its start position by more than _detectMoveDistance on either axis, and end-drag
 * and pointer-up pass it to listeners so they can tell a tap from a real drag. Positions come from
 * Camera.main and Input.mousePosition rather than from the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Events;

[RequireComponent(typeof(BoxCollider2D))]
public class DragSprite : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IEndDragHandler
{
    private Vector3 _positionStart;
    private Vector3 _mouseOffset;
    private float _zDistanceToCamera;
    private bool _hasMove;

    /// <summary>
    /// Left at Rect.zero, no clamping is done; any other value limits x and y in world units.
    /// </summary>
    public Rect _rectLimit = Rect.zero;
    public bool _isCheckCollision = true;
    /// <summary>
    /// Per-axis world-unit threshold that the drag must exceed before _hasMove becomes true.
    /// </summary>
    public float _detectMoveDistance;


    [SerializeField]
    protected UnityEvent _onBeginDragHandler = new UnityEvent();
    [SerializeField]
    protected UnityEvent _onDragHandler = new UnityEvent();
    [SerializeField]
    protected DragSpriteEventWithBool _onEndDragHandler = new DragSpriteEventWithBool();
    [SerializeField]
    protected UnityEvent _onPointerDownHandler = new UnityEvent();
    [SerializeField]
    protected DragSpriteEventWithBool _onPointerUpHandler = new DragSpriteEventWithBool();

    #region Handler all event interface group
    /// <summary>
    /// Zero, one or more listeners, which are called when drag begin.
    /// </summary>
    public UnityEvent OnBeginDragHandler { get { return this._onBeginDragHandler; } }

    /// <summary>
    /// Zero, one or more listeners, which are called during dragging.
    /// </summary>
    public UnityEvent OnDragHandler { get { return this._onDragHandler; } }

    /// <summary>
    /// Zero, one or more listeners, which are called when drag end.
    /// </summary>
    public DragSpriteEventWithBool OnEndDragHandler { get { return this._onEndDragHandler; } }

    /// <summary>
    /// Zero, one or more listeners, which are called when pointer down.
    /// </summary>
    public UnityEvent OnPointerDownHandler { get { return this._onPointerDownHandler; } }

    /// <summary>
    /// Zero, one or more listeners, which are called when pointer up.
    /// </summary>
    public DragSpriteEventWithBool OnPointerUpHandler { get { return this._onPointerUpHandler; } }
    #endregion


    void Start()
    {

    }

    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _hasMove = false;
        _positionStart = this.transform.position;
        // Depth passed to ScreenToWorldPoint so the pointer maps onto the sprite's own plane, e.g.
        // sprite z 0 and camera z -10 give 10.
        _zDistanceToCamera = Mathf.Abs(_positionStart.z - Camera.main.transform.position.z);
        // Keeps the grab point under the pointer: grabbing 0.5 right of the pivot stores an x
        // offset of -0.5, so the sprite does not jump.
        _mouseOffset = _positionStart - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera));
        OnBeginDragHandler.Invoke();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Ignores drag steps while more than one finger touches the screen.
        if (Input.touchCount > 1) return;
        this.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _zDistanceToCamera)) + _mouseOffset;

        // Example: rect x -2, y -1, width 4, height 2 and a position of (3, 0.5) is clamped to (2,
        // 0.5).
        if (Rect.zero != _rectLimit)
        {
            Vector3 position = this.transform.position;
            if (position.x < _rectLimit.xMin)
                position.x = _rectLimit.xMin;

            if (position.x > _rectLimit.xMax)
                position.x = _rectLimit.xMax;

            if (position.y < _rectLimit.yMin)
                position.y = _rectLimit.yMin;

            if (position.y > _rectLimit.yMax)
                position.y = _rectLimit.yMax;

            this.transform.position = position;
        }

        // Measured after clamping; with a threshold of 0.1, moving x from 0 to 0.15 sets the flag,
        // which then stays true until the next pointer-down or begin-drag.
        if (Mathf.Abs(this.transform.position.x - _positionStart.x) > _detectMoveDistance || Mathf.Abs(this.transform.position.y - _positionStart.y) > _detectMoveDistance)
        {
            _hasMove = true;
        }

        OnDragHandler.Invoke();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnEndDragHandler.Invoke(_hasMove);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Reset here so a plain tap with no drag reports false on pointer-up.
        _hasMove = false;
        OnPointerDownHandler.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnPointerUpHandler.Invoke(_hasMove);
    }

    /// <summary>
    /// Serializable so the bool event shows up in the Inspector.
    /// </summary>
    [Serializable]
    public class DragSpriteEventWithBool : UnityEvent<bool> { }
}
