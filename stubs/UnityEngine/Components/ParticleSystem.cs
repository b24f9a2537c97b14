// Stand-in for Unity's ParticleSystem: stored timing values under the old and the new (main/emission) API, a play flag, nothing emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Unity's defaults for a new particle system.
        float durationValue = 5f;
        bool loopValue = true;
        float startDelayValue;
        float startLifetimeValue = 5f;
        float startSizeValue = 1f;
        bool emissionEnabled = true;
        float emissionRateValue = 10f;
        float rateOverDistanceValue;

        bool playing;
        float playStartedAt;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }

            public bool loop { get { return ps.loopValue; } set { ps.loopValue = value; } }
            public float duration { get { return ps.durationValue; } set { ps.durationValue = value; } }
            public float startDelayMultiplier { get { return ps.startDelayValue; } set { ps.startDelayValue = value; } }
            public float startLifetimeMultiplier { get { return ps.startLifetimeValue; } set { ps.startLifetimeValue = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }

            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
            public float rateOverDistanceMultiplier { get { return ps.rateOverDistanceValue; } set { ps.rateOverDistanceValue = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public float duration { get { return durationValue; } }
        public bool loop { get { return loopValue; } set { loopValue = value; } }
        public float startDelay { get { return startDelayValue; } set { startDelayValue = value; } }
        public float startLifetime { get { return startLifetimeValue; } set { startLifetimeValue = value; } }
        public float startSize { get { return startSizeValue; } set { startSizeValue = value; } }
        public float emissionRate { get { return emissionRateValue; } set { emissionRateValue = value; } }

        // Playing until a non-looping system's delay, duration and last particle's lifetime have passed on the game clock.
        public bool isPlaying
        {
            get { return playing && (loopValue || Time.time - playStartedAt < startDelayValue + durationValue + startLifetimeValue); }
        }

        public void Play()
        {
            if (isPlaying) return;
            playing = true;
            playStartedAt = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// Simulate does nothing and leaves the play state alone, whereas Unity advances the system
        /// by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true) { }
    }
}
