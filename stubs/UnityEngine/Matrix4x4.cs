// Stand-in for the Unity engine (UnityEngine): 4x4 transformation matrices (affine only). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	/// <summary>
	/// Row-major 4x4 matrices in which m03, m13 and m23 hold the translation. TRS builds its
	/// columns from the quaternion-rotated scale axes, and Transform goes from world to local
	/// through InverseTRS, which inverts each scale axis and zeroes any axis whose scale is zero.
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		public static Matrix4x4 Scale(Vector3 s)
		{
			return new Matrix4x4 { m00 = s.x, m11 = s.y, m22 = s.z, m33 = 1f };
		}

		/// <summary>Translation, rotation and scale, applied scale first.</summary>
		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s)
		{
			Vector3 ax = q * new Vector3(s.x, 0f, 0f), ay = q * new Vector3(0f, s.y, 0f), az = q * new Vector3(0f, 0f, s.z);
			return new Matrix4x4 {
				m00 = ax.x, m01 = ay.x, m02 = az.x, m03 = p.x,
				m10 = ax.y, m11 = ay.y, m12 = az.y, m13 = p.y,
				m20 = ax.z, m21 = ay.z, m22 = az.z, m23 = p.z,
				m33 = 1f };
		}

		/// <summary>The inverse of TRS(p, q, s); a zero scale axis maps to zero.</summary>
		internal static Matrix4x4 InverseTRS(Vector3 p, Quaternion q, Vector3 s)
		{
			Quaternion iq = Quaternion.Inverse(q);
			Vector3 ax = iq * Vector3.right, ay = iq * Vector3.up, az = iq * Vector3.forward;
			float sx = s.x != 0f ? 1f / s.x : 0f, sy = s.y != 0f ? 1f / s.y : 0f, sz = s.z != 0f ? 1f / s.z : 0f;
			var m = new Matrix4x4 {
				m00 = ax.x * sx, m01 = ay.x * sx, m02 = az.x * sx,
				m10 = ax.y * sy, m11 = ay.y * sy, m12 = az.y * sy,
				m20 = ax.z * sz, m21 = ay.z * sz, m22 = az.z * sz,
				m33 = 1f };
			Vector3 t = m.MultiplyVector(-p);
			m.m03 = t.x; m.m13 = t.y; m.m23 = t.z;
			return m;
		}

		public Vector3 MultiplyPoint3x4(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			return new Matrix4x4 {
				m00 = a.m00 * b.m00 + a.m01 * b.m10 + a.m02 * b.m20 + a.m03 * b.m30,
				m01 = a.m00 * b.m01 + a.m01 * b.m11 + a.m02 * b.m21 + a.m03 * b.m31,
				m02 = a.m00 * b.m02 + a.m01 * b.m12 + a.m02 * b.m22 + a.m03 * b.m32,
				m03 = a.m00 * b.m03 + a.m01 * b.m13 + a.m02 * b.m23 + a.m03 * b.m33,
				m10 = a.m10 * b.m00 + a.m11 * b.m10 + a.m12 * b.m20 + a.m13 * b.m30,
				m11 = a.m10 * b.m01 + a.m11 * b.m11 + a.m12 * b.m21 + a.m13 * b.m31,
				m12 = a.m10 * b.m02 + a.m11 * b.m12 + a.m12 * b.m22 + a.m13 * b.m32,
				m13 = a.m10 * b.m03 + a.m11 * b.m13 + a.m12 * b.m23 + a.m13 * b.m33,
				m20 = a.m20 * b.m00 + a.m21 * b.m10 + a.m22 * b.m20 + a.m23 * b.m30,
				m21 = a.m20 * b.m01 + a.m21 * b.m11 + a.m22 * b.m21 + a.m23 * b.m31,
				m22 = a.m20 * b.m02 + a.m21 * b.m12 + a.m22 * b.m22 + a.m23 * b.m32,
				m23 = a.m20 * b.m03 + a.m21 * b.m13 + a.m22 * b.m23 + a.m23 * b.m33,
				m30 = a.m30 * b.m00 + a.m31 * b.m10 + a.m32 * b.m20 + a.m33 * b.m30,
				m31 = a.m30 * b.m01 + a.m31 * b.m11 + a.m32 * b.m21 + a.m33 * b.m31,
				m32 = a.m30 * b.m02 + a.m31 * b.m12 + a.m32 * b.m22 + a.m33 * b.m32,
				m33 = a.m30 * b.m03 + a.m31 * b.m13 + a.m32 * b.m23 + a.m33 * b.m33 };
		}
	}
}
