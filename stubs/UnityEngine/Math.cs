// Stand-in for the Unity engine (not Unity itself): its vectors, maths, random numbers, time and
// screen, as far as the game's scripts and the host call them.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => Mathf.Sqrt(x * x + y * y);

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            var toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0)
                return target;
            return current + toTarget * (maxDistanceDelta / distance);
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        // Equal when closer than 1e-5, as the engine compares them.
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>Rotation is not modelled: every object stands unrotated.</summary>
    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color green => new Color(0, 1, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color blue => new Color(0, 0, 1);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)System.Math.PI / 180f;

        public static float Tan(float f) => (float)System.Math.Tan(f);

        public static float Sqrt(float f) => (float)System.Math.Sqrt(f);
    }

    public static class Random
    {
        /// <summary>
        /// System.Random stands in for Unity's own generator, so a given seed gives a different
        /// sequence than it would in Unity.
        /// </summary>
        private static System.Random _random = new System.Random();

        public static int seed
        {
            set => _random = new System.Random(value);
        }

        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>The frame's 1/60 s, scaled by timeScale.</summary>
        public static float deltaTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920, while Unity reports the real window or device size.
        /// </summary>
        public static int width => 1080;

        public static int height => 1920;
    }
}
