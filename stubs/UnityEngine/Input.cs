// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// Touches are set by the host for the next frame; the screen is a fixed portrait 1080 x 1920.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    /// <summary>An orthographic camera of half-height 5 centred on the origin.</summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 10f / Screen.height;
            return new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, position.y * unitsPerPixel - 5f, position.z);
        }
    }
}
