/*
 * Handles the hair curling tools: trigger callbacks from a CollisionTriggerTool pick which hair
 * SpriteRenderer is highlighted, and a drop handler moves that hair's curl state one level and
 * animates the dragged tool over it. The highlighted hair is kept in _currentHair, which the
 * trigger methods set, SetHairAnimShow clears, and CheckCurlHair or CheckStraightHair read when
 * the drag ends. The curl state is read from HairDesignData using the name of the hair's parent
 * object, and the change itself is handed to HairDesignHairChange.UpdateHairCurly. When that
 * reports completion, the hair's collider is rebuilt, the done effects play, the tool is returned
 * through ReleaseTool, and _onUpdateToolTarget is raised.
 */
using static CallbackType;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HairDesignCurly : MonoBehaviour
{
    /// <summary>
    /// Raised once a curl change has finished, in the same callback that starts the success
    /// particle and sound.
    /// </summary>
    public UnityEventV _onActionDone;
    /// <summary>
    /// Raised after the hair collider has been rebuilt and the tool put back, so listeners can
    /// refresh their trigger targets.
    /// </summary>
    public UnityEventV _onUpdateToolTarget;
    /// <summary>
    /// Raised by ReleaseTool each time the tool is let go, whether or not a curl change happened.
    /// </summary>
    public UnityEventV _onDone;

    public HairDesignHairChange _hairDesignHairChange;
    /// <summary>
    /// Must have a child named RightFront, because the dragged tool is reparented there while the
    /// curl animation plays.
    /// </summary>
    public RectTransform _hairCurlyToolView;

    public AudioClip _actionEffect;

    public ParticleSystem _actionDoneParticle;

    /// <summary>
    /// The hair currently highlighted under the tool, or null; the Check methods act only on this
    /// hair.
    /// </summary>
    private SpriteRenderer _currentHair;

    /// <summary>
    /// 通用卷发检碰撞函数
    /// </summary>
    private void OnAreaTrigger(CollisionTriggerTool tool, SpriteRenderer hair)
    {
        // Staying over the same hair keeps its running highlight tween instead of restarting it.
        if (_currentHair == hair)
        {
            return;
        }
        // Only one hair is highlighted at a time, so the previous one is reset first.
        if (null != _currentHair)
        {
            SetHairAnimShow(_currentHair, false);
        }
        _currentHair = hair;
        SetHairAnimShow(_currentHair, true);
    }

    /// <summary>
    /// 内卷碰撞检测
    /// </summary>
    public void OnCurlAreaTrigger(CollisionTriggerTool tool)
    {
        // Unity's object truthiness makes a missing or destroyed collider count as false here.
        if (false == tool.CurrentCollider)
        {
            return;
        }
        SpriteRenderer hair = tool.CurrentCollider.GetComponent<SpriteRenderer>();
        if (null == hair)
        {
            return;
        }
        // The curl state is keyed by the parent object's name, not by the sprite, so the parent's
        // name must be one that GetTypeByString recognises.
        string path = hair.transform.parent.gameObject.name;
        HairDesignData.HAIR_CURLY curl = SingletonKit<HairDesignData>.Instance.GetCurly(SingletonKit<HairDesignData>.Instance.GetTypeByString(path));
        // Hair that is already fully curled cannot be curled further, so any highlight is dropped
        // and no new hair is picked.
        if (curl == HairDesignData.HAIR_CURLY.CURL)
        {
            SetHairAnimShow(_currentHair, false);
            return;
        }
        OnAreaTrigger(tool, hair);
    }

    /// <summary>
    /// 外卷碰撞检测
    /// </summary>
    public void OnStraightAreaTrigger(CollisionTriggerTool tool)
    {
        if (false == tool.CurrentCollider)
        {
            return;
        }
        SpriteRenderer hair = tool.CurrentCollider.GetComponent<SpriteRenderer>();
        if (null == hair)
        {
            return;
        }
        string path = hair.transform.parent.gameObject.name;
        HairDesignData.HAIR_CURLY curl = SingletonKit<HairDesignData>.Instance.GetCurly(SingletonKit<HairDesignData>.Instance.GetTypeByString(path));
        // Straight hair cannot be straightened further, so this tool never highlights it.
        if (curl == HairDesignData.HAIR_CURLY.STRAIGHT)
        {
            SetHairAnimShow(_currentHair, false);
            return;
        }
        OnAreaTrigger(tool, hair);
    }

    /// <summary>
    /// Kills the hair's tweens without completing them and resets its colour to white. Showing then
    /// starts an endless linear white-to-gray pulse that takes one second each way.
    /// </summary>
    private void SetHairAnimShow(SpriteRenderer hair, bool isShow)
    {
        if (null == hair)
        {
            return;
        }
        hair.DOKill(false);
        hair.color = Color.white;
        if (false == isShow)
        {
            // Hiding any other hair leaves _currentHair untouched.
            if (hair == _currentHair)
            {
                _currentHair = null;
            }
            return;
        }
        hair.DOColor(Color.gray, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnAreaOutside()
    {
        if (null == _currentHair)
        {
            return;
        }
        SetHairAnimShow(_currentHair, false);
    }

    private void UpdateTriggerTool()
    {
        _onUpdateToolTarget.Invoke();
    }

    /// <summary>
    /// Applies one curling step to the highlighted hair when the tool is dropped: STRAIGHT becomes
    /// MIDDLE and MIDDLE becomes CURL. CURL, or no highlighted hair, just releases the tool.
    /// </summary>
    public void CheckCurlHair(UGUIDrag drag)
    {
        if (null == _currentHair)
        {
            ReleaseTool(drag);
            return;
        }
        // The hair and its parent are kept in locals because OnAreaOutside below clears
        // _currentHair before the animation callbacks run.
        SpriteRenderer hair = _currentHair;
        Transform hairParent = hair.transform.parent;
        string hairName = hairParent.gameObject.name;
        HairDesignData.HAIR_CURLY curlStart = SingletonKit<HairDesignData>.Instance.GetCurly(SingletonKit<HairDesignData>.Instance.GetTypeByString(hairName));
        HairDesignData.HAIR_CURLY curlEnd;
        if (curlStart == HairDesignData.HAIR_CURLY.STRAIGHT)
        {
            curlEnd = HairDesignData.HAIR_CURLY.MIDDLE;
        }
        else if (curlStart == HairDesignData.HAIR_CURLY.MIDDLE)
        {
            curlEnd = HairDesignData.HAIR_CURLY.CURL;
        }
        else
        {
            ReleaseTool(drag);
            return;
        }
        OnAreaOutside();
        RectTransform target = drag.dragTarget;
        // World position, scale and rotation are saved so the tool can be restored exactly after
        // the animation.
        Vector3 tPosition = target.position;
        Vector3 tScale = target.localScale;
        Quaternion tRotation = target.localRotation;
        RectTransform targetParent = target.parent.GetComponent<RectTransform>();
        // Reapplying the saved world position and scale after reparenting keeps the tool from
        // jumping, and anchoredPosition then gives the animation's base point in the new parent's
        // space.
        target.SetParent(_hairCurlyToolView.Find("RightFront"));
        target.position = tPosition;
        target.localScale = tScale;
        Vector2 predPostion = target.anchoredPosition;
        // For hair whose parent is named Back, the tool moves to a fixed anchored position instead
        // of staying where it was dropped.
        if (hairName == "Back")
        {
            predPostion = new Vector2(-57, -144);
        }

        int actionCount = 3;
        // Timeline: a 0.3 s wait, then a 0.5 s slide right by 20 while tilting to 30 degrees, then
        // three 1 s up-and-down strokes of 40 units, each starting with a sound. The hair update
        // therefore starts at 0.3 + 0.5 + 3 × 1 = 3.8 s.
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.3f);
        mySequence.Append(target.DOAnchorPos(predPostion + new Vector2(20, 0), 0.5f, false));
        mySequence.Join(target.DOLocalRotate(new Vector3(0, 0, 30), 0.5f, RotateMode.Fast));
        for (int i = 0; i < actionCount; ++i)
        {
            mySequence.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySoundEffect(_actionEffect);
            });
            mySequence.Append(target.DOAnchorPos(predPostion + new Vector2(0, 40), 0.5f, false));
            mySequence.Append(target.DOAnchorPos(predPostion, 0.5f, false));
        }
        mySequence.AppendCallback(() =>
        {
            // 执行卷发事件 
            _hairDesignHairChange.UpdateHairCurly(hairParent, curlEnd, () =>
            {
                // Runs only when UpdateHairCurly calls back, so everything below waits for the
                // hair change to complete.
                Sequence mySequenceAction = DOTween.Sequence();
                mySequenceAction.AppendInterval(0.1f);
                mySequenceAction.AppendCallback(() =>
                {
                    // Replacing the PolygonCollider2D makes Unity generate a fresh outline from
                    // the hair's current sprite. DestroyImmediate removes the old collider at
                    // once, so the new one can be added in the same callback.
                    Object.DestroyImmediate(hair.gameObject.GetComponent<PolygonCollider2D>());
                    hair.gameObject.AddComponent<PolygonCollider2D>();
                });
                mySequenceAction.AppendInterval(0.2f);
                mySequenceAction.AppendCallback(() =>
                {
                    _onActionDone.Invoke();
                    _actionDoneParticle.Play();
                    AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1, 0, true);
                });
                mySequenceAction.AppendInterval(0.1f);
                mySequenceAction.AppendCallback(() =>
                {
                    // The tool goes back to its original parent at the recorded world position,
                    // scale and rotation before ReleaseTool sends it home and the trigger targets
                    // refresh for the new shape.
                    target.SetParent(targetParent);
                    target.position = tPosition;
                    target.localScale = tScale;
                    target.localRotation = tRotation;
                    ReleaseTool(drag);
                    UpdateTriggerTool();
                });
            });
        });
    }

    /// <summary>
    /// Works like CheckCurlHair in the opposite direction: CURL becomes MIDDLE and MIDDLE becomes
    /// STRAIGHT. STRAIGHT, or no highlighted hair, just releases the tool; the animation and
    /// completion steps are the same.
    /// </summary>
    public void CheckStraightHair(UGUIDrag drag)
    {
        if (null == _currentHair)
        {
            ReleaseTool(drag);
            return;
        }
        SpriteRenderer hair = _currentHair;
        Transform hairParent = hair.transform.parent;
        string hairName = hairParent.gameObject.name;
        HairDesignData.HAIR_CURLY curlStart = SingletonKit<HairDesignData>.Instance.GetCurly(SingletonKit<HairDesignData>.Instance.GetTypeByString(hairName));
        HairDesignData.HAIR_CURLY curlEnd;
        if (curlStart == HairDesignData.HAIR_CURLY.CURL)
        {
            curlEnd = HairDesignData.HAIR_CURLY.MIDDLE;
        }
        else if (curlStart == HairDesignData.HAIR_CURLY.MIDDLE)
        {
            curlEnd = HairDesignData.HAIR_CURLY.STRAIGHT;
        }
        else
        {
            ReleaseTool(drag);
            return;
        }
        OnAreaOutside();
        RectTransform target = drag.dragTarget;
        Vector3 tPosition = target.position;
        Vector3 tScale = target.localScale;
        Quaternion tRotation = target.localRotation;
        RectTransform targetParent = target.parent.GetComponent<RectTransform>();
        target.SetParent(_hairCurlyToolView.Find("RightFront"));
        target.position = tPosition;
        target.localScale = tScale;
        Vector2 predPostion = target.anchoredPosition;
        if (hairName == "Back")
        {
            predPostion = new Vector2(-57, -144);
        }

        int actionCount = 3;
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.3f);
        mySequence.Append(target.DOAnchorPos(predPostion + new Vector2(20, 0), 0.5f, false));
        mySequence.Join(target.DOLocalRotate(new Vector3(0, 0, 30), 0.5f, RotateMode.Fast));
        for (int i = 0; i < actionCount; ++i)
        {
            mySequence.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySoundEffect(_actionEffect);
            });
            mySequence.Append(target.DOAnchorPos(predPostion + new Vector2(0, 40), 0.5f, false));
            mySequence.Append(target.DOAnchorPos(predPostion, 0.5f, false));
        }
        mySequence.AppendCallback(() =>
        {
            // 执行卷发事件 
            _hairDesignHairChange.UpdateHairCurly(hairParent, curlEnd, () =>
            {
                Sequence mySequenceAction = DOTween.Sequence();
                mySequenceAction.AppendInterval(0.1f);
                mySequenceAction.AppendCallback(() =>
                {
                    Object.DestroyImmediate(hair.gameObject.GetComponent<PolygonCollider2D>());
                    hair.gameObject.AddComponent<PolygonCollider2D>();
                });
                mySequenceAction.AppendInterval(0.2f);
                mySequenceAction.AppendCallback(() =>
                {
                    _onActionDone.Invoke();
                    _actionDoneParticle.Play();
                    AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1, 0, true);
                });
                mySequenceAction.AppendInterval(0.1f);
                mySequenceAction.AppendCallback(() =>
                {
                    // Rotation is restored as well, because the sequence left the tool tilted at
                    // 30 degrees.
                    target.SetParent(targetParent);
                    target.position = tPosition;
                    target.localScale = tScale;
                    target.localRotation = tRotation;
                    ReleaseTool(drag);
                    UpdateTriggerTool();
                });
            });
        });
    }

    /// <summary>
    /// Every exit path of the Check methods ends here: it clears any highlight, sends the tool back
    /// through drag.BackPosition, and raises _onDone.
    /// </summary>
    private void ReleaseTool(UGUIDrag drag)
    {
        OnAreaOutside();
        drag.BackPosition();
        _onDone.Invoke();
    }
}
