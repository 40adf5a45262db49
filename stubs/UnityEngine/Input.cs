// Stand-in for the Unity engine (UnityEngine): time, keys, mouse, cursor and screen. The host hands
// in the keys held in each frame; down and up follow from the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The engine's numbers for the keys that the game's scripts read.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        LeftBracket = 91,
        RightBracket = 93,
        A = 97,
        C = 99,
        D = 100,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        S = 115,
        W = 119,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        Mouse0 = 323,
        Mouse1 = 324
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        /// <summary>
        /// Scaled seconds since the start; the host advances it.
        /// </summary>
        public static float time;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>
        /// The host's call, once a frame before the scripts run: the keys and mouse buttons held.
        /// </summary>
        public static void NextFrame(IEnumerable<KeyCode> keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldBefore.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;

        /// <summary>
        /// Nothing draws a cursor here.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }
}
