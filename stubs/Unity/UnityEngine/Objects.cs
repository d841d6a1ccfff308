// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and Transform. Destroyed objects compare equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>
        /// Only a GameObject can be cloned here: passing a component fails the cast. Unity instead
        /// clones the component's whole object and returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Player.Clone((GameObject)(Object)original); }
        public static void Destroy(Object obj) { Player.Destroy(obj); }
        /// <summary>
        /// Likewise, passing a component here fails the cast, while Unity applies the call to the
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).dontDestroy = true; }

        /// <summary>Active scene objects only, never prefabs.</summary>
        public static T FindObjectOfType<T>() where T : Object { return Player.Active<T>().FirstOrDefault(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, live, dontDestroy;
        public string tag { get; set; } = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name) : this(name, Player.loaded) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            if (register) Player.Register(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            if (value) Player.Awaken(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Player.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(found);
        }

        /// <summary>Calls the method on every script of this object that has it.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && Player.Call(mb, methodName)) received = true;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: switching it calls no OnEnable or OnDisable, which Unity's enabled
        /// property does on scripts.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) { Player.Invoke(this, methodName, time); }
        public void StartCoroutine(IEnumerator routine) { Player.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Position and scale compose through the parents; rotation is kept per object only.</summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        /// <summary>Keeps the world position and scale.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position, scale = lossyScale;
            if (parent != null) parent.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            position = world;
        }

        /// <summary>
        /// Matches only direct children, by their whole name. Unity's FindChild, like Find, also
        /// accepts a path such as Panel/Button.
        /// </summary>
        public Transform FindChild(string childName)
        {
            foreach (Transform child in children)
                if (child.name == childName) return child;
            return null;
        }

        public void Translate(float x, float y, float z) { position = position + new Vector3(x, y, z); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
