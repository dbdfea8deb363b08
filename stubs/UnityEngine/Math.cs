// Stands in for Unity's engine: Vector3, Quaternion, Color, Mathf and Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static float Distance(Vector3 a, Vector3 b) { Vector3 d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public bool Equals(Vector3 o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z); }
		public override bool Equals(object o) { return o is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
	}

	[Serializable]
	public struct Quaternion : IEquatable<Quaternion>
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion _Axis(float ax, float ay, float az, float deg)
		{
			double h = deg * Math.PI / 360.0, s = Math.Sin(h);
			return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(h));
		}
		// Unity's order: z, then x, then y.
		public static Quaternion Euler(Vector3 e) { return _Axis(0, 1, 0, e.y) * _Axis(1, 0, 0, e.x) * _Axis(0, 0, 1, e.z); }
		public Vector3 eulerAngles
		{
			get
			{
				double sx = 2.0 * (w * x - y * z), ex, ey, ez;
				if (Math.Abs(sx) < 0.99999)
				{
					ex = Math.Asin(sx);
					ey = Math.Atan2(2.0 * (w * y + x * z), 1 - 2.0 * (x * x + y * y));
					ez = Math.Atan2(2.0 * (w * z + x * y), 1 - 2.0 * (x * x + z * z));
				}
				else
				{
					ex = Math.Sign(sx) * Math.PI / 2;
					ey = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(_Deg(ex), _Deg(ey), _Deg(ez));
			}
		}
		static float _Deg(double r) { float d = (float)(r * 180.0 / Math.PI) % 360f; return d < 0 ? d + 360f : d; }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public bool Equals(Quaternion o) { return x.Equals(o.x) && y.Equals(o.y) && z.Equals(o.z) && w.Equals(o.w); }
		public override bool Equals(object o) { return o is Quaternion q && Equals(q); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
		public bool Equals(Color o) { return r.Equals(o.r) && g.Equals(o.g) && b.Equals(o.b) && a.Equals(o.a); }
		public override bool Equals(object o) { return o is Color c && Equals(c); }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static System.Random sRnd = new System.Random();
		public static void InitState(int seed) { sRnd = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : sRnd.Next(min, max); }
	}
}
