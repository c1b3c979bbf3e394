// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour. The life-cycle
// messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy) are found by
// reflection and sent by GameObject and EngineLoop as Unity sends them; invokes and coroutines run in
// EngineLoop.RunFrame.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject ownerObject;

        public GameObject gameObject { get { return ownerObject; } }
        public Transform transform { get { return ownerObject.transform; } }

        public T GetComponent<T>() where T : Component { return ownerObject.GetComponent<T>(); }

        // The Unity 4 shortcuts.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                MonoBehaviour mb = this as MonoBehaviour;
                bool live = mb != null && mb.awakeCalled && !destroyedFlag && ownerObject != null && ownerObject.activeInHierarchy;
                enabledFlag = value;
                if (live) EngineLoop.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        // OnDisable to a live, enabled script that is going off.
        internal static void SendDisable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awakeCalled && mb.enabledFlag && !mb.destroyedFlag) EngineLoop.Send(mb, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool startCalled;

        internal void Wake()
        {
            if (!awakeCalled)
            {
                awakeCalled = true;
                EngineLoop.Send(this, "Awake");
            }
            if (enabledFlag && !destroyedFlag && ownerObject.activeInHierarchy) EngineLoop.Send(this, "OnEnable");
        }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }

        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

        // Runs the routine up to its first yield now, the rest in the frames to come.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyedFlag || !ownerObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            EngineLoop.AddRoutine(co);
            EngineLoop.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour mOwner;
        internal readonly IEnumerator mRoutine;
        internal object mWait;
        internal double mResumeTime;
        internal int mResumeFrame;
        internal bool mDone;
        internal Coroutine parentTransform;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { mOwner = owner; mRoutine = routine; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
