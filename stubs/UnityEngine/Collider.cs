// Stand-in for the Unity engine (UnityEngine): the base of colliders (NGUI's click targets); no physics. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Collider : Component
	{
		/// <summary>A disabled collider takes no clicks.</summary>
		public bool enabled { get; set; } = true;
	}
}
