// Stand-in for the Unity engine (UnityEngine): a particle system (nothing is drawn; Play is logged). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public void Play() { Debug.Log("[particles] play " + name); }
	}
}
