// Stand-in for Unity's AudioSource: play state on the real-time clock (a non-looping clip ends after its length), no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        bool paused;
        float playedFor;
        float delay;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float spatialBlend { get; set; }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                return loop || playedFor < delay + clip.length;
            }
        }

        public void Play() { Begin(0f); }

        public void PlayDelayed(float delay) { Begin(delay); }

        void Begin(float wait)
        {
            playing = true;
            paused = false;
            playedFor = 0f;
            delay = wait < 0f ? 0f : wait;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        /// <summary>
        /// PlayOneShot does nothing here and leaves isPlaying unchanged, while Unity plays the clip
        /// alongside whatever the source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        internal override void OnEngineUpdate()
        {
            if (playing && !paused) playedFor += Time.unscaledDeltaTime;
        }
    }
}
