// Stand-in for the game engine's camera: orthographic, looking along +z from its transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        // The first camera in the scene.
        public static Camera main => FindObjectOfType<Camera>();

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        private float halfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var viewport = ScreenToViewportPoint(position);
            // Rotation is ignored here, unlike Unity, whose camera maps points through its
            // transform's rotation.
            var eye = transform.position;
            return new Vector3(eye.x + (viewport.x * 2 - 1) * halfWidth, eye.y + (viewport.y * 2 - 1) * orthographicSize, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - eye.x) / halfWidth / 2 + 0.5f, (position.y - eye.y) / orthographicSize / 2 + 0.5f, position.z - eye.z);
        }
    }
}
