/*
 * Scrolls a map panel along one axis within clamped bounds and lets the player drag it or tap
 * level entries to enter a level. Init sets each entry's locked, ready or passed look from MapData
 * and computes the scroll limits; StartScrollAnim then plays an intro pan to the next entry and
 * turns touch on when it finishes. Drag callbacks move the panel, and a release that moved less
 * than the threshold is handled as a tap, which hit-tests the entries. A tap on an unlocked entry
 * zooms the panel and loads that level's scene; in BUTTON mode a player marker first walks along a
 * path of walk points.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using static CallbackType;

/// <summary>
/// Touch handling is off from Init until the StartScrollAnim sequence ends, so Init must run before
/// StartScrollAnim.
/// </summary>
public class MapScrollView : MonoBehaviour,  IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler
{
    [Header("View Info")]
    public MapUI _uiController;
    public CanvasScaler _canvasScaler;
    public RectTransform _view;
	public SCROLL_ORIENTATION _scrollOrientation = SCROLL_ORIENTATION.HORIZONTAL;
	public enum SCROLL_ORIENTATION{ HORIZONTAL, VERTICAL }

    Vector2 _verticalLimit = Vector2.zero; //max/min - y軸值
    Vector2 _verticalLimitAfterScale = Vector2.zero; //縮放後 - y軸值
    Vector2 _markViewPos;
    float _focusScale = 2f;

    /// <summary>
    /// Same layout as the vertical limits: x is the upper bound and y the lower, as passed to
    /// Mathf.Clamp(value, y, x).
    /// </summary>
    Vector2 _horizontalLimit = Vector2.zero;
    Vector2 _horizontalLimitAfterScale = Vector2.zero;

    //觸碰
    Vector3 _touchPosBegin = Vector3.zero;
    bool _isTouchEnabled = true;
    bool _isActionMove = false;
    bool _isDragging = false;
    /// <summary>
    /// Multiplies world-space pointer movement into anchored-position units; a world delta of 1.5
    /// moves the panel 150 units.
    /// </summary>
    float _moveScale = 100f;

    bool _enteringLevel = false;

    public RectTransform _player;
    public RectTransform _walkPointParent;

    [Header("Entry")]
    public RectTransform[] _arrayLevel;
    public bool _hasShop = false;

    [Header("Tip")]
    public RectTransform _tip;
    public ParticleSystem _tapParticle;
    public AudioClip _tapSoundEffect;

    [Header("Tap Type")]
    public TAP_TYPE _tapType = TAP_TYPE.AREA;
	public enum TAP_TYPE{ BUTTON, AREA }

    List<Vector2> _listWalkPoint = new List<Vector2>();
    /// <summary>
    /// Indexed by 1-based level number minus one to get the walk point index the player walks to
    /// for that level.
    /// </summary>
    int[] _arrayWalkPointEntry = new int[] { 0, 2, 4, 5, 7, 9, 12 };

	public enum LEVEL_STATE{ LOCK, READY, PASSED }

	/// <summary>
	/// Index of the entry that StartScrollAnim highlights; stays -1 when PassedLevelIndex is
	/// outside the entry array.
	/// </summary>
	int _hlEntryIndex = -1;

    //事件
    [SerializeField]
    protected UnityEventV _onClickShop = new UnityEventV(); //進入商店
    public UnityEventV OnClickShop { get { return _onClickShop; } }

    //----Function

    #region -- CheckTouchEnabled 檢查觸控事件-功能是否啟用 --
    bool CheckTouchEnabled()
    {
        // Rejects input during a level transition, before the intro finishes, and whenever more
        // than one finger is down.
        if (_enteringLevel)
            return false;

        if (!_isTouchEnabled)
            return false;

        if (Input.touchCount > 1)
            return false;

        return true;
    }
    #endregion

    #region -- InitViewSizeInfo 初始化顯示範圍資訊 --
    void InitViewSizeInfo()
    {
        //面版顯示範圍 = 自身大小的資訊
        //可滑動範圍 = 需滿足 : 當面板移到最左時, 面板最左邊座標需與畫面最左邊座標相同; 當面板移到最右時, 面板最右邊座標需與畫面最右緣座標相同

        Vector2 screenSize = _canvasScaler.referenceResolution;
        Vector2 viewHalfSize = new Vector2(_view.sizeDelta.x / 2, _view.sizeDelta.y / 2);
        // Visible half-size in reference units: x scales the reference height by the screen aspect
        // and y scales the reference width by the inverse aspect. With reference 1920x1080 on a
        // 1920x1080 screen, x is 1080/1080*1920/2 = 960.
        Vector2 thisHalfSize = new Vector2( screenSize.y / Screen.height * Screen.width / 2, screenSize.x / Screen.width * Screen.height / 2);

        // A panel 4000 wide (half 2000) with a visible half-width of 960 gives limits (1040,
        // -1040), so either panel edge can reach but never pass the screen edge.
        _horizontalLimit = new Vector2(viewHalfSize.x - thisHalfSize.x, thisHalfSize.x - viewHalfSize.x);
        // Same bounds for the zoomed panel: at scale 2 that example becomes (3040, -3040), which
        // ChangeScene clamps against.
        _horizontalLimitAfterScale = new Vector2(viewHalfSize.x * _focusScale - thisHalfSize.x, thisHalfSize.x - viewHalfSize.x * _focusScale);

        _verticalLimit = new Vector2(viewHalfSize.y - thisHalfSize.y, thisHalfSize.y - viewHalfSize.y);
        _verticalLimitAfterScale = new Vector2(viewHalfSize.y * _focusScale - thisHalfSize.y, thisHalfSize.y - viewHalfSize.y * _focusScale);

		// The panel starts at its lower bound; StartScrollAnim then pans it to the upper bound
		// first.
		if( _scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL )
			_view.anchoredPosition = new Vector2(_horizontalLimit.y, 0);
		else
			_view.anchoredPosition = new Vector2(0, _verticalLimit.y);
    }
    #endregion

    #region -- HideTapArea 隱藏點擊區域 --
    void HideTapArea()
    {
        for (int i = 0; i < _arrayLevel.Length; i++)
        {
            RectTransform level = _arrayLevel[i];

            // Each entry needs a "TapArea" child with an Image; its colour is cleared so the area
            // stays invisible but still keeps its rect for hit tests.
            Image tapArea = level.Find("TapArea").GetComponent<Image>();
            tapArea.color = Color.clear;
        }
    }
    #endregion

    #region -- InitWalkPoint 初始化玩家動畫路徑點 --
    void InitWalkPoint()
    {
        _listWalkPoint.Clear();

        for (int i = 0; i < _walkPointParent.childCount; i++)
        {
            _listWalkPoint.Add(_walkPointParent.GetChild(i).GetComponent<RectTransform>().anchoredPosition);
        }

        // CurrentLevelIndex here indexes walk points, which is the value WalkToEntry stores back
        // after a walk.
        _player.anchoredPosition = _listWalkPoint[MapData.Instance.CurrentLevelIndex];
    }
    #endregion

    public void Init()
    {
        _isTouchEnabled = false;
		_enteringLevel = false;

        if (_tapType == TAP_TYPE.AREA)
        {
            HideTapArea();
        }
        else if (_tapType == TAP_TYPE.BUTTON)
        {
            InitWalkPoint();
        }

        InitViewSizeInfo();

        //關卡狀態
        _hlEntryIndex = -1;
        for (int i = 0; i < _arrayLevel.Length; i++)
        {
            LEVEL_STATE state = LEVEL_STATE.LOCK;
            // Entries below PassedLevelIndex are passed, the one at it is the next playable entry,
            // and the rest are locked; the next entry is drawn locked until StartScrollAnim fades
            // it to READY.
            if (i < MapData.Instance.PassedLevelIndex)
            {
                state = LEVEL_STATE.PASSED;
            }
            else if (i == MapData.Instance.PassedLevelIndex)
            {
                _hlEntryIndex = i;
            }

            EnableLevel(i, state);
        }
    }

    public void StartScrollAnim(CallbackV callback = null)
    {
        // nextIndex - 1 equals PassedLevelIndex, so the focus target is the same entry Init stored
        // in _hlEntryIndex.
        int nextIndex = MapData.Instance.PassedLevelIndex + 1;
        float focusPosX = 0f;
        if (_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL)
        {
            if (nextIndex > 0 && nextIndex <= _arrayLevel.Length)
            {
                // Negating the entry position plus its "TipPos" offset gives the panel position
                // that brings that point to the centre of the view.
                focusPosX = -_arrayLevel[nextIndex - 1].anchoredPosition.x;
                focusPosX += -_arrayLevel[nextIndex - 1].Find("TipPos").GetComponent<RectTransform>().anchoredPosition.x;
            }
            else
            {
                // With no valid entry the focus target equals the pan's end point, so the focus
                // move takes zero time.
                focusPosX = _horizontalLimit.x;
            }
        }
        else
        {
            if (nextIndex > 0 && nextIndex <= _arrayLevel.Length)
            {
                focusPosX = -_arrayLevel[nextIndex - 1].anchoredPosition.y;
                focusPosX += -_arrayLevel[nextIndex - 1].Find("TipPos").GetComponent<RectTransform>().anchoredPosition.y;
            }
            else
            {
                focusPosX = _verticalLimit.x;
            }
        }


        float speed = 300f;
        float startMoveTime = 0f;
        float focusMoveTime = 0f;
        Vector2 viewPosStart = Vector2.zero;
        Vector2 viewPosFocus = Vector2.zero;
        if (_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL)
        {
            // Duration is span over speed: limits (1040, -1040) give 2080 / 500 = 4.16 s
            // horizontally, while the vertical branch divides by 300.
            startMoveTime = Mathf.Abs(_horizontalLimit.x - _horizontalLimit.y) / (speed + 200f);

            focusPosX = Mathf.Clamp(focusPosX, _horizontalLimit.y, _horizontalLimit.x);
            focusMoveTime = Mathf.Abs(focusPosX - _horizontalLimit.x) / speed;

            viewPosStart = new Vector2(_horizontalLimit.x, 0f);
            viewPosFocus = new Vector2(focusPosX, 0f);
        }
        else
        {
            startMoveTime = Mathf.Abs(_verticalLimit.x - _verticalLimit.y) / (speed);

            focusPosX = Mathf.Clamp(focusPosX, _verticalLimit.y, _verticalLimit.x);
            focusMoveTime = Mathf.Abs(focusPosX - _verticalLimit.x) / speed;

            viewPosStart = new Vector2(0f, _verticalLimit.x);
            viewPosFocus = new Vector2(0f, focusPosX);
        }

        Sequence moveSequence = DOTween.Sequence();
        moveSequence.Append(_view.DOAnchorPos(viewPosStart, startMoveTime).SetEase(Ease.Linear));
        moveSequence.AppendInterval(1);
        moveSequence.Append(_view.DOAnchorPos(viewPosFocus, focusMoveTime).SetEase(Ease.Linear));
        // The highlight, entry particle and later the tip are added only when an entry was found
        // in Init; the final callback that enables touch runs either way.
        if (_hlEntryIndex >= 0 && _hlEntryIndex < _arrayLevel.Length)
        {
            RectTransform level = _arrayLevel[_hlEntryIndex];
            moveSequence.AppendCallback(() =>
            {
                EnableLevel(_hlEntryIndex, LEVEL_STATE.READY, 1);
                PlayShowEntryParticle(level);
            });
            moveSequence.AppendInterval(2);
            moveSequence.AppendCallback(() =>
            {
                ShowTipEntry(level);
                if (_tapType == TAP_TYPE.BUTTON)
                {
                    PlayTipEntryParticle(level, true);
                }
            });
        }
        moveSequence.AppendCallback(() =>
        {
            if (callback != null)
                callback();
            _isTouchEnabled = true;
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!CheckTouchEnabled())
            return;

        _isDragging = true;
        _isActionMove = false;

        // Kills any glide or intro tween still moving the panel so the drag starts from where the
        // panel currently sits.
        _view.DOKill();
        _markViewPos = _view.anchoredPosition;
        _touchPosBegin = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!CheckTouchEnabled())
            return;

        Vector3 touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        Vector2 viewPos = CheckDragPos(touchPoint, 1f);
        _view.anchoredPosition = viewPos;

        bool isMove = false;
        if (_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL)
        {
            // Once the panel has moved more than 30 units from its drag start, the release is
            // handled as a scroll; the flag is not reset if the pointer comes back.
            isMove = Mathf.Abs(_view.anchoredPosition.x - _markViewPos.x) > 30;
        }
        else
        {
            isMove = Mathf.Abs(_view.anchoredPosition.y - _markViewPos.y) > 30;
        }
        if (isMove)
        {
            _isActionMove = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!CheckTouchEnabled())
            return;

        _isDragging = false;

        Vector3 touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        if (_isActionMove)
        {
            _isActionMove = false;

            // Factor 2 doubles the drag offset for the glide target, so the panel keeps travelling
            // past the release point before easing out.
            Vector2 viewPos = CheckDragPos(touchPoint, 2f);
            _view.DOAnchorPos(viewPos, 1.5f).SetEase(Ease.OutSine);
        }
        else //點擊時, chest點擊區
        {
            // A drag that stayed within the threshold is treated as a tap; on a hit, touch stays
            // off until the level flow re-enables it.
            if (CheckTapEntry(touchPoint))
            {
                _isTouchEnabled = false;
            }
        }
    }

    Vector2 CheckDragPos(Vector3 touchPos, float factor)
    {
        float checkPosX = 0f;
        float checkPosY = 0f;

        if (_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL)
        {
            // The offset is measured from the drag-start pointer position and added to the panel
            // position stored at drag start, so repeated calls don't accumulate error.
            checkPosX = _markViewPos.x + (touchPos.x - _touchPosBegin.x) * _moveScale * factor;
            checkPosX = Mathf.Clamp(checkPosX, _horizontalLimit.y, _horizontalLimit.x);
        }
        else
        {
            checkPosY = _markViewPos.y + (touchPos.y - _touchPosBegin.y) * _moveScale * factor;
            checkPosY = Mathf.Clamp(checkPosY, _verticalLimit.y, _verticalLimit.x);
        }

        // The other axis is always returned as 0, which pins the panel on that axis while
        // dragging.
        return new Vector2(checkPosX, checkPosY);
    }

    bool CheckTapEntry(Vector3 touchPoint)
    {
        for (int i = 0; i < _arrayLevel.Length; i++)
        {
            RectTransform level = _arrayLevel[i];

            RectTransform chestTapArea;
            if (_tapType == TAP_TYPE.BUTTON)
            {
                // BUTTON mode hit-tests each entry's "Spot" child and AREA mode its "TapArea"
                // child.
                chestTapArea = level.Find("Spot").GetComponent<RectTransform>();
            }
            else if (_tapType == TAP_TYPE.AREA)
            {
                chestTapArea = level.Find("TapArea").GetComponent<RectTransform>();
            }
            else
            {
                continue;
            }

            // The first entry in array order whose area contains the point and is not locked wins;
            // a locked entry that overlaps a point lets later entries still be checked.
            bool isHitTapArea = CheckHitTapArea(chestTapArea, touchPoint);
            if (isHitTapArea)
            {
                if (i > MapData.Instance.PassedLevelIndex)
                    continue;

                HideTip();
                
                AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_ITEM_SELECT);

				_enteringLevel = true;

				// Levels are passed on as 1-based numbers, which ChangeScene and WalkToEntry
				// subtract one from.
				int levelIndex = i + 1;
                if (_tapType == TAP_TYPE.BUTTON)
                {
                    WalkToEntry(levelIndex, () =>
                    {
                        ChangeScene(levelIndex);
                    });
                }
                else if (_tapType == TAP_TYPE.AREA)
                {
                    // AREA mode writes the level number straight to CurrentLevelIndex; BUTTON mode
                    // stores a walk point index instead, after walking.
                    MapData.Instance.CurrentLevelIndex = levelIndex;
                    ChangeScene(levelIndex);
                }

                return true;
            }
        }
        return false;
    }

    bool CheckHitTapArea(RectTransform tapArea, Vector3 touchPoint)
    {
        Vector2 size = tapArea.sizeDelta;

        float halfWidth = size.x / 2f;
        float halfHeight = size.y / 2f;

        // The touch point is moved into the area's local space and tested against a box of half
        // its sizeDelta around the local origin; edges count as hits.
        Vector3 dragPos_tapArea = tapArea.transform.InverseTransformPoint(touchPoint);
        if (dragPos_tapArea.x < -halfWidth || dragPos_tapArea.x > halfWidth || dragPos_tapArea.y < -halfHeight || dragPos_tapArea.y > halfHeight)
        {
            return false;
        }

        return true;
    }

    string[] arrayLevelName = new string[] {
        "SceneHairDesign",
        "SceneMakeup",
        "SceneNecklaceDesign",
        "SceneShoeDesign",
        "SceneFittingRoom",
        "SceneStageDesign",
        "ScenePhotographic"
    };
    void ChangeScene(int levelIndex)
    {
        _uiController.ShowBlockView();

		Vector3 markScale = _view.transform.localScale;
		Vector2 markPos = _view.anchoredPosition;

        // Multiplying the position by the zoom scale keeps the same content under the view centre
        // when the panel scales up. For example, x -500 becomes -1000, clamped to the zoomed
        // limits.
        float toPosX = Mathf.Clamp(markPos.x * _focusScale, _horizontalLimitAfterScale.y, _horizontalLimitAfterScale.x);
        float toPosY = Mathf.Clamp(markPos.y * _focusScale, _verticalLimitAfterScale.y, _verticalLimitAfterScale.x);
        Vector2 toPos = new Vector2(toPosX, toPosY);

		Sequence moveSequence = DOTween.Sequence();
        moveSequence.AppendCallback(() =>
        {
            _tapParticle.Play();
            AudioManager.Instance.PlaySoundEffect(_tapSoundEffect);
        });
        moveSequence.Append(_view.DOAnchorPos(toPos, 2));
		moveSequence.Join(_view.transform.DOScale(new Vector3(_focusScale, _focusScale, 1), 2));
        // A level number of 100 takes the shop path: the shop event fires at full zoom, then the
        // panel returns to its stored position and scale and input is restored.
        if (levelIndex == 100)
        {
            moveSequence.AppendCallback(() =>
            {
                OnClickShop.Invoke();
            });
            moveSequence.Append(_view.DOAnchorPos(markPos, 2));
            moveSequence.Join(_view.transform.DOScale(markScale, 2));
            moveSequence.AppendCallback(() =>
            {
                _isTouchEnabled = true;
                _uiController.HideBlockView();
            });
        }
        else
        {
            moveSequence.AppendInterval(1);
            moveSequence.AppendCallback(() =>
            {
                Loading loading = Instantiate(Resources.Load<Loading>("LoadingCustom"));
                // Level numbers 1 to 7 select from arrayLevelName; the Loading instance is given
                // the scene name after it is created.
                loading._nextSceneName = string.Format(arrayLevelName[levelIndex - 1]);
            });
        }
    }

    #region -- OnPointerDown --
    public void OnPointerDown(PointerEventData eventData)
    {
        // Only checks the touch gate; presses do nothing on their own.
        if (!CheckTouchEnabled())
            return;
    }
    #endregion

    #region -- OnPointerUp --
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!CheckTouchEnabled())
            return;

        // A tap with no drag is handled here; once a drag has begun, the release is left to
        // OnEndDrag.
        if (_isDragging)
            return;

        Vector3 touchPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));

        if (CheckTapEntry(touchPoint))
        {
            _isTouchEnabled = false;
        }
    }
    #endregion

    void ChangeColor(RectTransform level, string targetName, Color color, float fadeTime)
    {
        Transform trans_target = level.Find(targetName);
        // A missing child or Image is skipped without error, so entries can lack some of the
        // tinted parts.
        if (null == trans_target)
            return;

        Image img_target = trans_target.GetComponent<Image>();
        if (null == img_target)
            return;

        // A fade time of 0 sets the colour at once; any other value tweens to it over that many
        // seconds.
        if (fadeTime == 0)
        {
            img_target.color = color;
        }
        else
        {
            img_target.DOColor(color, fadeTime);
        }
    }

    void ChangeSpineColor(RectTransform level, string targetName, Color color, float fadeTime)
    {
        Transform trans_target = level.Find(targetName);
        if (null == trans_target)
            return;

        // Same rules as ChangeColor, but for a Spine SkeletonGraphic child.
        SkeletonGraphic spineModel = trans_target.GetComponent<SkeletonGraphic>();
        if (null == spineModel)
            return;

        if (fadeTime == 0)
        {
            spineModel.color = color;
        }
        else
        {
            spineModel.DOColor(color, fadeTime);
        }
    }

    void EnableLevel(int levelIndex, LEVEL_STATE levelState, float fadeTime = 0)
    {
        // Out-of-range indices are ignored, which lets callers pass -1 without a check.
        if (levelIndex < 0 || levelIndex >= _arrayLevel.Length)
            return;
        RectTransform level = _arrayLevel[levelIndex];

        if (_tapType == TAP_TYPE.AREA)
        {
            Color color = Color.white;
            // In AREA mode only LOCK changes the look, dimming Bg, Front and Model; READY and
            // PASSED both stay white.
            if (levelState == LEVEL_STATE.LOCK)
            {
                color = new Color(0.31f, 0.31f, 0.31f, 1f);
            }
            ChangeColor(level, "Bg", color, fadeTime);
            ChangeColor(level, "Front", color, fadeTime);
            ChangeSpineColor(level, "Model", color, fadeTime);
        }
        else if (_tapType == TAP_TYPE.BUTTON)
        {
            Color color = Color.white;
            if (levelState == LEVEL_STATE.LOCK)
            {
                color = new Color32(143, 143, 143, 255);
            }
            else if (levelState == LEVEL_STATE.READY)
            {
                color = new Color32(100, 63, 251, 255);
            }
            else if (levelState == LEVEL_STATE.PASSED)
            {
                color = new Color32(251, 63, 129, 255);
            }

            // BUTTON mode requires a "Spot/Color" Image under every entry and gives each of the
            // three states its own colour.
            Image img_color = level.Find("Spot/Color").GetComponent<Image>();
            if (fadeTime == 0)
            {
                img_color.color = color;
            }
            else
            {
                img_color.DOColor(color, fadeTime);
            }
        }
    }

    #region -- PlayShowEntryParticle 播放解鎖進入關卡icon的特效 --
    public ParticleSystem _showEntryParticle;
    void PlayShowEntryParticle(RectTransform level)
    {
        RectTransform spot = null;

        if (_tapType == TAP_TYPE.BUTTON)
        {
            spot = level.Find("Spot").GetComponent<RectTransform>();
        }
        else if (_tapType == TAP_TYPE.AREA)
        {
            spot = level.Find("TipPos").GetComponent<RectTransform>();
        }
        else
        {
            return;
        }
        
        // One shared particle system is moved to the entry's anchor point in world space before
        // playing.
        _showEntryParticle.GetComponent<RectTransform>().position = spot.position;
        _showEntryParticle.Play();
        AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY);
    }
    #endregion

    #region -- PlayTipEntryParticle 播放解鎖進入關卡icon的特效中的提示特效 --
    public ParticleSystem _tipEntryParticle;
    Sequence _tipEntrySequnece;
    void PlayTipEntryParticle(RectTransform level, bool isPlay)
    {
        // Any earlier looping tip sequence is killed first, so at most one runs; isPlay false only
        // stops it, and level may then be null.
        if (_tipEntrySequnece != null)
        {
            _tipEntrySequnece.Kill(false);
        }

        if (!isPlay)
            return;

        RectTransform spot = level.Find("Spot").GetComponent<RectTransform>();
        _tipEntryParticle.GetComponent<RectTransform>().position = spot.position;

        _tipEntrySequnece = DOTween.Sequence();
        _tipEntrySequnece.AppendCallback(() =>
        {
            _tipEntryParticle.Play();
            AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY);
        });
        _tipEntrySequnece.AppendInterval(4);

        // Loops forever: the particle and sound replay every 4 seconds until the sequence is
        // killed.
        _tipEntrySequnece.SetLoops(-1, LoopType.Restart);
    }
    #endregion

    #region -- ShowTip 開啟Tip --
    void ShowTipEntry(RectTransform level)
    {
        RectTransform spot = null;

        if (_tapType == TAP_TYPE.BUTTON)
        {
            spot = level.Find("Spot").GetComponent<RectTransform>();
        }
        else if (_tapType == TAP_TYPE.AREA)
        {
            spot = level.Find("TipPos").GetComponent<RectTransform>();
        }
        else
        {
            return;
        }

        _tip.GetComponent<Image>().enabled = true;

        // Killing first stops the previous bobbing loop, which would otherwise keep tweening from
        // the old position.
        _tip.DOKill();
        // The offset is in world units, placing the tip beside the entry's anchor.
        Vector3 tipPos = spot.position + new Vector3(0.2f, -0.15f, 0);
        _tip.position = tipPos;

        Vector2 anchoredPos = _tip.anchoredPosition;
        // Bobs 20 units right and down from the placed position and back, every 0.5 s each way.
        _tip.DOAnchorPos(anchoredPos + new Vector2(20, -20), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    #endregion
    #region -- HideTip --
    void HideTip()
    {
        _tip.GetComponent<Image>().enabled = false;

        _tip.DOKill();
    }
    #endregion

    #region -- WalkToEntry --
    void WalkToEntry(int levelIndex, CallbackV callback)
    {
        // If the mapped walk point is past the available points, the callback runs at once with no
        // walk and CurrentLevelIndex unchanged.
        int toWalkPointIndex = _arrayWalkPointEntry[levelIndex - 1];
        if (toWalkPointIndex >= _listWalkPoint.Count)
        {
            callback();
            return;
        }
        
        if (_tapType == TAP_TYPE.BUTTON)
        {
            PlayTipEntryParticle(null, false);
        }

        float checkPos = 0f;
        if (_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL)
        {
            // Centres the view on the player before walking, clamped to the scroll limits.
            checkPos = -_player.anchoredPosition.x;
            checkPos = Mathf.Clamp(checkPos, _horizontalLimit.y, _horizontalLimit.x);
        }
        else
        {
            checkPos = -_player.anchoredPosition.y;
            checkPos = Mathf.Clamp(checkPos, _verticalLimit.y, _verticalLimit.x);
        }
        
        float moveSpeed = 300f;

        int total = MapData.Instance.CurrentLevelIndex;
        int toIndex = toWalkPointIndex;

        Vector2 nowPlayerPos = _player.anchoredPosition;
        Vector2 markViewPos = _view.anchoredPosition;

        Sequence moveSequence = DOTween.Sequence();
        moveSequence.Append(_scrollOrientation == SCROLL_ORIENTATION.HORIZONTAL ? _view.DOAnchorPosX(checkPos, 1) : _view.DOAnchorPosY(checkPos, 1));
        
        List<Vector2> listToPos = new List<Vector2>();
        List<float> listMoveTime = new List<float>();
        // Builds the path one walk point at a time from the current point towards the target, in
        // either direction; when they are equal no steps are added and the walk takes no time.
        if (total > toIndex)
        {
            for (int i = total - 1; i >= toIndex; i--)
            {
                Vector2 toPos = _listWalkPoint[i];

                Vector2 distance = toPos - nowPlayerPos;

                nowPlayerPos = toPos;

                // Step time is straight-line distance over speed: a step of (300, 400) is 500 /
                // 300, about 1.67 s.
                float moveTime = Mathf.Sqrt(Mathf.Pow(distance.x ,2) + Mathf.Pow(distance.y, 2)) / moveSpeed;
                
                listToPos.Add(toPos);
                listMoveTime.Add(moveTime);
            }
        }
        else if (total < toIndex)
        {
            for (int i = total + 1; i <= toIndex; i++)
            {
                Vector2 toPos = _listWalkPoint[i];

                Vector2 distance = toPos - nowPlayerPos;

                nowPlayerPos = toPos;

                float moveTime = Mathf.Sqrt(Mathf.Pow(distance.x, 2) + Mathf.Pow(distance.y, 2)) / moveSpeed;
                
                listToPos.Add(toPos);
                listMoveTime.Add(moveTime);
            }
        }

        moveSequence.AppendCallback(() =>
        {
            //鏡頭移動至終點
            float totalTime = 0;
            for (int i = 0; i < listToPos.Count; i++)
            {
                totalTime += listMoveTime[i];
            }

            // Started as a separate tween, so the view pans back to where it was before centring
            // while the player walks, over the summed walk time.
            _view.DOAnchorPos(markViewPos, totalTime).SetEase(Ease.Linear);
        });

        for (int i = 0; i < listToPos.Count; i++)
        {
            Vector2 toPos = listToPos[i];
            float moveTime = listMoveTime[i];

            moveSequence.Append(_player.DOAnchorPos(toPos, moveTime).SetEase(Ease.Linear));
        }
        moveSequence.AppendCallback(() =>
        {
            
            // Stores the walk point index, not the level number, so the next walk and
            // InitWalkPoint start from this point.
            MapData.Instance.CurrentLevelIndex = toWalkPointIndex;

            if (callback != null)
                callback();
        });
    }
    #endregion
}
