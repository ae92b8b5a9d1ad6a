// Stand-in for Unity's engine (UnityEngine.Events): UnityAction and UnityEvent, a plain list of
// listeners called in the order they were added. Serializable as in Unity: Instantiate copies an
// event with its listeners, one bound to an object inside the copied tree bound to the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            // A listener may add or remove listeners while the event runs.
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }
}
