// Stand-in for UnityEngine's runtime services (Time, Input, Debug, Application, Cursor, Camera,
// Physics2D and its colliders). The host sets the input for the next frame; the camera is
// orthographic on a fixed 1920x1080 screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector3 lastMousePosition;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>
        /// "Mouse X" and "Mouse Y" are the mouse's motion this frame, a tenth of its pixels as
        /// Unity's default sensitivity gives; other axes are what the host set.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return (mousePosition.x - lastMousePosition.x) * 0.1f;
                case "Mouse Y":
                    return (mousePosition.y - lastMousePosition.y) * 0.1f;
            }
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        // The host side: what the player does before the next frame.
        public static void SetMousePosition(Vector3 position) => mousePosition = position;

        public static void SetButton(int button, bool pressed)
        {
            if (pressed != held[button])
            {
                (pressed ? down : up)[button] = true;
            }
            held[button] = pressed;
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>
        /// Holds an axis at a value until set again; "Mouse ScrollWheel" lasts one frame.
        /// </summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
            axes.Remove("Mouse ScrollWheel");
            lastMousePosition = mousePosition;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        /// <summary>
        /// The host ends the program on this.
        /// </summary>
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D cursor { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => cursor = texture;
    }

    public class Camera : Behaviour
    {
        const float ScreenWidth = 1920, ScreenHeight = 1080;

        public float orthographicSize { get; set; } = 5;

        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.objects)
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.live)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        float UnitsPerPixel => orthographicSize * 2 / ScreenHeight;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - ScreenWidth / 2) * UnitsPerPixel, p.y + (position.y - ScreenHeight / 2) * UnitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / UnitsPerPixel + ScreenWidth / 2, (position.y - p.y) / UnitsPerPixel + ScreenHeight / 2, 0);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>
        /// Even-odd test of the point against the polygon placed at the collider's position.
        /// </summary>
        internal bool OverlapPoint(Vector2 point)
        {
            Vector2 at = transform.position;
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y + at.y > point.y) != (b.y + at.y > point.y)
                    && point.x < (b.x - a.x) * (point.y - a.y - at.y) / (b.y - a.y) + a.x + at.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Every enabled polygon collider, active in the hierarchy, that holds the point; the
        /// direction is not read, as only zero is passed.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            foreach (var go in EngineHost.objects)
            {
                foreach (var component in go.components)
                {
                    if (component is PolygonCollider2D collider && collider.live && collider.OverlapPoint(origin))
                    {
                        hits.Add(new RaycastHit2D { collider = collider });
                    }
                }
            }
            return hits.ToArray();
        }
    }
}
