// Stand-in for the Unity engine (UnityEngine): ParticleSystem as a device that keeps its play state (no particles are simulated).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool _playing;

        /// <summary>True from Play until Stop (there is no simulation to run out).</summary>
        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            _playing = true;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
