// What the screen shows, one item a line between "--- screen ---" and "---":
//   text NAME: TEXT       a shown text (NAME is "Button/Text" for a text on a button)
//   button NAME [(off)]   a shown button; (off) when it does not take taps
//   image NAME            a shown image that is neither a button nor a text (a tutorial hand, a loading mark)
//   piece N at X,Y        a numbered piece of the bar, at its screen point
//   number N at X,Y       a number decal on the model's face, at its screen point
//   border                the border around the model (shown while orbiting) is visible
//   keyboard              the soft keyboard is up
//   clipboard TEXT        the text last copied to the device's clipboard
// Screen points are pixels from the bottom-left corner.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class ScreenReport
    {
        static readonly Regex RichTextTag = new Regex("</?color(=[^>]*)?>");

        public static void Print()
        {
            System.Console.WriteLine("--- screen ---");
            Camera camera = Camera.main;
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Text text = go.GetComponent<Text>();
                if (text != null && text.enabled && text.color.a > 0f && Shown(go.transform))
                {
                    string value = RichTextTag.Replace(text.text ?? string.Empty, string.Empty).Replace("\n", "\\n");
                    if (value.Length > 0)
                    {
                        System.Console.WriteLine("text " + TextName(go) + ": " + value);
                    }
                }
                Button button = go.GetComponent<Button>();
                Image image = go.GetComponent<Image>();
                if (button != null && Shown(go.transform) && (image == null || (image.enabled && image.color.a > 0f)))
                {
                    System.Console.WriteLine("button " + go.name + (button.enabled && button.interactable ? string.Empty : " (off)"));
                }
                if (image != null && button == null && text == null && image.enabled && image.color.a > 0f && Shown(go.transform))
                {
                    System.Console.WriteLine("image " + go.name);
                }
                TextMesh decal = go.GetComponent<TextMesh>();
                if (decal != null && !string.IsNullOrEmpty(decal.text))
                {
                    PrintDecal(decal, camera);
                }
                BorderRenderer border = go.GetComponent<BorderRenderer>();
                if (border != null && border.enabled && border.alpha > 0f)
                {
                    System.Console.WriteLine("border");
                }
            }
            if (PELRINO.CommomUtils.keyboardObject != null)
            {
                System.Console.WriteLine("keyboard");
            }
            if (PELRINO.CommomUtils.clipboard != null)
            {
                System.Console.WriteLine("clipboard " + PELRINO.CommomUtils.clipboard);
            }
            System.Console.WriteLine("---");
        }

        // A decal is seen when it is in front of the camera, on the screen and turned towards the
        // camera (a text mesh reads along its forward axis).
        static void PrintDecal(TextMesh decal, Camera camera)
        {
            Vector3 point = camera.WorldToScreenPoint(decal.transform.position);
            if (point.z <= 0f || point.x < 0f || point.x > Screen.width || point.y < 0f || point.y > Screen.height)
            {
                return;
            }
            if (Vector3.Dot(decal.transform.forward, camera.transform.forward) <= 0f)
            {
                return;
            }
            Transform parent = decal.transform.parent;
            string kind = parent != null && parent.GetComponent<MovePolygon>() != null ? "piece " : "number ";
            System.Console.WriteLine(kind + decal.text + " at " + Mathf.RoundToInt(point.x) + "," + Mathf.RoundToInt(point.y));
        }

        // Under at least one canvas, every canvas above it enabled and every canvas group above it
        // not fully transparent.
        static bool Shown(Transform t)
        {
            if (!CanvasShown(t))
            {
                return false;
            }
            for (Transform p = t; p != null; p = p.parent)
            {
                CanvasGroup group = p.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Under at least one canvas, and every canvas above it enabled.</summary>
        public static bool CanvasShown(Transform t)
        {
            bool underCanvas = false;
            for (Transform p = t; p != null; p = p.parent)
            {
                Canvas canvas = p.GetComponent<Canvas>();
                if (canvas != null)
                {
                    if (!canvas.enabled)
                    {
                        return false;
                    }
                    underCanvas = true;
                }
            }
            return underCanvas;
        }

        static string TextName(GameObject go)
        {
            for (Transform p = go.transform.parent; p != null; p = p.parent)
            {
                if (p.GetComponent<Button>() != null)
                {
                    return p.name + "/" + go.name;
                }
            }
            return go.name;
        }
    }
}
