// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns.
// A destroyed object compares equal to null and is false as a bool. Destroy waits for the end of the
// frame (EngineLoop runs it), DestroyImmediate does not. Instantiate clones a GameObject hierarchy with
// its components; their fields are copied as Unity serializes them, references into the hierarchy
// pointing at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Destroy only queues the object with EngineLoop, while DestroyNow does the work at once; the
    /// destroying flag stops a second destruction while OnDisable and OnDestroy run. Instantiate
    /// clones the whole tree first, recording each source-to-copy pair, and copies fields only
    /// afterwards so that references into the hierarchy can be mapped to the clones.
    /// </summary>
    public class Object
    {
        string mName = string.Empty;
        internal bool destroyedFlag;
        bool destroying;

        public string name
        {
            get { Component c = this as Component; return c != null && c.ownerObject != null ? c.ownerObject.name : mName; }
            set { Component c = this as Component; if (c != null && c.ownerObject != null) c.ownerObject.name = value; else mName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null), yNull = ReferenceEquals(y, null);
            if (xNull && yNull) return true;
            if (yNull) return x.destroyedFlag;
            if (xNull) return y.destroyedFlag;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return exists != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyedFlag); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { if (!ReferenceEquals(obj, null)) EngineLoop.ScheduleDestroy(obj, t); }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed at once; Unity refuses
        /// to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!ReferenceEquals(obj, null)) DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
            // Any GameObject is marked here, a child as well as a root; Unity applies this only to
            // root GameObjects and warns for the others.
            if (go != null) go.keptOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T) found.Add(go as T);
                foreach (Component c in go.componentList) if (c is T) found.Add(c as T);
            }
            return found.ToArray();
        }

        // Destruction itself: OnDisable and OnDestroy as Unity sends them, then the object is gone.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyedFlag || obj.destroying) return;
            obj.destroying = true;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                go.Collect(tree);
                foreach (GameObject g in tree) g.destroying = true;
                foreach (GameObject g in tree)
                    if (g.activeInHierarchy) foreach (Component c in g.componentList.ToArray()) Behaviour.SendDisable(c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.componentList.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awakeCalled) EngineLoop.Send((MonoBehaviour)c, "OnDestroy");
                if (go.transform.parentTransform != null) go.transform.parentTransform.childList.Remove(go.transform);
                go.transform.parentTransform = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.componentList) { c.destroyedFlag = true; EngineLoop.Forget(c); }
                    g.destroyedFlag = true;
                    EngineLoop.Unregister(g);
                }
            }
            else if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp.ownerObject != null && comp.ownerObject.activeInHierarchy) Behaviour.SendDisable(comp);
                if (comp is MonoBehaviour && ((MonoBehaviour)comp).awakeCalled) EngineLoop.Send((MonoBehaviour)comp, "OnDestroy");
                if (comp.ownerObject != null) comp.ownerObject.componentList.Remove(comp);
                comp.destroyedFlag = true;
                EngineLoop.Forget(comp);
            }
            else
            {
                obj.destroyedFlag = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // This is a shallow memberwise copy, so reference fields such as arrays stay
                // shared with the original. Unity's Instantiate of an asset such as a
                // ScriptableObject makes a deep copy of its serialized data.
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
            clone.Wake();
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.componentList)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour) ((Behaviour)cc).enabledFlag = ((Behaviour)c).enabledFlag;
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.childList)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.childList.Add(childCopy.transform);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        // Unity copies the serialized fields: public ones and [SerializeField] ones of serializable types;
        // the rest keep the values the new component was constructed with. The engine's own components
        // (this namespace) keep their whole state, as Unity's native side does; auto-properties count as fields.
        // Their handles (TrackedReference: an AnimationState) are copied member by member, so each copy has its own.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.Name.EndsWith("k__BackingField") || HasAttribute(f, "SerializeField");
                    if (!engine && (!serialized || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), map, engine, depth, out value)) f.SetValue(to, value);
                }
            }
        }

        static bool CopyValue(object value, Dictionary<Object, Object> map, bool all, int depth, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object mapped; if (map.TryGetValue(o, out mapped)) result = mapped; return true; }
            if (depth > 7) return false;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (CopyValue(array.GetValue(i), map, all, depth + 1, out item)) copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            Type type = value.GetType();
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
            if (list || (all && value is IList))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object itemCopy;
                    copy.Add(CopyValue(item, map, all, depth + 1, out itemCopy) ? itemCopy : null);
                }
                result = copy;
                return true;
            }
            if (all && value is IDictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    object itemCopy;
                    copy[e.Key] = CopyValue(e.Value, map, all, depth + 1, out itemCopy) ? itemCopy : null;
                }
                result = copy;
                return true;
            }
            if (all && !(value is TrackedReference)) return true;
            if (!all && (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsGenericType || (type.Namespace != null && type.Namespace.StartsWith("System")))) return false;
            object instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, type, map, depth + 1);
            result = instance;
            return true;
        }

        static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (CustomAttributeData a in f.CustomAttributes)
                if (a.AttributeType.Name == name || a.AttributeType.Name == name + "Attribute") return true;
            return false;
        }
    }

    // Base of the engine's handles that are not Objects (AnimationState).
    public class TrackedReference
    {
    }
}
