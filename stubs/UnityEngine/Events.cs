// Stand-in for Unity's engine (UnityEngine.Events): UnityAction and UnityEvent, a plain list of
// listeners called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        /// <summary>
        /// Stand-in's own, for Instantiate: a new event of the same type whose listeners are
        /// bound to map(target) when their target is a UnityEngine.Object (a listener on a
        /// component inside the copied tree then calls the copy, as Unity's persistent calls do).
        /// </summary>
        internal UnityEvent CloneRemapped(Func<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in m_Listeners)
            {
                Object target = call.Target as Object;
                Object mapped = target is null ? null : map(target);
                copy.m_Listeners.Add(mapped is null || ReferenceEquals(mapped, target)
                    ? call
                    : (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, call.Method));
            }
            return copy;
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
