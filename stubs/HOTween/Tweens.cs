// Stand-in for HOTween's tween objects (Holoville.HOTween.Core.ABSTweenComponent, Holoville.HOTween.Tweener,
// Holoville.HOTween.Sequence): a Tweener sets the named property or field of its target by reflection
// (float, int, Vector3, Color, Rect; a Quaternion through Euler angles; a Vector3 path plugin), taking the
// start values when its delay has run out; a Sequence plays its members one after another.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween.Core
{
    public abstract class ABSTweenComponent : IHOTweenComponent
    {
        internal float delay, elapsed;
        internal LoopType loopType;
        internal bool killed, paused, started, fired;
        internal TweenDelegate.TweenCallback onComplete;
        internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
        internal object[] completeParms;

        // Number of plays (-1: endless); with LoopType.Yoyo every other play runs backwards.
        public int loops { get; set; } = 1;
        public bool hasStarted { get { return started; } }
        public bool isPaused { get { return paused; } }

        public void Play() { paused = false; HOTween.Run(this); }
        public void PlayForward() { Play(); }
        public void Pause() { paused = true; }
        public void Kill() { killed = true; HOTween.Unlist(this); }

        internal abstract float Duration { get; }                 // one play, without the delay
        internal float Length { get { return delay + Duration * Math.Max(1, loops); } }
        internal abstract void Apply(float time);                  // sets the values at a time within one play
        internal virtual bool Gone { get { return false; } }
        internal abstract int KillTarget(object target);

        // Moves to a time counted from the start (delay included); true once the last play has ended.
        internal bool Goto(float t)
        {
            if (t < delay) return false;
            started = true;
            t -= delay;
            float d = Duration;
            int cycle;
            float at;
            if (d <= 0 || (loops >= 0 && t >= d * Math.Max(1, loops)))
            {
                cycle = Math.Max(1, loops) - 1;
                at = d;
            }
            else
            {
                cycle = (int)(t / d);
                at = t - cycle * d;
            }
            Apply(loopType == LoopType.Yoyo && cycle % 2 == 1 ? d - at : at);
            return d <= 0 || (loops >= 0 && t >= d * Math.Max(1, loops));
        }

        internal void CompleteNow()
        {
            if (loops < 0) Apply(Duration); else Goto(Length);
            killed = true;
            Fire();
        }

        internal void Fire()
        {
            if (onComplete != null) onComplete();
            if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(completeParms));
        }
    }
}

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        internal readonly object target;
        readonly float duration;
        readonly EaseType ease;
        readonly List<object[]> given;
        List<Prop> props;

        internal Tweener(object p_target, float p_duration, TweenParms p)
        {
            target = p_target;
            duration = p_duration;
            ease = p.ease;
            given = new List<object[]>(p.props);
            delay = p.delay;
            onComplete = p.onComplete;
            onCompleteWParms = p.onCompleteWParms;
            completeParms = p.completeParms;
        }

        internal override float Duration { get { return duration; } }
        internal override bool Gone { get { return target is UnityEngine.Object && (UnityEngine.Object)target == null; } }

        internal override int KillTarget(object p_target)
        {
            if (killed || target != p_target) return 0;
            killed = true;
            return 1;
        }

        internal override void Apply(float time)
        {
            if (props == null) Startup();
            float p = duration > 0 ? time / duration : 1;
            float e = p >= 1 ? 1 : p <= 0 ? 0 : EaseCurve.Get(ease, p);
            foreach (Prop pr in props) pr.Set(e);
        }

        void Startup()
        {
            props = new List<Prop>();
            foreach (object[] g in given)
            {
                Prop pr = Prop.Make(target, (string)g[0], g[1], (bool)g[2]);
                if (pr != null) props.Add(pr);
            }
        }

        // One tweened property: its setter and its start and end values.
        sealed class Prop
        {
            Action<object> set;
            object from, to;
            bool euler;
            PlugVector3Path path;
            Transform orient;

            internal static Prop Make(object target, string name, object value, bool relative)
            {
                Type mt = null;
                Func<object> get = null;
                Prop pr = new Prop();
                foreach (MemberInfo m in target.GetType().GetMember(name, BindingFlags.Public | BindingFlags.Instance))
                {
                    PropertyInfo pi = m as PropertyInfo;
                    FieldInfo fi = m as FieldInfo;
                    if (pi != null && pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                    {
                        mt = pi.PropertyType; get = () => pi.GetValue(target); pr.set = v => pi.SetValue(target, v);
                        break;
                    }
                    if (fi != null && !fi.IsInitOnly)
                    {
                        mt = fi.FieldType; get = () => fi.GetValue(target); pr.set = v => fi.SetValue(target, v);
                        break;
                    }
                }
                if (mt == null)
                {
                    Debug.Log("HOTween: " + target.GetType().Name + " has no property or field \"" + name + "\" to tween");
                    return null;
                }
                pr.path = value as PlugVector3Path;
                if (pr.path != null)
                {
                    pr.path.Begin((Vector3)get());
                    if (pr.path.orient) pr.orient = target as Transform;
                    return pr;
                }
                pr.from = get();
                if (pr.from is Quaternion)
                {
                    // Rotations run through Euler angles: a Vector3 end is taken as written (turns beyond 180
                    // degrees stay), a Quaternion end goes the short way round on each axis.
                    pr.euler = true;
                    Vector3 a = ((Quaternion)pr.from).eulerAngles;
                    pr.from = a;
                    if (value is Quaternion)
                    {
                        Vector3 b = ((Quaternion)value).eulerAngles;
                        value = relative ? b : new Vector3(Turn(b.x - a.x), Turn(b.y - a.y), Turn(b.z - a.z));
                        relative = true;
                    }
                }
                else if (value is IConvertible && mt.IsPrimitive)
                {
                    value = Convert.ChangeType(value, mt);
                }
                // Any other value type, a Vector2 or a string among them, is logged and left
                // untweened in this stub, unlike HOTween, which has plugins that tween Vector2,
                // Vector4 and string values.
                if (!(pr.from is float || pr.from is int || pr.from is Vector3 || pr.from is Color || pr.from is Rect)
                    || value == null || value.GetType() != pr.from.GetType())
                {
                    Debug.Log("HOTween: cannot tween \"" + name + "\" of " + target.GetType().Name + " to " + value);
                    return null;
                }
                pr.to = relative ? Mix(pr.from, value, 1, 1) : value;
                return pr;
            }

            static float Turn(float d)
            {
                d %= 360;
                return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
            }

            internal void Set(float e)
            {
                if (path != null)
                {
                    Vector3 dir;
                    set(path.At(e, out dir));
                    if (orient != null && dir != Vector3.zero) orient.rotation = Quaternion.LookRotation(dir);
                    return;
                }
                object v = e == 1 ? to : e == 0 ? from : Mix(from, to, 1 - e, e);
                if (euler)
                {
                    Vector3 a = (Vector3)v;
                    v = Quaternion.Euler(a.x, a.y, a.z);
                }
                set(v);
            }

            // a * ka + b * kb, per component.
            static object Mix(object a, object b, float ka, float kb)
            {
                if (a is float) return (float)a * ka + (float)b * kb;
                if (a is int) return (int)Math.Round((int)a * ka + (int)b * kb);
                if (a is Vector3) return (Vector3)a * ka + (Vector3)b * kb;
                if (a is Color)
                {
                    Color c = (Color)a, d = (Color)b;
                    return new Color(c.r * ka + d.r * kb, c.g * ka + d.g * kb, c.b * ka + d.b * kb, c.a * ka + d.a * kb);
                }
                Rect r = (Rect)a, s = (Rect)b;
                return new Rect(r.x * ka + s.x * kb, r.y * ka + s.y * kb, r.width * ka + s.width * kb, r.height * ka + s.height * kb);
            }
        }
    }

    // Members placed one after another on a timeline; the sequence loops and yoyos as a whole.
    // Made paused: it runs once Play or PlayForward is called.
    public class Sequence : ABSTweenComponent
    {
        readonly List<ABSTweenComponent> members = new List<ABSTweenComponent>();
        readonly List<float> starts = new List<float>();
        float duration;

        public Sequence() { paused = true; }

        public Sequence(SequenceParms p_parms) : this()
        {
            loops = p_parms.loops;
            loopType = p_parms.loopType;
            onCompleteWParms = p_parms.onCompleteWParms;
            completeParms = p_parms.completeParms;
        }

        // Adds the tween at the sequence's end and returns the new duration.
        public float Append(IHOTweenComponent p_twMember)
        {
            ABSTweenComponent c = (ABSTweenComponent)p_twMember;
            HOTween.Unlist(c);
            members.Add(c);
            starts.Add(duration);
            duration += c.Length;
            return duration;
        }

        internal override float Duration { get { return duration; } }

        internal override int KillTarget(object target)
        {
            int n = 0;
            foreach (ABSTweenComponent c in members) n += c.KillTarget(target);
            return n;
        }

        // Members that have begun by this time are set in order, so the latest one wins on a shared property.
        internal override void Apply(float time)
        {
            for (int i = 0; i < members.Count; i++)
            {
                ABSTweenComponent c = members[i];
                if (c.killed) continue;
                if (c.Gone) { c.killed = true; continue; }
                if (time < starts[i]) { c.fired = false; continue; }
                bool done = c.Goto(time - starts[i]);
                if (done && !c.fired) { c.fired = true; c.Fire(); }
                else if (!done) c.fired = false;
            }
        }
    }
}
