// A plain stand-in for the Unity 4 engine (Unity can't run here): vectors, rotation, colour, Mathf, Random.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 right { get { return new Vector2(1, 0); } }
		public static Vector2 up { get { return new Vector2(0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		/// <summary>
		/// This gives zero only at magnitude 0 here; Unity also gives zero for very small
		/// magnitudes.
		/// </summary>
		public Vector2 normalized { get { float m = magnitude; return m > 0 ? this / m : new Vector2(0, 0); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float f) { return new Vector2(a.x * f, a.y * f); }
		public static Vector2 operator /(Vector2 a, float f) { return new Vector2(a.x / f, a.y / f); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	// plain: the only rotation is about z, held in degrees; new Quaternion() is no rotation
	public struct Quaternion {
		public float z;

		/// <summary>
		/// x and y are dropped here; Unity's Euler builds a rotation from all three angles.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { z = z };
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color operator +(Color c, Color d) { return new Color(c.r + d.r, c.g + d.g, c.b + d.b, c.a + d.a); }
		public static Color operator -(Color c, Color d) { return new Color(c.r - d.r, c.g - d.g, c.b - d.b, c.a - d.a); }
		public static Color operator *(Color c, float f) { return new Color(c.r * f, c.g * f, c.b * f, c.a * f); }
		public static Color operator /(Color c, float f) { return new Color(c.r / f, c.g / f, c.b / f, c.a / f); }
		public static bool operator ==(Color c, Color d) { return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a; }
		public static bool operator !=(Color c, Color d) { return !(c == d); }

		public static Color Lerp(Color from, Color to, float t) {
			return from + (to - from) * Mathf.Clamp(t, 0, 1);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
		public float xMax { get { return x + width; } }
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	// one fixed seed, so that runs repeat
	public static class Random {
		internal static System.Random random = new System.Random(1);

		/// <summary>
		/// max is never returned here, since NextDouble is below 1; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float value { get { return (float)random.NextDouble(); } }

		public static Vector2 insideUnitCircle {
			get {
				double angle = random.NextDouble() * 2 * Math.PI, length = Math.Sqrt(random.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * length), (float)(Math.Sin(angle) * length));
			}
		}
	}
}
