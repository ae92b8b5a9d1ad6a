// Stand-in for Unity's engine (UnityEngine): RectTransform, the Transform of UI objects. There is no
// layout: the rect's size is sizeDelta, and anchoredPosition is the local position's x and y. Pivot
// and anchors only hold what the game sets.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 pivot;
        public Vector2 anchorMin;
        public Vector2 anchorMax;

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); }
        }

        internal override void CoreCopyLocal(Transform source)
        {
            base.CoreCopyLocal(source);
            if (source is RectTransform rt)
            {
                sizeDelta = rt.sizeDelta;
            }
        }
    }
}
