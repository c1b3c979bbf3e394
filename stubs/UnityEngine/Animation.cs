// Stand-in for the Unity engine (UnityEngine): legacy Animation and the Animator as plain data. Nothing is posed;
// Animation keeps its states and which of them play, and a state's time runs with the game clock (Time.time) times
// its speed, so a clip that does not loop stops by itself at its end.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal string mName;
        internal AnimationClip mClip;
        internal WrapMode mWrapMode;
        bool mPlaying;
        float mTime;
        float mStamp;   // the game time at which mTime was taken
        float mSpeed = 1f;

        public float length { get { return mClip != null ? mClip.length : 0f; } }

        public float time { get { Sample(); return mTime; } }

        public float speed
        {
            get { return mSpeed; }
            set { Sample(); mSpeed = value; }
        }

        internal bool playing { get { Sample(); return mPlaying; } }

        // Brings the time up to now; a state that does not loop stops and rewinds at its end.
        void Sample()
        {
            if (mPlaying)
            {
                mTime += (Time.time - mStamp) * mSpeed;
                if (mWrapMode != WrapMode.Loop && (mTime >= length || mTime < 0f))
                {
                    mPlaying = false;
                    mTime = 0f;
                }
            }
            mStamp = Time.time;
        }

        // A state that already plays goes on from where it is.
        internal void Play()
        {
            Sample();
            mPlaying = true;
        }

        internal void Stop()
        {
            Sample();
            mPlaying = false;
            mTime = 0f;
        }
    }

    public sealed class Animation : Behaviour
    {
        List<AnimationState> mStates = new List<AnimationState>();
        WrapMode mWrapMode;

        // The default clip, played by Play().
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        // Applies to every state.
        public WrapMode wrapMode
        {
            get { return mWrapMode; }
            set
            {
                mWrapMode = value;
                foreach (AnimationState s in mStates) s.mWrapMode = value;
            }
        }

        // The state of that name, or null.
        public AnimationState this[string name] { get { return mStates.Find(s => s.mName == name); } }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState state = this[newName];
            if (state == null)
            {
                state = new AnimationState();
                state.mName = newName;
                state.mWrapMode = mWrapMode;
                mStates.Add(state);
            }
            state.mClip = clip;
        }

        public bool isPlaying { get { return mStates.Exists(s => s.playing); } }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.playing;
        }

        public bool Play()
        {
            if (clip == null) return false;
            AnimationState state = mStates.Find(s => s.mClip == clip);
            return Play(state != null ? state.mName : clip.name);
        }

        // Plays the state alone (the others stop); false when there is no state of that name.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in mStates)
                if (s != state) s.Stop();
            state.Play();
            return true;
        }

        // No blending here: the same as Play.
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in mStates) s.Stop();
        }

        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null) state.Stop();
        }
    }

    // Keeps the state asked for; nothing is animated.
    public sealed class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        internal string mStateName;
        internal int mLayer;

        public void Play(string stateName, int layer)
        {
            mStateName = stateName;
            mLayer = layer;
        }
    }
}
