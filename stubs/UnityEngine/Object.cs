// Stand-in for the Unity engine (UnityEngine): the object model. Objects, game objects, components
// and the transform hierarchy, with Instantiate copying a prefab and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        internal int m_instanceID = ++s_nextID;
        static int s_nextID;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !(bool)b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => m_instanceID;

        /// <summary>
        /// Copies a game object with its components and children. References that point inside
        /// the original point at the copy's own parts; the copy is live and gets Awake/OnEnable.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            f.SetValue(c, CloneValue(f.GetValue(c), map));
                        }
                    }
                }
            }
            Engine.Wake(copy);
            return map[original];
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>The live, active components of a type, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.s_live)
            {
                if (!go.m_destroyed && go.activeInHierarchy)
                {
                    list.AddRange(go.m_components.OfType<T>());
                }
            }
            return list.ToArray();
        }

        public static void Destroy(Object obj) => Engine.s_toDestroy.Add(obj);

        public static void Destroy(Object obj, float t) => Engine.Schedule(null, null, t, -1, () => Destroy(obj));

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, m_activeSelf = src.m_activeSelf };
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            t.m_parent = parent;
            parent?.m_children.Add(t);
            map[src] = go;
            map[src.transform] = t;
            foreach (Component c in src.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)c.MemberwiseClone();
                copy.m_instanceID = ++s_nextID;
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o when map.TryGetValue(o, out Object mapped):
                    return mapped;
                case Material m:
                    return new Material { name = m.name, mainTexture = m.mainTexture };
                case Events.UnityEvent e:
                    Events.UnityEvent ev = (Events.UnityEvent)Activator.CreateInstance(e.GetType());
                    foreach (Events.UnityAction call in e.m_calls)
                    {
                        ev.AddListener((Events.UnityAction)CloneValue(call, map));
                    }
                    return ev;
                case Delegate d when d.Target is Object target && map.TryGetValue(target, out Object mappedTarget):
                    return Delegate.CreateDelegate(d.GetType(), mappedTarget, d.Method);
                case Array a when a.Rank == 1:
                    Array arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++)
                    {
                        arr.SetValue(CloneValue(arr.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    IList list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in l)
                    {
                        list.Add(CloneValue(item, map));
                    }
                    return list;
                default:
                    return v;
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal bool m_activeSelf = true;
        internal bool m_live = true;
        internal readonly List<Component> m_components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { m_gameObject = this };
            m_components.Add(transform);
            Engine.s_live.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy => m_activeSelf && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            if (!value)
            {
                Engine.Sleep(this);
            }
            m_activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { m_gameObject = this };
            m_components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        internal void CollectInChildren<T>(List<T> list)
        {
            if (!m_activeSelf)
            {
                return;
            }
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in transform.m_children)
            {
                child.gameObject.CollectInChildren(list);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            m_gameObject.CollectInChildren(list);
            return list.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && !m_destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_onEnabled;
        internal bool m_started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.Schedule(this, methodName, time, repeatRate, () => Engine.Call(this, methodName));

        public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent => m_parent;
        public int childCount => m_children.Count;

        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, localPosition);
            set
            {
                if (m_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 p = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                Vector3 s = m_parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => m_parent == null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Transform GetChild(int index) => m_children[index];

        public Transform Find(string n) => m_children.Find(c => c.name == n);
    }
}
