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

        bool _started;
        float _startTime;

        public AudioClip clip { get { return _clip; } set { _clip = value; } }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public bool loop { get { return _loop; } set { _loop = value; } }

        /// <summary>True while the clip plays (a non-looping one until its length has passed).</summary>
        public bool isPlaying
        {
            get { return ClipSounding(); }
        }

        /// <summary>Starts the clip from the beginning. A source without a clip, disabled or on an inactive object does not play.</summary>
        public void Play()
        {
            if (_clip == null || !isActiveAndEnabled) return;
            _started = true;
            _startTime = Time.time;
            EngineHost.Print("[sound] " + _clip.name + (_loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (ClipSounding()) EngineHost.Print("[stop] " + _clip.name);
            _started = false;
        }

        /// <summary>The clip was started, not stopped, and has not yet run out.</summary>
        bool ClipSounding()
        {
            if (!_started || _clip == null) return false;
            if (_loop) return true;
            return Time.time - _startTime < _clip.length;
        }
    }
}
