// Stand-in for the Unity engine (UnityEngine): a box collider in its object's local space; no physics. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
