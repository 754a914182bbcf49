// Stand-in for the Unity engine (UnityEngine): rotations as quaternions (Euler order Z, X, Y as in Unity). Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Euler(Vector3 euler)
		{
			float d = Mathf.Deg2Rad * 0.5f;
			var qx = new Quaternion((float)Math.Sin(euler.x * d), 0f, 0f, (float)Math.Cos(euler.x * d));
			var qy = new Quaternion(0f, (float)Math.Sin(euler.y * d), 0f, (float)Math.Cos(euler.y * d));
			var qz = new Quaternion(0f, 0f, (float)Math.Sin(euler.z * d), (float)Math.Cos(euler.z * d));
			return qy * qx * qz;
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		/// <summary>Euler angles in degrees, each in [0, 360) (not at x = ±90°, which the 2D game never turns to).</summary>
		public Vector3 eulerAngles
		{
			get
			{
				float ex = (float)Math.Asin(-2f * (y * z - w * x));
				float ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
				float ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float a)
		{
			a %= 360f;
			return a < 0f ? a + 360f : a + 0f;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			float cx = q.y * v.z - q.z * v.y, cy = q.z * v.x - q.x * v.z, cz = q.x * v.y - q.y * v.x;
			float ddx = q.y * cz - q.z * cy, ddy = q.z * cx - q.x * cz, ddz = q.x * cy - q.y * cx;
			return new Vector3(v.x + 2f * (q.w * cx + ddx), v.y + 2f * (q.w * cy + ddy), v.z + 2f * (q.w * cz + ddz));
		}
	}
}
