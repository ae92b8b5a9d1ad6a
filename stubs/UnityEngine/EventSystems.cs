// Stand-in for Unity's engine (UnityEngine.EventSystems): UIBehaviour, EventSystem,
// PointerEventData, RaycastResult and IPointerDownHandler. RaycastAll gives one result for each
// thing Physics hits under the pointer through Camera.main.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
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
        /// <summary>Set when an EventSystem becomes enabled.</summary>
        public static EventSystem current { get; private set; }

        void OnEnable()
        {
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
                raycastResults.Add(new RaycastResult());
            }
        }
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left = 0
        }

        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public InputButton button { get; }
    }

    /// <summary>The game only counts the results.</summary>
    public struct RaycastResult
    {
    }

    /// <summary>Nothing sends pointer events to it.</summary>
    public interface IPointerDownHandler
    {
    }
}
