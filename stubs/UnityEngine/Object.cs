// Stand-in for Unity's engine (UnityEngine): Object, the base of everything the engine owns. A
// destroyed object compares equal to null and is false as a bool; Destroy takes effect at the end
// of the frame (Engine.Step); Instantiate deep-copies (see CoreInstantiate).
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_CoreName = string.Empty;

        // Set when the destruction took effect (end of frame).
        internal bool coreDestroyed;

        public virtual string name
        {
            get { return m_CoreName; }
            set { m_CoreName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.coreDestroyed;
            bool yNull = y is null || y.coreDestroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>Takes effect at the end of the frame once t seconds have passed (this frame for 0).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// A GameObject (or a component's GameObject, giving the copied component) is copied with
        /// its whole tree and every component's fields.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CoreInstantiate.Copy(original);
        }
    }
}
