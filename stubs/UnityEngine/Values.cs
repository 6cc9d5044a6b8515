// Stand-in for the Unity engine's value types and maths (Vector2, Vector3, Quaternion, Color,
// Mathf, Random): only the members that the game's scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		// rotates about z, then x, then y, in degrees
		public static Quaternion Euler(float x, float y, float z)
		{
			float cx = MathF.Cos(x * MathF.PI / 360f), sx = MathF.Sin(x * MathF.PI / 360f);
			float cy = MathF.Cos(y * MathF.PI / 360f), sy = MathF.Sin(y * MathF.PI / 360f);
			float cz = MathF.Cos(z * MathF.PI / 360f), sz = MathF.Sin(z * MathF.PI / 360f);
			return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
		}

		// t is held to 0..1; the result is normalized
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
		public static float Floor(float f) { return MathF.Floor(f); }
		public static int FloorToInt(float f) { return (int) MathF.Floor(f); }
		// halves go to the even neighbour
		public static int RoundToInt(float f) { return (int) MathF.Round(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
	}

	public static class Random
	{
		private static System.Random _random = new System.Random();

		// a repeatable run
		public static void InitState(int seed)
		{
			// A seed gives a repeatable sequence, but not the one Unity's own generator gives for
			// that seed.
			_random = new System.Random(seed);
		}

		// leaves out max
		public static int Range(int min, int max)
		{
			return min < max ? _random.Next(min, max) : min;
		}

		// includes both ends
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float) (_random.Next(int.MaxValue) / (double) (int.MaxValue - 1));
		}
	}
}
