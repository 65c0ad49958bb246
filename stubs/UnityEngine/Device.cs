// Stand-in for the Unity engine (not Unity itself): input, physics for hitting a button,
// application, device, editor drawing and saved settings, as far as the scripts call them.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Keys released and touches begun by the host for the current frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static bool multiTouchEnabled { get; set; }

        public static int touchCount => touches.Count;

        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        public static Touch GetTouch(int index) => touches[index];
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        /// <summary>Hits the active box collider that holds the point where the ray crosses z = 0.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            var point = ray.origin + ray.direction * (-ray.origin.z / ray.direction.z);
            var hit = Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<BoxCollider>()).FirstOrDefault(c => c != null
                && System.Math.Abs(point.x - c.transform.position.x) <= c.size.x / 2 && System.Math.Abs(point.y - c.transform.position.y) <= c.size.y / 2);
            hitInfo = new RaycastHit { transform = hit?.transform };
            return hit != null;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Quit = true;
        }
    }

    /// <summary>A device stand-in: there is nothing here to vibrate.</summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    /// <summary>A renderer stand-in for the editor's drawing: it draws nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>Saved ints, kept in a file beside the program so they outlive it.</summary>
    public static class PlayerPrefs
    {
        private static string Path => System.IO.Path.Combine(System.AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, int> Read()
        {
            return File.Exists(Path) ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
