// Stand-in for the game engine's input device: the host sets its state between frames.
namespace UnityEngine
{
    public static class Input
    {
        // In pixels, origin bottom left.
        public static Vector3 mousePosition;
        // The held value of the Horizontal axis: -1, 0 or 1.
        public static float horizontal;

        private static readonly bool[] down = new bool[2];
        private static readonly bool[] up = new bool[2];

        // A press or release shows in the next frame only.
        public static void Press(int button) => down[button] = true;
        public static void Release(int button) => up[button] = true;

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? horizontal : 0f;

        internal static void EndFrame()
        {
            System.Array.Clear(down);
            System.Array.Clear(up);
        }
    }
}
