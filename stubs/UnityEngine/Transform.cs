// Stand-in for Unity's engine (UnityEngine): Transform — position, rotation and scale relative to
// the parent, in a real hierarchy of children (enumerable with foreach, in sibling order).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 m_CoreLocalPosition = Vector3.zero;
        Quaternion m_CoreLocalRotation = Quaternion.identity;
        Vector3 m_CoreLocalScale = Vector3.one;
        Transform m_CoreParent;
        readonly List<Transform> m_CoreChildren = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_CoreParent; }
        }

        public Transform root
        {
            get { return m_CoreParent is null ? this : m_CoreParent.root; }
        }

        public int childCount
        {
            get { return m_CoreChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_CoreChildren[index];
        }

        /// <summary>Index among the parent's children (0 for a root).</summary>
        public int GetSiblingIndex()
        {
            // For a root, Unity gives its order among the scene's root objects, while this stub
            // always gives 0.
            return m_CoreParent is null ? 0 : m_CoreParent.m_CoreChildren.IndexOf(this);
        }

        /// <summary>
        /// Becomes the parent's last child. worldPositionStays keeps the world position, rotation
        /// and (as far as it can) scale; otherwise the local values stay.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, m_CoreParent))
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            CoreSetParent(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent is null ? Vector3.one : parent.lossyScale;
                m_CoreLocalScale = Divide(worldScale, parentScale);
            }
            Engine.Refresh(gameObject);
        }

        // Moves this transform into the parent's children without any callback.
        internal void CoreSetParent(Transform parent)
        {
            if (m_CoreParent is not null)
            {
                m_CoreParent.m_CoreChildren.Remove(this);
            }
            m_CoreParent = parent;
            if (parent is not null)
            {
                parent.m_CoreChildren.Add(this);
            }
        }

        // AddComponent<RectTransform>: the new transform takes this one's place and values.
        internal void CoreReplaceWith(Transform other)
        {
            other.coreGameObject = coreGameObject;
            other.CoreCopyLocal(this);
            other.m_CoreParent = m_CoreParent;
            if (m_CoreParent is not null)
            {
                m_CoreParent.m_CoreChildren[m_CoreParent.m_CoreChildren.IndexOf(this)] = other;
            }
            foreach (Transform child in m_CoreChildren)
            {
                child.m_CoreParent = other;
                other.m_CoreChildren.Add(child);
            }
            m_CoreChildren.Clear();
            m_CoreParent = null;
            coreDestroyed = true;
        }

        internal virtual void CoreCopyLocal(Transform source)
        {
            m_CoreLocalPosition = source.m_CoreLocalPosition;
            m_CoreLocalRotation = source.m_CoreLocalRotation;
            m_CoreLocalScale = source.m_CoreLocalScale;
        }

        /// <summary>A direct child by name, or a path of names such as "a/b"; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.m_CoreChildren)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            // By index, as Unity does: children removed during the loop shift the rest.
            for (int i = 0; i < m_CoreChildren.Count; i++)
            {
                yield return m_CoreChildren[i];
            }
        }

        public Vector3 localPosition
        {
            get { return m_CoreLocalPosition; }
            set { m_CoreLocalPosition = value; }
        }

        /// <summary>
        /// This stub has only a setter, unlike Unity's localRotation, which can also be read.
        /// </summary>
        public Quaternion localRotation
        {
            set { m_CoreLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_CoreLocalScale; }
            set { m_CoreLocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_CoreParent is null ? m_CoreLocalPosition : m_CoreParent.TransformPoint(m_CoreLocalPosition); }
            set { m_CoreLocalPosition = m_CoreParent is null ? value : m_CoreParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_CoreParent is null ? m_CoreLocalRotation : m_CoreParent.rotation * m_CoreLocalRotation; }
            set { m_CoreLocalRotation = m_CoreParent is null ? value : Quaternion.Inverse(m_CoreParent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        /// <summary>The world scale, ignoring any skew from rotated non-uniform parents.</summary>
        public Vector3 lossyScale
        {
            get { return m_CoreParent is null ? m_CoreLocalScale : Vector3.Scale(m_CoreParent.lossyScale, m_CoreLocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_CoreLocalPosition + m_CoreLocalRotation * Vector3.Scale(m_CoreLocalScale, position);
            return m_CoreParent is null ? p : m_CoreParent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_CoreParent is null ? position : m_CoreParent.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(m_CoreLocalRotation) * (p - m_CoreLocalPosition), m_CoreLocalScale);
        }

        // Component-wise; a zero scale gives 0.
        static Vector3 Divide(Vector3 v, Vector3 scale)
        {
            return new Vector3(
                scale.x == 0f ? 0f : v.x / scale.x,
                scale.y == 0f ? 0f : v.y / scale.y,
                scale.z == 0f ? 0f : v.z / scale.z);
        }
    }
}
