// Stand-in for Unity's engine (UnityEngine): RectTransform, the Transform of UI objects. There is no
// layout: the rect comes from sizeDelta and pivot alone, and anchoredPosition is the local
// position's x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 sizeDelta { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>In local space: size sizeDelta, placed so that the pivot is at the origin.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        internal override void CoreCopyLocal(Transform source)
        {
            base.CoreCopyLocal(source);
            if (source is RectTransform rt)
            {
                sizeDelta = rt.sizeDelta;
                pivot = rt.pivot;
                anchorMin = rt.anchorMin;
                anchorMax = rt.anchorMax;
            }
        }
    }
}
