using UnityEngine;

/// <summary>
/// Holds a Unity particle system in the Futile scene. Unlike a node that removes itself when its
/// particles are done, it stays, so the system can be played again. The flag is not read: Unity draws
/// the particles itself.
/// </summary>
public class FAlwaysKeepUnityParticleSystem : FNode
{
	private ParticleSystem mParticleSystem;

	public FAlwaysKeepUnityParticleSystem(GameObject gameObject, bool shouldLinkPosition)
	{
		mParticleSystem = gameObject.GetComponent<ParticleSystem>();
	}

	public ParticleSystem particleSystem
	{
		get { return mParticleSystem; }
	}
}
