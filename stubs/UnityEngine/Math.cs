// Stand-in for the Unity engine: vectors, rotations, colours and random numbers. The math hands on to System.Numerics.
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Numerics.Vector3 numerics => new Numerics.Vector3(x, y, z);

        internal static Vector3 From(Numerics.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.numerics + b.numerics);

        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.numerics - b.numerics);

        public static Vector3 operator *(Vector3 a, float d) => From(a.numerics * d);

        public static Vector3 Scale(Vector3 a, Vector3 b) => From(a.numerics * b.numerics);

        internal static Vector3 Divide(Vector3 a, Vector3 b) => From(a.numerics / b.numerics);

        /// <summary>t is clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(Numerics.Vector3.Lerp(a.numerics, b.numerics, Mathf.Clamp01(t)));

        public static float Distance(Vector3 a, Vector3 b) => Numerics.Vector3.Distance(a.numerics, b.numerics);

        /// <summary>Makes this vector one long; one too short to have a direction becomes zero.</summary>
        public void Normalize()
        {
            float length = numerics.Length();
            this = length > 1e-5f ? From(numerics / length) : new Vector3();
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

        static Quaternion From(Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        const float degrees = Mathf.PI / 180f;

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Degrees about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z) => From(Numerics.Quaternion.CreateFromYawPitchRoll(y * degrees, x * degrees, z * degrees));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public static Quaternion AngleAxis(float angle, Vector3 axis) => From(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis.numerics), angle * degrees));

        /// <summary>t is clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(Numerics.Quaternion.Slerp(a.numerics, b.numerics, Mathf.Clamp01(t)));

        public static Quaternion Inverse(Quaternion q) => From(Numerics.Quaternion.Inverse(q.numerics));

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numerics * b.numerics);

        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(Numerics.Vector3.Transform(v.numerics, q.numerics));
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;

        public static float Sin(float f) => (float)System.Math.Sin(f);

        public static float Cos(float f) => (float)System.Math.Cos(f);

        public static float Abs(float f) => System.Math.Abs(f);

        public static float Min(float a, float b) => System.Math.Min(a, b);

        internal static float Clamp01(float t) => System.Math.Clamp(t, 0f, 1f);

        /// <summary>t is clamped to [0, 1].</summary>
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);

        /// <summary>Hue, saturation and value, each in [0, 1].</summary>
        public static void RGBToHSV(Color rgb, out float H, out float S, out float V)
        {
            float max = System.Math.Max(rgb.r, System.Math.Max(rgb.g, rgb.b));
            float range = max - System.Math.Min(rgb.r, System.Math.Min(rgb.g, rgb.b));
            V = max;
            S = max > 0f ? range / max : 0f;
            if (range <= 0f)
                H = 0f;
            else if (max == rgb.r)
                H = ((rgb.g - rgb.b) / range + 6f) % 6f / 6f;
            else if (max == rgb.g)
                H = ((rgb.b - rgb.r) / range + 2f) / 6f;
            else
                H = ((rgb.r - rgb.g) / range + 4f) / 6f;
        }

        public static Color HSVToRGB(float H, float S, float V)
        {
            float sector = (H - (float)System.Math.Floor(H)) * 6f;
            float Channel(float n)
            {
                float k = (n + sector) % 6f;
                return V - V * S * System.Math.Clamp(System.Math.Min(k, 4f - k), 0f, 1f);
            }
            return new Color(Channel(5f), Channel(3f), Channel(1f), 1f);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded by the system and not reachable, so unlike Unity's Random, which InitState can
        /// seed, runs cannot be repeated.
        /// </summary>
        static readonly System.Random random = new System.Random();

        /// <summary>A float between min and max, both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }
}
