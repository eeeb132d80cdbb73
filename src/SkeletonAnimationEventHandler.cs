/*
 * Connects the base talk handling to a SkeletonAnimation on the same object. HandleEvent is
 * subscribed to the skeleton's events in Awake, and pausing or resuming is done through the
 * animation's time scale.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using Spine;
using Spine.Unity.Modules;

[RequireComponent(typeof(SkeletonAnimation))]
public class SkeletonAnimationEventHandler : BaseSpineEventHandler
{
    SkeletonAnimation _skeletonAnimation;

    #region Unity

    protected override void Awake()
    {
        base.Awake();

        _skeletonAnimation = transform.GetComponent<SkeletonAnimation>();

        _skeletonAnimation.AnimationState.Event += HandleEvent;
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    #endregion

    #region Callback

    protected override void HandleEvent(TrackEntry trackEntry, global::Spine.Event e)
    {
        base.HandleEvent(trackEntry, e);
    }
    #endregion

    #region Interface

    public override void PauseAnim()
    {
        // A time scale of 0 freezes the skeleton, while the base class stops its talk timer.
        _skeletonAnimation.timeScale = 0f;
        base.PauseAnim();
    }

    public override void ResumeAnim()
    {
        // Resume always restores speed 1, not any time scale set before the pause.
        _skeletonAnimation.timeScale = 1f;
        base.ResumeAnim();
    }

    #endregion
}
