// Stand-in for the Unity engine (UnityEngine): EngineLoop is the stand-in's own entry (not Unity's), the
// player loop. RunFrame runs one frame in Unity's order: pending Starts, FixedUpdate (once a frame),
// Update, coroutines and invokes, LateUpdate, then the destroys and the level load due at the frame's end.
// A message that throws is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const double Epsilon = 1e-5;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float repeat;
        }

        class TimedDestroy
        {
            public Object target;
            public double due;
        }

        static readonly List<GameObject> sObjects = new List<GameObject>();
        static readonly List<Coroutine> sRoutines = new List<Coroutine>();
        static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly List<TimedDestroy> sDestroys = new List<TimedDestroy>();
        static readonly List<KeyValuePair<AsyncOperation, int>> sOperations = new List<KeyValuePair<AsyncOperation, int>>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static string sPendingLevel;

        internal static bool InFrame { get; private set; }

        public static void RunFrame(float deltaTime)
        {
            InFrame = true;
            try
            {
                Time.Advance(deltaTime);
                for (int i = sOperations.Count - 1; i >= 0; i--)
                {
                    if (Time.frameCount < sOperations[i].Value) continue;
                    sOperations[i].Key.isDone = true;
                    sOperations.RemoveAt(i);
                }

                // Start, once, before a script's first update; a Start may bring more scripts.
                bool started = true;
                while (started)
                {
                    started = false;
                    foreach (MonoBehaviour mb in Live())
                    {
                        if (mb.startCalled || !IsLive(mb)) continue;
                        mb.startCalled = started = true;
                        object result = Send(mb, "Start");
                        if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
                    }
                }

                // Unity sends FixedUpdate on its fixed timestep, so a frame may get none or
                // several; this stub sends it exactly once per RunFrame, whatever deltaTime is, to
                // each started, enabled script on an active object.
                SendAll("FixedUpdate");
                SendAll("Update");

                foreach (Coroutine co in sRoutines.ToArray())
                    if (!co.mDone && sRoutines.Contains(co) && Ready(co)) Step(co);

                foreach (Invocation inv in sInvokes.ToArray())
                {
                    if (!sInvokes.Contains(inv) || Time.sNow + Epsilon < inv.due) continue;
                    if (inv.repeat >= 0f) inv.due += inv.repeat;
                    else sInvokes.Remove(inv);
                    if (inv.owner.destroyedFlag || !inv.owner.gameObject.activeInHierarchy) { sInvokes.Remove(inv); continue; }
                    MethodInfo m = FindMethod(inv.owner.GetType(), inv.method);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                    else Call(inv.owner, m, null);
                }

                SendAll("LateUpdate");

                // The end of the frame: destroys that are due, then a level load asked for during the frame.
                bool destroyed = true;
                while (destroyed)
                {
                    destroyed = false;
                    foreach (TimedDestroy d in sDestroys.ToArray())
                    {
                        if (Time.sNow + Epsilon < d.due) continue;
                        sDestroys.Remove(d);
                        Object.DestroyNow(d.target);
                        destroyed = true;
                    }
                }
                if (sPendingLevel != null)
                {
                    string level = sPendingLevel;
                    sPendingLevel = null;
                    Application.DoLoadLevel(level);
                }
            }
            finally
            {
                InFrame = false;
                Input.EndFrame();
            }
        }

        // For the tests: every object goes at once, and time, level and prefs start over.
        // With keepSavedData the prefs are read again from their file, as when the app is started again.
        public static void Reset(bool keepSavedData = false)
        {
            foreach (GameObject go in sObjects.ToArray())
                if (!go.destroyedFlag && go.transform.parentTransform == null) Object.DestroyNow(go);
            sObjects.Clear();
            sRoutines.Clear();
            sInvokes.Clear();
            sDestroys.Clear();
            sOperations.Clear();
            sPendingLevel = null;
            Time.Restart();
            Input.EndFrame();
            Application.loadedLevelName = string.Empty;
            PlayerPrefs.Forget(!keepSavedData);
        }

        internal static void Register(GameObject go) { sObjects.Add(go); }
        internal static void Unregister(GameObject go) { sObjects.Remove(go); }
        internal static GameObject[] AllObjects() { return sObjects.ToArray(); }

        internal static void ScheduleDestroy(Object target, float t)
        {
            foreach (TimedDestroy d in sDestroys) if (ReferenceEquals(d.target, target)) return;
            sDestroys.Add(new TimedDestroy { target = target, due = Time.sNow + t });
        }

        internal static void RequestLevel(string level)
        {
            if (InFrame) sPendingLevel = level;
            else Application.DoLoadLevel(level);
        }

        internal static void AddOperation(AsyncOperation op) { sOperations.Add(new KeyValuePair<AsyncOperation, int>(op, Time.frameCount + 1)); }

        // A destroyed component's coroutines and invokes end with it.
        internal static void Forget(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) StopRoutines(mb);
        }

        // Deactivation and destruction stop a script's coroutines and invokes.
        internal static void StopRoutines(MonoBehaviour mb)
        {
            sRoutines.RemoveAll(co => ReferenceEquals(co.mOwner, mb));
            sInvokes.RemoveAll(inv => ReferenceEquals(inv.owner, mb));
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            sInvokes.Add(new Invocation { owner = owner, method = method, due = Time.sNow + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(inv => ReferenceEquals(inv.owner, owner) && inv.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return sInvokes.Exists(inv => ReferenceEquals(inv.owner, owner) && inv.method == method);
        }

        internal static void AddRoutine(Coroutine co) { sRoutines.Add(co); }

        static bool Ready(Coroutine co)
        {
            if (co.mOwner.destroyedFlag || !co.mOwner.gameObject.activeInHierarchy) { sRoutines.Remove(co); return false; }
            if (Time.frameCount < co.mResumeFrame) return false;
            if (co.mWait is WaitForSeconds) return Time.sNow + Epsilon >= co.mResumeTime;
            if (co.mWait is Coroutine) return ((Coroutine)co.mWait).mDone;
            if (co.mWait is AsyncOperation) return ((AsyncOperation)co.mWait).isDone;
            return true;
        }

        // Runs a coroutine to its next yield and works out what it waits for. A nested IEnumerator runs as a
        // coroutine of its own; a coroutine that waits for another goes on in the frame that one ends.
        internal static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                co.mDone = true;
                sRoutines.Remove(co);
                Coroutine parent = co.parentTransform;
                if (parent != null && sRoutines.Contains(parent) && Time.frameCount >= parent.mResumeFrame && Ready(parent)) Step(parent);
                return;
            }
            object wait = co.mRoutine.Current;
            co.mResumeFrame = Time.frameCount + 1;
            if (wait is IEnumerator)
            {
                Coroutine child = new Coroutine(co.mOwner, (IEnumerator)wait);
                child.parentTransform = co;
                co.mWait = child;
                sRoutines.Add(child);
                Step(child);
                return;
            }
            if (wait is Coroutine) ((Coroutine)wait).parentTransform = co;
            if (wait is WaitForSeconds) co.mResumeTime = Time.sNow + ((WaitForSeconds)wait).mSeconds;
            co.mWait = wait;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in sObjects.ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.componentList) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            return list;
        }

        static bool IsLive(MonoBehaviour mb) { return !mb.destroyedFlag && mb.enabledFlag && mb.awakeCalled && mb.gameObject.activeInHierarchy; }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Live()) if (mb.startCalled && IsLive(mb)) Send(mb, message);
        }

        // A life-cycle message: a method of that name without parameters, of any access, on the script's class
        // or a base class of it.
        internal static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            return m == null ? null : Call(mb, m, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (sMethods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            sMethods[key] = found;
            return found;
        }

        internal static object Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        static void LogException(Exception e)
        {
            Console.WriteLine("[Exception] " + e);
        }
    }
}
