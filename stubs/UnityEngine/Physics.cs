// Stand-in for Unity's engine (UnityEngine): Ray, RaycastHit, Physics.Raycast, Collider and
// SphereCollider. The only shape that can be hit is an enabled SphereCollider on an active,
// non-prefab object.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        /// <summary>Distance along the ray to the sphere, or -1 when missed. A ray starting inside hits at 0.</summary>
        internal float Intersect(Ray ray)
        {
            Vector3 worldCenter = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            float worldRadius = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));

            Vector3 oc = ray.origin - worldCenter;
            float b = Vector3.Dot(oc, ray.direction);
            float c = Vector3.Dot(oc, oc) - worldRadius * worldRadius;
            float disc = b * b - c;
            if (disc < 0f)
            {
                return -1f;
            }
            float root = Mathf.Sqrt(disc);
            float near = -b - root;
            float far = -b + root;
            if (far < 0f)
            {
                return -1f;
            }
            // A ray that starts inside the sphere reports a hit at distance 0 here, while Unity's
            // Raycast does not detect colliders that contain the ray's origin.
            return near < 0f ? 0f : near;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            List<RaycastHit> hits = RaycastAllSorted(ray);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        /// <summary>Every hit, nearest first.</summary>
        internal static List<RaycastHit> RaycastAllSorted(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                // Only the first SphereCollider of each object is tested, while Unity tests every
                // collider on it.
                SphereCollider sphere = go.GetComponent<SphereCollider>();
                if (sphere == null || !sphere.enabled)
                {
                    continue;
                }
                float d = sphere.Intersect(ray);
                if (d >= 0f)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.collider = sphere;
                    hit.distance = d;
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }
}
