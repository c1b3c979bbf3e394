// Stand-in for the Unity engine (UnityEngine): audio as plain data. Nothing is heard; an AudioSource keeps its
// settings and whether it plays: Play, Pause and Stop set isPlaying. A clip that does not loop ends by itself after
// its length (on the game clock, Time.time, at the source's pitch); with no clip (there are no assets here) the
// source plays until it is stopped.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }

    public sealed class AudioClip : Object
    {
        // Seconds.
        public float length { get; internal set; }
    }

    public sealed class AudioLowPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }

    public sealed class AudioSource : Behaviour
    {
        bool mPlaying;
        bool mPaused;
        float mStart;   // the game time at which the clip's beginning plays (or played)

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying
        {
            get
            {
                if (mPlaying && clip != null && !loop && Time.time - mStart >= clip.length / Mathf.Abs(pitch)) mPlaying = false;
                return mPlaying;
            }
        }

        // Starts the clip from its beginning, or goes on where Pause left it.
        public void Play()
        {
            if (mPaused)
            {
                mPaused = false;
                mStart = Time.time - mStart;
                mPlaying = true;
                return;
            }
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            mPaused = false;
            mPlaying = true;
            mStart = Time.time + delay;
        }

        // Keeps how far the clip had got (in mStart) for the next Play.
        public void Pause()
        {
            if (!isPlaying) return;
            mPlaying = false;
            mPaused = true;
            mStart = Time.time - mStart;
        }

        public void Stop()
        {
            mPlaying = false;
            mPaused = false;
        }

        // A one-shot plays over whatever the source plays and is not tracked: it changes neither clip nor isPlaying.
        public void PlayOneShot(AudioClip clip) { }
    }
}
