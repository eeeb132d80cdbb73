// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource as a device that prints what plays (nothing sounds).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float _length;

        AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }

        /// <summary>Missing art: a clip named after its resource path, one second long.</summary>
        internal static AudioClip Placeholder(string path)
        {
            return new AudioClip(path, 1f);
        }

        /// <summary>Length in seconds.</summary>
        public float length { get { return _length; } }
    }

    /// <summary>
    /// Plays on the simulated clock (Time.time): a non-looping clip stops being played once its length
    /// has passed. Play prints "[sound] name" ("[sound] name (loop)"), Stop of a clip still playing
    /// prints "[stop] name".
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip _clip;
        [SerializeField] float _volume = 1f;
        [SerializeField] bool _loop;
        [SerializeField] bool _mute;

        bool _started;
        bool _paused;
        float _startTime;
        float _pausedAt;
        float _oneShotEnd = -1f;

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public bool loop { get { return _loop; } set { _loop = value; } }
        /// <summary>A muted source still plays (and prints); it is only silent.</summary>
        public bool mute { get { return _mute; } set { _mute = value; } }

        /// <summary>True while the clip plays (not paused; a non-looping one until its length has passed) or a one-shot is still sounding.</summary>
        public bool isPlaying
        {
            get { return (!_paused && ClipSounding()) || Time.time < _oneShotEnd; }
        }

        /// <summary>Starts the clip from the beginning. A source without a clip, disabled or on an inactive object does not play.</summary>
        public void Play()
        {
            if (_clip == null || !isActiveAndEnabled) return;
            _started = true;
            _paused = false;
            _startTime = Time.time;
            EngineHost.Print("[sound] " + _clip.name + (_loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (ClipSounding()) EngineHost.Print("[stop] " + _clip.name);
            _started = false;
            _paused = false;
            _oneShotEnd = -1f;
        }

        /// <summary>Holds the clip where it is; the next Play starts it again.</summary>
        public void Pause()
        {
            if (!_started || _paused) return;
            _paused = true;
            _pausedAt = Time.time;
        }

        /// <summary>Plays a clip once beside the source's own clip, at volume times the source's volume.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            _oneShotEnd = Mathf.Max(_oneShotEnd, Time.time + clip.length);
            EngineHost.Print("[sound] " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>The clip was started, not stopped, and has not yet run out (paused counts as not run out).</summary>
        bool ClipSounding()
        {
            if (!_started || _clip == null) return false;
            if (_loop) return true;
            float played = (_paused ? _pausedAt : Time.time) - _startTime;
            return played < _clip.length;
        }
    }
}
