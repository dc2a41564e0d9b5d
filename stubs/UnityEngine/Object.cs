// Stand-in for the Unity engine (not available here): just what src/ calls, plain.
// Objects, components and the transform hierarchy. A destroyed Object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool b_destroyed;

        internal string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.b_destroyed;
            bool bNull = (object)b == null || b.b_destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : (other == null && b_destroyed);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.list_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.list_components)
                {
                    if (c is T found)
                        return found;
                }
            }
            return null;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null)
                return;
            Transform root = go.transform;
            while (root.parent != null)
                root = root.parent;
            root.gameObject.b_keep = true;
        }

        /// <summary>
        /// This destroys the target at once, together with a GameObject's children and all of their
        /// components, where Unity waits until the end of the current frame.
        /// </summary>
        internal static void Destroy(Object target)
        {
            if ((object)target == null || target.b_destroyed)
                return;
            if (target is GameObject go)
            {
                go.transform.SetParentRaw(null);
                go.DestroyTree();
            }
            else if (target is Component c)
            {
                c.gameObject.list_components.Remove(c);
                EngineHost.Forget(c);
                c.b_destroyed = true;
            }
            else
            {
                target.b_destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go.transform; } }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined just gives false in this stub, unlike Unity, which reports
            // an error.
            return go.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this only stores the flag; Unity also calls OnEnable or OnDisable on a
        /// MonoBehaviour when the value changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool b_awoken;
        internal bool b_started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopCoroutines(this);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> list_components = new List<Component>();
        internal bool b_active = true;
        internal bool b_keep;
        private readonly Transform t_transform;

        internal string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        internal GameObject(string name)
        {
            this.name = name;
            t_transform = new Transform();
            t_transform.go = this;
            list_components.Add(t_transform);
            EngineHost.list_objects.Add(this);
        }

        public Transform transform { get { return t_transform; } }

        public GameObject gameObject { get { return this; } }

        internal bool activeSelf { get { return b_active; } }

        internal bool activeInHierarchy
        {
            get
            {
                if (b_destroyed || !b_active)
                    return false;
                return t_transform.parent == null || t_transform.parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            b_active = value;
            bool after = activeInHierarchy;
            if (before && !after)
                EngineHost.Deactivated(this);
            else if (!before && after)
                EngineHost.Activated(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            list_components.Add(c);
            EngineHost.Added(c);
            return c;
        }

        internal T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (Component c in list_components)
            {
                if (c is T found)
                    return found;
            }
            return default(T);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in t_transform.list_children.ToArray())
                child.gameObject.DestroyTree();
            foreach (Component c in list_components)
            {
                EngineHost.Forget(c);
                c.b_destroyed = true;
            }
            EngineHost.list_objects.Remove(this);
            b_destroyed = true;
        }
    }

    /// <summary>
    /// Position and rotation kept local to the parent; scale is ignored.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> list_children = new List<Transform>();
        private Transform t_parent;
        private Vector3 v3_local;
        private Quaternion q_local = Quaternion.identity;

        public Transform parent
        {
            get { return t_parent; }
            set
            {
                Vector3 world = position;
                Quaternion worldRotation = rotation;
                SetParentRaw(value);
                position = world;
                rotation = worldRotation;
            }
        }

        internal void SetParentRaw(Transform value)
        {
            if (t_parent != null)
                t_parent.list_children.Remove(this);
            t_parent = value;
            if (t_parent != null)
                t_parent.list_children.Add(this);
        }

        public Vector3 localPosition
        {
            get { return v3_local; }
            set { v3_local = value; }
        }

        public Quaternion localRotation
        {
            get { return q_local; }
            set { q_local = value; }
        }

        public Vector3 position
        {
            get { return t_parent == null ? v3_local : t_parent.position + t_parent.rotation * v3_local; }
            set { v3_local = t_parent == null ? value : Quaternion.Inverse(t_parent.rotation) * (value - t_parent.position); }
        }

        public Quaternion rotation
        {
            get { return t_parent == null ? q_local : t_parent.rotation * q_local; }
            set { q_local = t_parent == null ? value : Quaternion.Inverse(t_parent.rotation) * value; }
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }
}
