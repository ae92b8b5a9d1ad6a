// Stand-in for Unity's engine (UnityEngine): Input — one mouse / finger and key presses, set by the
// host between frames (screen pixels, origin bottom-left). A press or release shows as
// GetMouseButtonDown / GetMouseButtonUp during the next Engine.Step only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        G = 103,
    }

    public static class Input
    {
        static bool s_Held;
        static bool s_Down;
        static bool s_Up;
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_Up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        /// <summary>Host: moves the pointer (pixels, origin bottom-left).</summary>
        public static void SetMouse(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
        }

        /// <summary>Host: presses (true) or releases (false) the left button / the finger.</summary>
        public static void SetButton(bool down)
        {
            if (down && !s_Held)
            {
                s_Down = true;
            }
            else if (!down && s_Held)
            {
                s_Up = true;
            }
            s_Held = down;
        }

        /// <summary>Host: the key is down during the next step.</summary>
        public static void PressKey(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        /// <summary>Host: mouseScrollDelta.y for the next step.</summary>
        public static void SetScroll(float y)
        {
            mouseScrollDelta = new Vector2(0f, y);
        }

        // End of Engine.Step.
        internal static void CoreEndFrame()
        {
            s_Down = false;
            s_Up = false;
            s_KeysDown.Clear();
            mouseScrollDelta = new Vector2(0f, 0f);
        }
    }
}
