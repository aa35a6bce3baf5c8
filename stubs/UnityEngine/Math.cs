// Stand-in for Unity's Color, Rect, Mathf and Random: plain values and math; Random seeded from GAME_SEED when set.
using System;

namespace UnityEngine {
	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }

		public static Color operator *(Color a, float b) { return new Color(a.r * b, a.g * b, a.b * b, a.a * b); }
	}

	public struct Rect {
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Mathf {
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		// Like Unity, halves round to the even number.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public sealed class Random {
		static System.Random rng;

		static System.Random Rng { get { if (rng == null) Reset(); return rng; } }

		// Starts the sequence again from GAME_SEED (read now), or from any seed when it is not set.
		internal static void Reset() {
			int seed;
			rng = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? new System.Random(seed) : new System.Random();
		}

		// Between min and max, both included.
		public static float Range(float min, float max) { return min + (float)Rng.NextDouble() * (max - min); }

		// From min included to max excluded; when max < min, from max excluded to min included, as in Unity.
		public static int Range(int min, int max) {
			if (min == max) return min;
			return min < max ? Rng.Next(min, max) : Rng.Next(max, min) + 1;
		}
	}
}
