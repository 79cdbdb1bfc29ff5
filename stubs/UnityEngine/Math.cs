// Engine stand-in: vectors, rotations, colors, rectangles, bounds, Mathf and Random.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public void Set (float newX, float newY) { x = newX; y = newY; }
		/// <summary>
		/// Any index other than 0 gives y in this stub, and the indexer has no setter; Unity's
		/// Vector2 indexer can also be set and throws for an index other than 0 or 1.
		/// </summary>
		public float this[int i] { get { return i == 0 ? x : y; } }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot (Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static Vector2 Min (Vector2 a, Vector2 b) { return new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y)); }
		public static Vector2 Max (Vector2 a, Vector2 b) { return new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y)); }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator - (Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator * (float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator == (Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override bool Equals (object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2; }
		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3 (float x, float y) : this(x, y, 0) { }
		public void Set (float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals (object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode () { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Rotates about z, then x, then y (degrees).
		public static Quaternion Euler (float x, float y, float z)
		{
			float h = Mathf.Deg2Rad / 2;
			return new Quaternion(0, Mathf.Sin(y * h), 0, Mathf.Cos(y * h)) * new Quaternion(Mathf.Sin(x * h), 0, 0, Mathf.Cos(x * h))
				* new Quaternion(0, 0, Mathf.Sin(z * h), Mathf.Cos(z * h));
		}

		public static Quaternion Euler (Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public Vector3 eulerAngles {
			get {
				float ex = Mathf.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = Mathf.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				float ez = Mathf.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
			set { this = Euler(value); }
		}

		static float Degrees (float radians) { float d = radians * Mathf.Rad2Deg % 360; return d < 0 ? d + 360 : d; }

		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			return 2 * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2 * q.w * Vector3.Cross(u, v);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }

		public override string ToString () { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } set { float max = xMax; x = value; width = max - x; } }
		public float yMin { get { return y; } set { float max = yMax; y = value; height = max - y; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Abs (float f) { return Math.Abs(f); }
		public static float Min (float a, float b) { return Math.Min(a, b); }
		public static float Max (float a, float b) { return Math.Max(a, b); }
		public static int Min (int a, int b) { return Math.Min(a, b); }
		public static int Max (int a, int b) { return Math.Max(a, b); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Clamp (float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Round (float f) { return (float)Math.Round(f); }
		public static float Floor (float f) { return (float)Math.Floor(f); }
		public static float Ceil (float f) { return (float)Math.Ceiling(f); }
		public static int RoundToInt (float f) { return (int)Math.Round(f); }
		public static int CeilToInt (float f) { return (int)Math.Ceiling(f); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Asin (float f) { return (float)Math.Asin(f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y, x); }
	}

	// Seeded, so runs repeat.
	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int seedValue;

		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		/// <summary>
		/// Comes from NextDouble, so this stub never returns 1; Unity's Random.value can return
		/// both 0 and 1.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		/// <summary>
		/// The float overload never returns max exactly in this stub, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range (float min, float max) { return min + (max - min) * value; }
		public static int Range (int min, int max) { return min < max ? rng.Next(min, max) : min; }
	}
}
