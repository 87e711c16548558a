// Stand-in for UnityEngine's Mathf (Unity is not available here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Offers only part of Unity's Mathf, and the members it has give the same results as Unity's.
	/// </summary>
	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;

		public static int Abs(int value) { return Math.Abs(value); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) value = min;
			else if (value > max) value = max;
			return value;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) value = min;
			else if (value > max) value = max;
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f) return 0f;
			if (value > 1f) return 1f;
			return value;
		}

		// t is clamped to 0..1
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Math.Round rounds halves to even, as Unity does
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
