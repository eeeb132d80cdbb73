/*
 * Connects the base talk handling to a SkeletonGraphic on the same object. The component is
 * fetched and HandleEvent subscribed in Start, and pausing or resuming is done through its time
 * scale.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using Spine;
using Spine.Unity.Modules;

[RequireComponent(typeof(SkeletonGraphic))]
public class SkeletonGraphicEventHandler : BaseSpineEventHandler
{
    SkeletonGraphic _skeletonGraphic;

    #region Unity

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        _skeletonGraphic = transform.GetComponent<SkeletonGraphic>();

        _skeletonGraphic.AnimationState.Event += HandleEvent;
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
        // A time scale of 0 freezes the UI skeleton, while the base class stops its talk timer.
        _skeletonGraphic.timeScale = 0f;
        base.PauseAnim();
    }

    public override void ResumeAnim()
    {
        // Resume always restores speed 1, not any earlier time scale.
        _skeletonGraphic.timeScale = 1f;
        base.ResumeAnim();
    }

    #endregion
}
