// Stand-in for Unity's engine (UnityEngine.EventSystems): UIBehaviour, EventSystem,
// PointerEventData, RaycastResult and IPointerDownHandler. RaycastAll reports what Physics hits
// under the pointer through Camera.main.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>Set when an EventSystem becomes enabled; the host may also set it.</summary>
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Camera cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            Ray ray = cam.ScreenPointToRay(new Vector3(eventData.position.x, eventData.position.y, 0f));
            foreach (RaycastHit hit in Physics.RaycastAllSorted(ray))
            {
                RaycastResult result = new RaycastResult();
                result.gameObject = hit.collider.gameObject;
                raycastResults.Add(result);
            }
        }
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
