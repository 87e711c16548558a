// Stand-in for UnityEngine's Quaternion (Unity is not available here).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Implements only a few of Unity's Quaternion members, with Unity's conventions for rotation
	/// order and angle ranges.
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Unity's order: z first, then x, then y (degrees)
		public static Quaternion Euler(Vector3 euler)
		{
			return Axis(0f, 1f, 0f, euler.y) * Axis(1f, 0f, 0f, euler.x) * Axis(0f, 0f, 1f, euler.z);
		}

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
		}

		// degrees, each in 0..360
		public Vector3 eulerAngles
		{
			get
			{
				float sinX = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
				float ex = (float)Math.Asin(sinX), ey, ez;
				if (Math.Abs(sinX) < 0.9999f)
				{
					ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				}
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(float radians)
		{
			float d = radians * Mathf.Rad2Deg % 360f;
			return d < 0f ? d + 360f : d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 p)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2, xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * p.x + (xy - wz) * p.y + (xz + wy) * p.z,
				(xy + wz) * p.x + (1f - (xx + zz)) * p.y + (yz - wx) * p.z,
				(xz - wy) * p.x + (yz + wx) * p.y + (1f - (xx + yy)) * p.z);
		}
	}
}
