// Stand-in for Unity's engine (UnityEngine): Camera, orthographic only. It renders nothing; it maps
// between world space and screen pixels (origin bottom-left) from its transform, orthographicSize
// and the screen size.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Unity's default near clip plane; rays start there.
        const float NearClip = 0.3f;

        public float orthographicSize = 5f;
        public Color backgroundColor;

        static float Aspect
        {
            get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
        }

        /// <summary>The first enabled camera tagged "MainCamera" that is active in the hierarchy.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllGameObjects)
                {
                    if (!go.activeInHierarchy || go.tag != "MainCamera")
                    {
                        continue;
                    }
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect;
            float x = (local.x / halfW * 0.5f + 0.5f) * Screen.width;
            float y = (local.y / halfH * 0.5f + 0.5f) * Screen.height;
            return new Vector3(x, y, local.z);
        }

        /// <summary>The z of the screen point is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = orthographicSize;
            float halfW = orthographicSize * Aspect;
            float x = (position.x / Screen.width - 0.5f) * 2f * halfW;
            float y = (position.y / Screen.height - 0.5f) * 2f * halfH;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, NearClip));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
