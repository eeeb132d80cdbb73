/*
 * Turns Spine animation events into talk cues with voice-over. HandleEvent only records which show
 * or hide event fired by setting flags; Update acts on them on the next unpaused frame. It fires
 * the show callback, plays the paired clip through AudioManager and times it. When the clip runs
 * out or a hide event arrives, DoVOFinishAction stops the clip, may pause, and queues the hide
 * callback. Entries in the show-event, hide-event and clip arrays are paired by index.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.Events;
using Spine;
using Spine.Unity.Modules;

public class BaseSpineEventHandler : MonoBehaviour
{
    #region Match Event And VO

    [Header("Match Event And VO")]
    [SpineEvent]
    public string[] _arrayShowTalkEventName;
    [SpineEvent]
    public string[] _arrayHideTalkEventName;
    public AudioClip[] _arrayVO;

    /// <summary>
    /// Set by HandleEvent when a show event with a clip arrives; consumed by the next unpaused
    /// Update.
    /// </summary>
    private bool _hasTriggerEventCallback = false;
    /// <summary>
    /// True while a talk clip is being timed; cleared by DoVOFinishAction.
    /// </summary>
    private bool _hasTriggerBeforeEventVOFinishCallback = false;
    /// <summary>
    /// Set by DoVOFinishAction so that the hide callback fires on a later unpaused Update.
    /// </summary>
    private bool _hasTriggerEventVOFinishCallback = false;
    /// <summary>
    /// Name of the show event whose talk is playing; it is passed to the hide callback.
    /// </summary>
    private string _lastEventName;
    private string _nextEventName;

    private AudioClip _nextVO;
    private float _voLength;
    private float _waitPlayVoCount;

    private bool _isPauseAnim;

    #endregion

    #region Event Callback

    /// <summary>
    /// When true, each talk end pauses the animation, so the hide callback waits for ResumeAnim
    /// because Update returns early while paused.
    /// </summary>
    public bool _isAutoPauseInTalk = true;

    [Header("Event Callback")]
    [SerializeField]
    protected CallbackType.UnityEventS _onShowTalkCallback = new CallbackType.UnityEventS();
    [SerializeField]
    protected CallbackType.UnityEventS _onHideTalkCallback = new CallbackType.UnityEventS();

    public CallbackType.UnityEventS OnShowTalkCallback
    {
        get {
            return _onShowTalkCallback;
        }
    }

    public CallbackType.UnityEventS OnHideTalkCallback
    {
        get {
            return _onHideTalkCallback;
        }
    }

    public bool IsAnimPaused
    {
        get {
            return _isPauseAnim;
        }
    }

    #endregion

    #region Unity
    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
        // While paused, no flag is handled and the clip timer does not advance.
        if (_isPauseAnim) return;

        #region 处理对话事件和普通对话音效时间

        // This is handled before the show check, so if both are pending in one frame the previous
        // talk's hide fires before the next talk's show.
        if (_hasTriggerEventVOFinishCallback) {
            _hasTriggerEventVOFinishCallback = false;
            OnHideTalkCallback.Invoke(_lastEventName);
        }

        if (_hasTriggerEventCallback) {
            _hasTriggerEventCallback = false;
            OnShowTalkCallback.Invoke(_nextEventName);
            _voLength = _nextVO.length;
            _waitPlayVoCount = 0;

            // A show event arriving mid-talk cuts the running clip and restarts the timer, and the
            // earlier talk gets no separate hide callback.
            StopVO();
            _voID = AudioManager.Instance.PlayMusic(_nextVO);
            _hasTriggerBeforeEventVOFinishCallback = true;

            _lastEventName = _nextEventName;
        }
        else if (_hasTriggerBeforeEventVOFinishCallback) {
            // A zero-length clip never times out; only a hide event can end that talk.
            if (_voLength <= 0) return;

            // Example: a 2 s clip at 50 fps adds 0.02 per frame and reaches 2 after about 100
            // frames; the finish runs on the following frame.
            if (_waitPlayVoCount < _voLength) {
                _waitPlayVoCount += Time.deltaTime;
            }
            else {
                DoVOFinishAction();
            }
        }

        #endregion
    }

    #endregion

    #region Privacy

    string _voID;

    private void StopVO()
    {
        if (string.IsNullOrEmpty(_voID)) return;
        AudioManager.Instance.StopMusicByGUID(_voID);
        _voID = null;
    }

    private void DoVOFinishAction()
    {
        StopVO();

        _waitPlayVoCount = 0;
        _voLength = 0;

        if (_isAutoPauseInTalk) PauseAnim();

        _hasTriggerBeforeEventVOFinishCallback = false;
        _hasTriggerEventVOFinishCallback = true;
    }

    #endregion

    #region Callback

    protected virtual void HandleEvent(TrackEntry trackEntry, global::Spine.Event e)
    {
        // The first show-name match with a non-null clip at the same index queues the talk and
        // ends the loop. Hide names are checked only below the show array's length, and only where
        // the show name is non-empty and does not match.
        for (int i = 0; i < _arrayShowTalkEventName.Length; i++)
        {
            string showTalkEventName = _arrayShowTalkEventName[i];

            if (string.IsNullOrEmpty(showTalkEventName))
                continue;

            if (showTalkEventName == e.Data.Name)
            {
                //需要播放的对话内容
                if (i >= _arrayVO.Length) continue;
                AudioClip vo = _arrayVO[i];

                if (null == vo) continue;

                _hasTriggerEventCallback = true;
                _nextVO = vo;
                _nextEventName = e.Data.Name;

                break;
            }
            else
            {
                //有些事件是也有对话结束标记，通过时间播放
                if (_arrayHideTalkEventName != null && i < _arrayHideTalkEventName.Length)
                {
                    string hideTalkEventName = _arrayHideTalkEventName[i];
                    if (string.IsNullOrEmpty(hideTalkEventName))
                        continue;

                    if (hideTalkEventName == e.Data.Name)
                    {
                        // A hide event ends the talk only while a clip is being timed; otherwise
                        // it is ignored.
                        if (_hasTriggerBeforeEventVOFinishCallback)
                        {
                            DoVOFinishAction();
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Interface

    public virtual void PauseAnim()
    {
        _isPauseAnim = true;
    }

    public virtual void ResumeAnim()
    {
        _isPauseAnim = false;
    }

    public virtual void StopAnim()
    {
        PauseAnim();
        StopVO();
    }

    /// <summary>
    /// Clears queued callbacks and names so none fire later; it neither stops a playing clip nor
    /// resets the timer or the pause state.
    /// </summary>
    public virtual void CleanEvents()
    {
        _hasTriggerEventCallback = false;
        _hasTriggerBeforeEventVOFinishCallback = false;
        _hasTriggerEventVOFinishCallback = false;
        _lastEventName = string.Empty;
        _nextEventName = string.Empty;
    }

    #endregion
}
