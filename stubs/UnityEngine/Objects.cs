// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): identity, destroyed-equals-null, hierarchy, components and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        [NonSerialized] internal int id = nextId++;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return id; }
        /// <summary>
        /// This stub gives only the name. Unity's ToString adds the type in parentheses after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
            go.transform.root.gameObject.kept = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.Find<T>())
            {
                return found;
            }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool kept;
        [NonSerialized] internal bool prefab;
        /// <summary>
        /// This stub accepts any string as a tag. Unity throws when you assign a tag that is not
        /// defined in its tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            prefab = Engine.makingPrefab;
            // This stub gives every new GameObject a RectTransform. Unity gives a plain Transform
            // unless the object is built as UI.
            AddComponentInternal(new RectTransform());
            Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                }
                return !destroyed;
            }
        }
        internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was && !value)
            {
                Engine.Deactivated(this);
            }
            else if (!was && activeInHierarchy)
            {
                Engine.Activated(this);
            }
        }

        internal Component AddComponentInternal(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = AddComponentInternal((Component)Activator.CreateInstance(type, true));
            Engine.Added(c);
            return c;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        /// <summary>
        /// This stub also climbs through inactive objects. Unity's form without includeInactive
        /// returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
        public bool CompareTag(string t) { return go.tag == t; }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag)
                {
                    return;
                }
                enabledFlag = value;
                Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return enabledFlag && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.IsPrefab)
                {
                    go.prefab = true;
                }
            }
            // Only position and rotation are restored here. Unity also changes the local scale so
            // that the world scale stays the same.
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
            Engine.ParentChanged(go, wasActive);
        }

        /// <summary>
        /// This stub matches only a direct child's exact name. Unity's Find also follows paths such
        /// as a/b down through the hierarchy.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children)
            {
                if (c.name == n)
                {
                    return c;
                }
            }
            return null;
        }
        public Transform FindChild(string n) { return Find(n); }

        Vector3 ParentScale { get { return parentTransform == null ? Vector3.one : parentTransform.lossyScale; } }
        public Vector3 lossyScale { get { return Vector3.Scale(ParentScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(ParentScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                }
                else
                {
                    Vector3 s = ParentScale;
                    Vector3 l = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                    localPosition = new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
                }
            }
        }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-10f)
            {
                rotation = Quaternion.LookRotation(d, worldUp);
            }
        }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
    }

    /// <summary>
    /// The pivot starts at (0, 0) in this stub. Unity gives a new RectTransform a centered pivot of
    /// (0.5, 0.5).
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        // Where the position sits in the rect: (0, 0) bottom left, (1, 0) bottom right.
        public Vector2 pivot;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal bool waitFixed;
        internal int steppedFrame;
        internal bool done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
