// Stand-in for Unity's engine (UnityEngine.UI): Graphic, Text, Image, Button, Slider, ScrollRect
// and CanvasScaler hold what the game sets; nothing is drawn or laid out. A ScrollRect scrolls its
// content sideways under the finger.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : UIBehaviour
    {
        public bool interactable = true;

        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : UIBehaviour
    {
        public float value;
    }

    public class ScrollRect : UIBehaviour
    {
        public bool horizontal = true;
        public RectTransform content;
        public RectTransform viewport;

        bool dragging;
        float lastX;

        // A finger that goes down on one of the content's items drags the content sideways, within
        // the viewport, while horizontal scrolling is on.
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                dragging = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.parent == content;
            }
            else if (dragging && horizontal && Input.GetMouseButton(0))
            {
                // Pixels to the content's units: the camera shows 2 * orthographicSize units over the
                // screen's height.
                float moved = (Input.mousePosition.x - lastX) * Camera.main.orthographicSize * 2f / Screen.height / content.lossyScale.x;
                float x = Mathf.Clamp(content.localPosition.x + moved, -Mathf.Max(0f, content.sizeDelta.x - viewport.sizeDelta.x), 0f);
                content.localPosition = new Vector3(x, content.localPosition.y, content.localPosition.z);
            }
            lastX = Input.mousePosition.x;
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution;
    }
}
