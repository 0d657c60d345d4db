// Stand-in for the Unity engine's maths types: Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random, ColorUtility.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>Rotation by z, then x, then y degrees (Unity's order).</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float deg, float ax, float ay, float az)
            {
                float h = deg * Mathf.Deg2Rad / 2, s = Mathf.Sin(h);
                return new Quaternion(ax * s, ay * s, az * s, Mathf.Cos(h));
            }
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }
        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>The angles Euler would take to make this rotation, each in [0, 360).</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float ax = Mathf.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
                float ay = Mathf.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                float az = Mathf.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                float Deg(float r) { float d = r * Mathf.Rad2Deg % 360; return d < 0 ? d + 360 : d; }
                return new Vector3(Deg(ax), Deg(ay), Deg(az));
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y, width, height;
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Asin(float f) { return (float)Math.Asin(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    /// <summary>Seedable and repeatable: Host.Reset seeds it with 0.</summary>
    public static class Random
    {
        /// <summary>
        /// Starts seeded with 0, so runs repeat. Unity seeds its generator differently from run to
        /// run at startup. System.Random also gives other numbers than Unity's generator for the
        /// same seed, so InitState sequences do not match Unity's.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive; }
    }

    public static class ColorUtility
    {
        /// <summary>Parses #RGB, #RGBA, #RRGGBB or #RRGGBBAA; on failure the colour is left as clear.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = Color.clear;
            string h = htmlString ?? "";
            // Only hex strings starting with # parse in this stub. Unity also accepts named
            // colours such as red or blue, which this stub rejects and leaves as clear.
            if (!h.StartsWith("#") || !uint.TryParse(h.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _)) return false;
            h = h.Substring(1);
            if (h.Length == 3 || h.Length == 4)
            {
                string wide = "";
                foreach (char c in h) wide += new string(c, 2);
                h = wide;
            }
            if (h.Length == 6) h += "FF";
            if (h.Length != 8) return false;
            float Part(int i) { return Convert.ToInt32(h.Substring(i * 2, 2), 16) / 255f; }
            color = new Color(Part(0), Part(1), Part(2), Part(3));
            return true;
        }
    }
}
