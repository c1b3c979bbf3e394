// Stand-in for the Unity engine (UnityEngine): GameObject, a named node of the scene holding its
// Transform and components. Activity, Find, component lookup and SendMessage work as in Unity 4.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> componentList = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keptOnLoad;
        bool mAsset;
        readonly Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            Attach(mTransform);
            EngineLoop.Register(this);
        }

        // A prefab asset (Resources.Load's placeholder): outside the scene, so Find and FindObjectsOfType
        // miss it and it gets no messages; Instantiate copies it into the scene.
        internal static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name) { mAsset = true };
            EngineLoop.Unregister(go);
            return go;
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get { return !destroyedFlag && !mAsset && activeSelfFlag && (mTransform.parentTransform == null || mTransform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag) return;
            ChangeActivity(delegate { activeSelfFlag = value; });
        }

        // Runs a change that may switch this hierarchy on or off, then sends what Unity sends:
        // OnDisable (and the end of coroutines and invokes) to what went off, Awake/OnEnable to what came on.
        internal void ChangeActivity(Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            bool[] before = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                if (before[i])
                {
                    foreach (Component c in tree[i].componentList.ToArray())
                    {
                        Behaviour.SendDisable(c);
                        if (c is MonoBehaviour) EngineLoop.StopRoutines((MonoBehaviour)c);
                    }
                }
                else
                {
                    tree[i].WakeComponents();
                }
            }
        }

        // Awake and OnEnable for every component of the active objects of this hierarchy.
        internal void Wake()
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            foreach (GameObject g in tree) if (g.activeInHierarchy) g.WakeComponents();
        }

        void WakeComponents()
        {
            foreach (Component c in componentList.ToArray())
                if (!c.destroyedFlag && c is MonoBehaviour && activeInHierarchy) ((MonoBehaviour)c).Wake();
        }

        internal void Collect(List<GameObject> into)
        {
            into.Add(this);
            foreach (Transform child in mTransform.childList) child.gameObject.Collect(into);
        }

        internal void Attach(Component c)
        {
            c.ownerObject = this;
            componentList.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            foreach (CustomAttributeData a in type.GetCustomAttributesData())
            {
                if (a.AttributeType.Name != "RequireComponent") continue;
                foreach (CustomAttributeTypedArgument arg in a.ConstructorArguments)
                {
                    Type required = arg.Value as Type;
                    if (required != null && GetComponent(required) == null) AddComponent(required);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour && activeInHierarchy) ((MonoBehaviour)c).Wake();
            return c;
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in componentList) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in componentList) if (c is T) found.Add((T)c);
            return found.ToArray();
        }

        // As Unity's default: components of this object and its descendants that are active.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            List<T> found = new List<T>();
            foreach (GameObject g in tree)
                if (g.activeInHierarchy) foreach (Component c in g.componentList) if (c is T) found.Add((T)c);
            return found.ToArray();
        }

        // The Unity 4 shortcuts.
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

        // Every MonoBehaviour of the object with a method of that name (any access) taking no argument
        // or one that fits the value receives it; a method that is a coroutine is started as one.
        void Send(string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in componentList.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyedFlag) continue;
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo found = null;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != methodName) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                        {
                            found = m;
                            if (ps.Length == (hasValue ? 1 : 0)) break;
                        }
                    }
                    if (found == null) continue;
                    received = true;
                    object[] args = found.GetParameters().Length == 0 ? new object[0] : new object[] { value };
                    object result = EngineLoop.Call(mb, found, args);
                    if (result is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)result);
                    break;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // A name, or a path "A/B/C" from an object named A down through its children; active objects only.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rootOnly = name.StartsWith("/");
            int first = rootOnly ? 1 : 0;
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[first]) continue;
                if (rootOnly && go.transform.parentTransform != null) continue;
                Transform t = go.transform;
                for (int i = first + 1; i < parts.Length && t != null; i++) t = t.FindDirect(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
