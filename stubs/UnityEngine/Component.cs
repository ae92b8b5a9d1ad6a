// Stand-in for Unity's engine (UnityEngine): Component (a part attached to a GameObject) and
// Behaviour (a component that can be enabled and disabled).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject coreGameObject;

        public GameObject gameObject
        {
            get { return coreGameObject; }
        }

        public Transform transform
        {
            get { return coreGameObject.transform; }
        }

        public override string name
        {
            get { return coreGameObject.name; }
            set { coreGameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return coreGameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            coreGameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool m_CoreEnabled = true;

        /// <summary>On a MonoBehaviour of an active object this calls OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get { return m_CoreEnabled; }
            set
            {
                if (m_CoreEnabled == value)
                {
                    return;
                }
                m_CoreEnabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.EnabledChanged(mb);
                }
            }
        }

        // For Instantiate: sets the flag without the callbacks.
        internal void CoreSetEnabled(bool value)
        {
            m_CoreEnabled = value;
        }
    }
}
