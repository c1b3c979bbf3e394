// Stand-in for the HOTween tween library (namespace Holoville.HOTween): the static entry points
// (To, Kill, Complete, Init), the parameter builders (TweenParms, SequenceParms), the enums and the
// callback types src uses. Tweens run frame by frame in a hidden updater MonoBehaviour that lives on a
// DontDestroyOnLoad GameObject made on first use and advances every live tween by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public class TweenDelegate
    {
        public delegate void TweenCallback();
        public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
    }
}

namespace Holoville.HOTween
{
    // EaseOutQuad is HOTween's default ease, used when the parms name none.
    public enum EaseType { Linear, EaseOutQuad, EaseOutSine, EaseInOutSine, EaseInBack, EaseOutBack, EaseInOutBack }

    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear }

    public interface IHOTweenComponent { }

    public class TweenEvent
    {
        internal TweenEvent(object[] p_parms) { parms = p_parms; }
        public object[] parms { get; private set; }
    }

    public static class HOTween
    {
        static readonly List<ABSTweenComponent> live = new List<ABSTweenComponent>();
        static Updater updater;

        sealed class Updater : MonoBehaviour
        {
            void Update() { Step(Time.deltaTime); }
        }

        public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
        {
            // The one updater is always permanent; instance naming and the overwrite manager do not apply here.
            EnsureUpdater();
        }

        static void EnsureUpdater()
        {
            if (updater != null) return;
            GameObject go = new GameObject("HOTween");
            Object.DontDestroyOnLoad(go);
            updater = go.AddComponent<Updater>();
        }

        public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
        {
            Tweener t = new Tweener(p_target, p_duration, p_parms);
            Run(t);
            return t;
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative));
        }

        public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal, bool p_isRelative, EaseType p_easeType, float p_delay)
        {
            return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal, p_isRelative).Ease(p_easeType).Delay(p_delay));
        }

        // Stops every tween of the target (also inside sequences) without completing it.
        public static int Kill(object p_target)
        {
            int n = 0;
            foreach (ABSTweenComponent c in live) n += c.KillTarget(p_target);
            live.RemoveAll(c => c.killed);
            return n;
        }

        public static int Kill()
        {
            int n = 0;
            foreach (ABSTweenComponent c in live) if (!c.killed) { c.killed = true; n++; }
            live.Clear();
            return n;
        }

        // Sends the target's tweens to their end values and calls their OnComplete.
        public static int Complete(object p_target)
        {
            List<ABSTweenComponent> done = live.FindAll(c => !c.killed && c is Tweener && ((Tweener)c).target == p_target);
            foreach (ABSTweenComponent c in done) c.CompleteNow();
            live.RemoveAll(c => c.killed);
            return done.Count;
        }

        internal static void Run(ABSTweenComponent c)
        {
            EnsureUpdater();
            if (!c.killed && !live.Contains(c)) live.Add(c);
        }

        internal static void Unlist(ABSTweenComponent c) { live.Remove(c); }

        static void Step(float dt)
        {
            foreach (ABSTweenComponent c in live.ToArray())
            {
                if (c.killed || c.paused) continue;
                if (c.Gone) { c.killed = true; continue; }
                c.elapsed += dt;
                if (c.Goto(c.elapsed)) { c.killed = true; c.Fire(); }
            }
            live.RemoveAll(c => c.killed);
        }
    }

    public class TweenParms
    {
        internal readonly List<object[]> props = new List<object[]>();   // { name, end value or plugin, relative }
        internal float delay;
        internal EaseType ease = EaseType.EaseOutQuad;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        public TweenParms Prop(string p_propName, object p_endValOrPlugin) { return Prop(p_propName, p_endValOrPlugin, false); }
        public TweenParms Prop(string p_propName, object p_endValOrPlugin, bool p_isRelative)
        {
            props.Add(new object[] { p_propName, p_endValOrPlugin, p_isRelative });
            return this;
        }
        public TweenParms Delay(float p_delay) { delay = p_delay; return this; }
        public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }

        // The parms forms take fixed arguments (no `params`), so that OnComplete(delegate { ... })
        // binds to the no-argument callback above them.
        public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object[] p_funcParms = null)
        {
            onCompleteWParms = p_function;
            completeParms = p_funcParms ?? new object[0];
            return this;
        }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_parm0) { return OnComplete(p_function, new object[] { p_parm0 }); }
        public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_parm0, object p_parm1) { return OnComplete(p_function, new object[] { p_parm0, p_parm1 }); }
    }

    public class SequenceParms
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        public SequenceParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
        public SequenceParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_parm0, object p_parm1)
        {
            onCompleteWParms = p_function;
            completeParms = new object[] { p_parm0, p_parm1 };
            return this;
        }
    }
}
