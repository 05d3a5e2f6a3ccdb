// Stand-in for the game engine's renderer of IMGUI: the frame's draws are kept for the host to
// show.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        public static readonly List<(Rect rect, Color color)> draws = new List<(Rect rect, Color color)>();

        public static void DrawTexture(Rect position, Texture2D image)
        {
            draws.Add((position, color));
        }
    }

    public class Texture2D
    {
        private readonly int width;
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        // Nothing to upload: the pixels are kept as they are.
        public void Apply()
        {
        }
    }
}
