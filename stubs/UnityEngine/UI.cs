// Stand-in for Unity's engine (UnityEngine.UI): Graphic, Text, Image, Button, Slider, ScrollRect
// and CanvasScaler hold what the game sets; nothing is drawn or laid out.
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
        public bool horizontal;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution;
    }
}
