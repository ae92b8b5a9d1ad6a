// Stand-in for Unity's engine (UnityEngine): Screen — the phone's screen size in pixels and its dpi,
// set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1242;

        public static int height { get; private set; } = 2208;

        public static float dpi { get; private set; } = 401f;

        /// <summary>Host: the screen's size in pixels and its dots per inch.</summary>
        public static void SetSize(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }
    }
}
