// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms of
// the one scene. The lifecycle messages are sent by Host (Host.cs), as the Unity player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Num = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Objects, game objects, components and transforms of one scene, with Host keeping the object
    /// list, roots, lifecycle calls and activation. Transforms store local position, euler angles
    /// and scale and derive world values by walking up through their parents.
    /// </summary>
    public class Object
    {
        static int nextId;
        [NonSerialized] readonly int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Reference equality only, so a destroyed object's Equals(null) is false here; Unity's
        /// Equals treats it like ==.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object o) { Host.Destroy(o); }
        /// <summary>
        /// Empty body: nothing is marked to survive a scene load, as Unity would do.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Host.Clone(original, parent, worldPositionStays);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] Transform ownTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Contains(typeof(RectTransform));
            ownTransform = rect ? new RectTransform() : new Transform();
            ownTransform.go = this;
            this.components.Add(ownTransform);
            Host.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parent)
                    if (!t.go.active || t.go.destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Host.ActiveStates(this);
            active = value;
            Host.ApplyActivation(before);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (typeof(UI.Graphic).IsAssignableFrom(type) && !(ownTransform is RectTransform)) UseRectTransform();
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            Host.FillSerializedDefaults(c);
            components.Add(c);
            Host.Added(c);
            return c;
        }

        /// <summary>UI graphics need a RectTransform; Unity swaps the Transform when one is added.</summary>
        void UseRectTransform()
        {
            var r = new RectTransform { go = this };
            ownTransform.CopyTo(r);
            components[components.IndexOf(ownTransform)] = r;
            ownTransform = r;
        }

        internal void ReplaceTransform(Transform t) { components[components.IndexOf(ownTransform)] = t; ownTransform = t; t.go = this; }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (Transform t in ownTransform.SelfAndDescendants())
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { Host.SendMessage(this, methodName, value); }

        /// <summary>Finds an active game object by name.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole, so "Parent/Child" is not followed as a path, as Unity's
            // Find does.
            foreach (GameObject go in Host.Objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>()
        {
            // Components on inactive game objects are found too, whereas Unity's
            // GetComponentInParent skips them by default.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Host.Refresh(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, live, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.FindMethod(GetType(), methodName);
            if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started!");
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }

        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
        public void CancelInvoke() { Host.CancelInvoke(this, null); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localEuler;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        /// <summary>Kept as the angles given, as Unity keeps its euler hint.</summary>
        public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEuler); }
            // Only the euler angles are stored. A quaternion assigned here goes through
            // eulerAngles, rounded to three decimals, and is rebuilt on each read, where Unity
            // keeps the quaternion itself.
            set { localEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            // With no parent, the stored angles come back as given, so -90 stays -90. Unity reads
            // them back from the rotation, giving 270.
            get { return parent == null ? localEuler : rotation.eulerAngles; }
            set { if (parent == null) localEuler = value; else rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale { get { return parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl); } }

        internal Num.Matrix4x4 LocalToWorld
        {
            get
            {
                var m = Num.Matrix4x4.CreateScale(localScl.N) * Num.Matrix4x4.CreateFromQuaternion(localRotation.N)
                    * Num.Matrix4x4.CreateTranslation(localPos.N);
                return parent == null ? m : m * parent.LocalToWorld;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPos : parent.TransformPoint(localPos); }
            set { localPos = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p) { return Vector3.From(Num.Vector3.Transform(p.N, LocalToWorld)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Num.Matrix4x4 inv;
            Num.Matrix4x4.Invert(LocalToWorld, out inv);
            return Vector3.From(Num.Vector3.Transform(p.N, inv));
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRot = rotation;
            Vector3 scale = lossyScale;
            var before = Host.ActiveStates(gameObject);
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.Roots.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Host.Roots.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Host.ApplyActivation(before);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        List<Transform> Siblings { get { return parentTransform != null ? parentTransform.children : Host.Roots; } }
        public void SetSiblingIndex(int i) { Siblings.Remove(this); Siblings.Insert(Mathf.Clamp(i, 0, Siblings.Count), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal void CopyTo(Transform t)
        {
            t.localPos = localPos; t.localEuler = localEuler; t.localScl = localScl;
            t.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            else { int i = Host.Roots.IndexOf(this); if (i >= 0) Host.Roots[i] = t; }
            t.children = children;
            foreach (Transform c in children) c.parentTransform = t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>With centred anchors, as the game's screens use them, this is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
