// Stand-in for the game engine: Object, Instantiate's copy rules, Destroy and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            return (T)Clone(original, src.transform.position, src.transform.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        public static void Destroy(Object o) { if (!IsNull(o)) Engine.toDestroy.Add(o); }
        public static void DestroyObject(Object o) { Destroy(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component).gameObject;
            go.kept = true;
        }

        // Copies the hierarchy; scripts get their public fields, references into the copied
        // hierarchy point at the copy, and Awake runs on the active copy.
        static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            var created = new List<GameObject>();
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject copy = CloneTree(src, null, map, pairs, created);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Func<object, object> remap = o => MapValue(o, map);
            foreach (var p in pairs) p.Value.CopyFrom(p.Key, remap);
            Engine.building = wasBuilding;
            if (!wasBuilding)
            {
                foreach (GameObject g in created) Engine.AwakeScripts(g);
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<Object, Object> map,
                                    List<KeyValuePair<Component, Component>> pairs, List<GameObject> created)
        {
            var g = new GameObject(src.name);
            created.Add(g);
            g.tag = src.tag;
            g.layer = src.layer;
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            Transform t = g.transform, st = src.transform;
            if (parent != null) t.Attach(parent.transform);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                g.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, g, map, pairs, created);
            return g;
        }

        /// <summary>
        /// A List or a serializable class field is passed through as the same instance, so original
        /// and copy share it and its Object references still point into the original, unlike Unity,
        /// which deep-copies such fields and remaps them.
        /// </summary>
        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(MapValue(arr.GetValue(i), map), i);
                return copy;
            }
            return v;
        }
    }

    /// <summary>
    /// CopyFrom has an empty body here, so components that are not Behaviours come out of
    /// Instantiate with default settings, unlike Unity, which copies every serialized property of
    /// each component.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

        // Copies the settings of a stand-in component into a fresh copy.
        internal virtual void CopyFrom(Component src, Func<object, object> remap) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        internal override void CopyFrom(Component src, Func<object, object> remap) { enabled = ((Behaviour)src).enabled; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        internal bool kept;
        readonly Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public bool activeSelf { get { return active; } }

        internal bool activeInHierarchy
        {
            get { return !destroyed && !asset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool RootKept()
        {
            Transform t = transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject.kept;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        /// <summary>
        /// Switching the state sends no OnEnable or OnDisable, unlike Unity, which sends them to
        /// the enabled scripts of the affected hierarchy.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Engine.AwakeTree(this);
            else Engine.StopCoroutinesIn(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        // For the host that builds the scenes.
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (c is MonoBehaviour && !Engine.building) Engine.AwakeScripts(this);
            return c;
        }

        public void SendMessage(string methodName) { Deliver(methodName, false, null); }
        public void SendMessage(string methodName, object value) { Deliver(methodName, true, value); }

        void Deliver(string methodName, bool hasValue, object value)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, hasValue, value);
                if (m == null) continue;
                received = true;
                m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
            {
                if (g.name == name && g.activeInHierarchy) return g;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in Engine.objects)
            {
                if (g.tag == tag && g.activeInHierarchy) list.Add(g);
            }
            return list.ToArray();
        }
    }
}
