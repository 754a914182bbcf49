// Stand-in for the Unity engine (UnityEngine): axis-aligned bounding boxes (NGUI widget bounds). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 mCenter;
		Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size) { mCenter = center; mExtents = size * 0.5f; }

		public Vector3 center { get { return mCenter; } }
		public Vector3 extents { get { return mExtents; } }
		public Vector3 size { get { return mExtents * 2f; } }
		public Vector3 min { get { return mCenter - mExtents; } }
		public Vector3 max { get { return mCenter + mExtents; } }

		/// <summary>Grows the box to hold the point.</summary>
		public void Encapsulate(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
			hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			mCenter = (lo + hi) * 0.5f;
			mExtents = (hi - lo) * 0.5f;
		}
	}
}
