// Stand-in for Unity's engine (UnityEngine): Canvas and CanvasGroup. Nothing is drawn; the host
// reads `enabled` and `alpha` to tell what shows.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
