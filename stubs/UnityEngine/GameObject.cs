// Stand-in for Unity's engine (UnityEngine): GameObject — a named, layered, tagged node of the
// scene holding its Transform and components. Activation drives the MonoBehaviour life cycle
// (Engine.Refresh).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Stand-in's own: a prefab / template tree. A GameObject whose root has it set never runs
        /// its components (no Awake/Start/Update) and is not found by Find. Set it before adding
        /// components. Instantiate's copy has it false.
        /// </summary>
        public bool isPrefab;

        bool m_CoreActiveSelf = true;

        // Whether the components were last told this object is active in a running (non-prefab)
        // hierarchy.
        internal bool coreLive;

        // components[0] is the Transform.
        internal readonly List<Component> coreComponents = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Transform())
        {
            Engine.Refresh(this);
        }

        // For Instantiate: not refreshed, the copy wires itself up first.
        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            transform.coreGameObject = this;
            coreComponents.Add(transform);
            this.transform = transform;
            Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_CoreActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return m_CoreActiveSelf && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            m_CoreActiveSelf = value;
            Engine.Refresh(this);
        }

        // For Instantiate: the flag alone, no callbacks.
        internal void CoreSetActiveSelf(bool value)
        {
            m_CoreActiveSelf = value;
        }

        internal bool CoreIsPrefab
        {
            get { return transform.root.gameObject.isPrefab; }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in coreComponents)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>This object's and its descendants' components, depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CoreCollect(this, includeInactive, found);
            return found.ToArray();
        }

        static void CoreCollect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.coreComponents)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CoreCollect(go.transform.GetChild(i).gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// Adding a RectTransform turns this object's Transform into a RectTransform (same place
        /// in the hierarchy). A MonoBehaviour added to an active object gets Awake and OnEnable
        /// at once.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                if (typeof(T) == typeof(RectTransform) && !(transform is RectTransform))
                {
                    RectTransform rect = new RectTransform();
                    transform.CoreReplaceWith(rect);
                    coreComponents[0] = rect;
                    transform = rect;
                }
                return (T)(Component)transform;
            }
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.coreGameObject = this;
            coreComponents.Add(c);
            Engine.Register(c);
            Engine.Refresh(this);
            if (coreLive && c is MonoBehaviour mb)
            {
                Engine.Activate(mb);
            }
            return c;
        }

        /// <summary>An active, non-prefab object by name, or by a path of names such as "a/b/c".</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = path.Length - 1;
                while (i >= 0 && t != null && t.name == path[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method (public or not, with no parameter or one) on every MonoBehaviour of
        /// this object. Inactive objects get nothing.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in coreComponents.ToArray())
            {
                if (!(c is MonoBehaviour))
                {
                    continue;
                }
                var method = CoreReflection.FindMethod(c.GetType(), methodName, 1);
                if (method == null)
                {
                    continue;
                }
                received = true;
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
                Engine.Call(method, c, args);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
