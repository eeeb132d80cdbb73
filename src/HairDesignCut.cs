/*
 * Handles the hair cutting and growing tools, where hair length is shown by switching between
 * sibling sprites named Long, Middle and Short under one parent. Trigger callbacks from a
 * CollisionTriggerTool choose which hair SpriteRenderer is highlighted in _currentHair. On drop,
 * CheckCutHair or CheckGrowHair picks the next shorter or longer sibling, saves the new length in
 * HairDesignData and animates the tool. Partway through the animation the old sprite fades out and
 * the new one fades in, its collider is rebuilt and _onUpdateToolTarget is raised; at the end the
 * done effects play and ReleaseTool returns the tool.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static CallbackType;

public class HairDesignCut : MonoBehaviour
{
    public UnityEventV _onActionDone;
    public UnityEventV _onUpdateToolTarget;
    public UnityEventV _onDone;

    /// <summary>
    /// Must have a child named RightFront, because the dragged tool is reparented there during the
    /// animation.
    /// </summary>
    public RectTransform _hairCutToolView;

    public AudioClip _actionEffect;

    public ParticleSystem _actionDoneParticle;

    /// <summary>
    /// The highlighted hair under the tool, or null; the triggers set it, SetHairAnimShow clears
    /// it, and the Check methods read it on drop.
    /// </summary>
    private SpriteRenderer _currentHair;

    /// <summary>
    /// 通用剪头发检碰撞函数
    /// </summary>
    private void OnAreaTrigger(CollisionTriggerTool tool)
    {
        // The collider's object must itself carry the hair SpriteRenderer; colliders without one
        // are ignored.
        SpriteRenderer hair = tool.CurrentCollider.GetComponent<SpriteRenderer>();
        if (null == hair)
        {
            return;
        }
        if (_currentHair == hair)
        {
            return;
        }
        if (null != _currentHair)
        {
            SetHairAnimShow(_currentHair, false);
        }
        _currentHair = hair;
        SetHairAnimShow(_currentHair, true);
    }

    /// <summary>
    /// 剪碰撞检测
    /// </summary>
    public void OnCutAreaTrigger(CollisionTriggerTool tool)
    {
        if (false == tool.CurrentCollider)
        {
            return;
        }
        // Short hair cannot be cut further, so the highlight is dropped and no hair is picked.
        if (tool.CurrentCollider.gameObject.name == "Short")
        {
            SetHairAnimShow(_currentHair, false);
            return;
        }
        OnAreaTrigger(tool);
    }

    /// <summary>
    /// 生长碰撞检测
    /// </summary>
    public void OnGrowAreaTrigger(CollisionTriggerTool tool)
    {
        if (false == tool.CurrentCollider)
        {
            return;
        }
        // Long hair cannot grow further, so this tool never highlights it.
        if (tool.CurrentCollider.gameObject.name == "Long")
        {
            SetHairAnimShow(_currentHair, false);
            return;
        }
        OnAreaTrigger(tool);
    }

    /// <summary>
    /// Kills the hair's tweens without completing them and resets it to white. Showing then starts
    /// an endless one-second white-to-gray yoyo; hiding clears _currentHair only when it is that
    /// same hair.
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
            if(hair == _currentHair)
            {
                _currentHair = null;
            }
            return; 
        }
        hair.DOColor(Color.gray, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo); ;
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
    /// Cuts the highlighted hair one step, Long to Middle or Middle to Short, by swapping which
    /// sibling is active. Short, or no highlighted hair, just releases the tool.
    /// </summary>
    public void CheckCutHair(UGUIDrag drag)
    {
        if (null == _currentHair)
        {
            ReleaseTool(drag);
            return;
        }
        SpriteRenderer hair = _currentHair;
        Transform parent = hair.transform.parent;

        string hairName = hair.gameObject.name;
        string parentName = parent.gameObject.name;

        SpriteRenderer toHair;
        if (hairName == "Long")
        {
            // The parent must have children named Middle and Short that carry SpriteRenderers for
            // these lookups to succeed.
            toHair = parent.Find("Middle").GetComponent<SpriteRenderer>();
        }
        else if (hairName == "Middle")
        {
            toHair = parent.Find("Short").GetComponent<SpriteRenderer>();
        }
        else
        {
            ReleaseTool(drag);
            return;
        }
        // The new length is saved before any animation runs, keyed by the parent's name and the
        // target sibling's name.
        SingletonKit<HairDesignData>.Instance.SaveLength(parentName, toHair.gameObject.name);
        // This clears _currentHair, so the callbacks below use the captured hair and toHair
        // instead.
        OnAreaOutside();
        RectTransform target = drag.dragTarget;
        // The tool shows open scissors through its own Image and closed scissors through the
        // StateClose child's Image, and the loop toggles between the two.
        Image stateOpen = target.GetComponent<Image>();
        Image stateClose = target.Find("StateClose").GetComponent<Image>();
        Vector3 tPosition = target.position;
        Vector3 tScale = target.localScale;
        RectTransform targetParent = target.parent.GetComponent<RectTransform>();
        target.SetParent(_hairCutToolView.Find("RightFront"));
        target.position = tPosition;
        target.localScale = tScale;
        Vector2 predPostion = target.anchoredPosition;
        // For hair under a parent named Back, the tool moves to a fixed anchored position instead
        // of staying where it was dropped.
        if (parentName == "Back")
        {
            predPostion = new Vector2(-57, -144);
        }

        // Eight snip steps of 0.3 s each follow a 0.5 s move. Because shilf is 4, the length swap
        // fires after the fifth step, at 0.5 + 5 × 0.3 = 2.0 s, and the tool is released at 0.5 +
        // 8 × 0.3 + 0.2 = 3.1 s.
        int actionCount = 8;
        int shilf = actionCount / 2;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOAnchorPos(predPostion, 0.5f,false));
        for (int i = 0; i < actionCount; ++i)
        {
            // Declared inside the loop so each callback captures its own value. Even steps close
            // the scissors and play the snip sound, four times in all.
            bool isOpen = 0 == i % 2 ? false : true;
            mySequence.AppendInterval(0.3f);
            mySequence.AppendCallback(() =>
            {
                stateOpen.enabled = isOpen;
                stateClose.enabled = !isOpen;
                if (false == isOpen)
                {
                    AudioManager.Instance.PlaySoundEffect(_actionEffect);
                }
            });
            if (i == shilf)
            {
                mySequence.AppendCallback(() =>
                {
                    // 剪时的特效表现 和 修改头发状态 
                    hair.color = Color.white;
                    // The old sprite's 1.5 s fade runs on its own, so it finishes after the main
                    // sequence has released the tool. Its colour is reset to opaque white before
                    // it is deactivated, so it shows fully when reactivated.
                    hair.DOFade(0, 1.5f).OnComplete(() => {
                        hair.color = Color.white;
                        hair.gameObject.SetActive(false);
                        Sequence mySequenceAction = DOTween.Sequence();
                        mySequenceAction.AppendCallback(() =>
                        {
                            // Re-adding the PolygonCollider2D makes Unity build a fresh outline
                            // from the new sprite, and UpdateTriggerTool runs 0.1 s later.
                            Object.DestroyImmediate(toHair.gameObject.GetComponent<PolygonCollider2D>());
                            toHair.gameObject.AddComponent<PolygonCollider2D>();
                        });
                        mySequenceAction.AppendInterval(0.1f);
                        mySequenceAction.AppendCallback(() =>
                        {
                            UpdateTriggerTool();
                        });
                    });
                    // The new sprite starts fully transparent and is activated when its 0.5 s
                    // fade-in starts, so it appears while the old one is still fading.
                    toHair.color = new Color(1, 1, 1, 0);
                    toHair.DOFade(1, 0.5f).OnStart(() =>
                    {
                        toHair.gameObject.SetActive(true);
                    });
                });
            }
        }
        mySequence.AppendInterval(0.1f);
        mySequence.AppendCallback(() =>
        {
            // 剪时时的刷子特效表现 
            _onActionDone.Invoke();
            _actionDoneParticle.Play();
            AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1, 0, true);
        });
        mySequence.AppendInterval(0.1f);
        mySequence.AppendCallback(() => 
        {
            // The scissors are left open again before the tool is reparented back and restored to
            // its saved world position and scale.
            stateOpen.enabled = true;
            stateClose.enabled = false;
            target.SetParent(targetParent);
            target.position = tPosition;
            target.localScale = tScale;
            ReleaseTool(drag);
        });
    }

    /// <summary>
    /// Grows the highlighted hair one step, Short to Middle or Middle to Long, with the same swap
    /// and save as CheckCutHair but a combing motion instead of snips. Long, or no highlighted
    /// hair, just releases the tool.
    /// </summary>
    public void CheckGrowHair(UGUIDrag drag)
    {
        if (null == _currentHair)
        {
            ReleaseTool(drag);
            return;
        }
        SpriteRenderer hair = _currentHair;
        Transform parent = hair.transform.parent;

        string hairName = hair.gameObject.name; 
        string parentName = parent.gameObject.name;

        SpriteRenderer toHair;
        if (hairName == "Short")
        {
            toHair = parent.Find("Middle").GetComponent<SpriteRenderer>();
        }
        else if (hairName == "Middle")
        {
            toHair = parent.Find("Long").GetComponent<SpriteRenderer>();
        }
        else
        {
            ReleaseTool(drag);
            return;
        }
        SingletonKit<HairDesignData>.Instance.SaveLength(parentName, toHair.gameObject.name);
        OnAreaOutside();
        RectTransform target = drag.dragTarget; 
        Vector3 tPosition = target.position;
        Vector3 tScale = target.localScale;
        RectTransform targetParent = target.parent.GetComponent<RectTransform>();
        target.SetParent(_hairCutToolView.Find("RightFront"));
        target.position = tPosition;
        target.localScale = tScale;
        Vector2 predPostion = target.anchoredPosition;
        if (parentName == "Back")
        {
            predPostion = new Vector2(-57, -144);
        }

        // Nine strokes of 0.4 s each follow a 0.5 s move; each stroke rotates -20 then +20 degrees
        // about the local axis, a net zero turn. Because shilf is 4, the swap fires at 0.5 + 5 ×
        // 0.4 = 2.5 s, and release comes at 0.5 + 9 × 0.4 + 0.2 = 4.3 s.
        int actionCount = 9;
        int shilf = actionCount / 2;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOAnchorPos(predPostion, 0.5f, false));
        for (int i = 0; i < actionCount; ++i)
        {
            // Here isOpen only gates the sound, which plays on even strokes, five times in all.
            bool isOpen = 0 == i % 2 ? false : true;
            mySequence.Append(target.DOLocalRotate(new Vector3(0, 0, -20), 0.2f,RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
            mySequence.Append(target.DOLocalRotate(new Vector3(0, 0, 20), 0.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
            mySequence.AppendCallback(() =>
            {
                if (false == isOpen)
                {
                    AudioManager.Instance.PlaySoundEffect(_actionEffect);
                }
            });
            if (i == shilf)
            {
                mySequence.AppendCallback(() =>
                {
                    // 生长时的特效表现 和 修改头发状态 
                    hair.color = Color.white;
                    // Uses the same cross-fade as CheckCutHair: the old sprite fades over 1.5 s,
                    // is reset to white and hidden, then its replacement's collider is rebuilt
                    // before UpdateTriggerTool runs.
                    hair.DOFade(0, 1.5f).OnComplete(() => {
                        hair.color = Color.white;
                        hair.gameObject.SetActive(false);
                        Sequence mySequenceAction = DOTween.Sequence();
                        mySequenceAction.AppendCallback(() =>
                        {
                            Object.DestroyImmediate(toHair.gameObject.GetComponent<PolygonCollider2D>());
                            toHair.gameObject.AddComponent<PolygonCollider2D>();
                        });
                        mySequenceAction.AppendInterval(0.1f);
                        mySequenceAction.AppendCallback(() =>
                        {
                            UpdateTriggerTool();
                        });
                    });
                    toHair.color = new Color(1, 1, 1, 0);
                    toHair.DOFade(1, 0.5f).OnStart(()=> 
                    {
                        toHair.gameObject.SetActive(true);
                    });
                });
            }
        }
        mySequence.AppendInterval(0.1f);
        mySequence.AppendCallback(() =>
        {
            // 生长时的刷子特效表现 
            _onActionDone.Invoke();
            _actionDoneParticle.Play();
            AudioManager.Instance.PlaySoundEffect(GameResPath.SFX_SHINY, 1, 0, true);
        });
        mySequence.AppendInterval(0.1f);
        mySequence.AppendCallback(() =>
        {
            // Rotation is not saved or restored here because the strokes add up to no net turn.
            target.SetParent(targetParent);
            target.position = tPosition;
            target.localScale = tScale;
            ReleaseTool(drag);
        });
    }

    /// <summary>
    /// Every exit of the two Check methods ends here: it clears the highlight, calls
    /// drag.BackPosition and raises _onDone.
    /// </summary>
    private void ReleaseTool(UGUIDrag drag)
    {
        OnAreaOutside();
        drag.BackPosition();
        _onDone.Invoke();
    }
}
