// Stand-in for the Futile 2D scene graph: a node of particles that move and age each frame while it is on a stage;
// when full, the oldest gives way. Rendering and sound are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class FParticleSystem : FNode
{
	private class Particle
	{
		public FParticleDefinition definition;
		public float age;
	}

	private int mMaxParticleCount;
	private List<Particle> mParticles = new List<Particle>();

	public FParticleSystem(int maxParticleCount)
	{
		mMaxParticleCount = maxParticleCount;
		ListenForUpdate(Update);
	}

	/// <summary>The definition's values are copied, so it may be changed and added again.</summary>
	public void AddParticle(FParticleDefinition definition)
	{
		if (mParticles.Count >= mMaxParticleCount)
			mParticles.RemoveAt(0);
		Particle particle = new Particle();
		particle.definition = definition.Copy();
		mParticles.Add(particle);
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		for (int i = mParticles.Count - 1; i >= 0; i--)
		{
			Particle particle = mParticles[i];
			particle.age += dt;
			if (particle.age >= particle.definition.lifetime)
			{
				mParticles.RemoveAt(i);
				continue;
			}
			particle.definition.x += particle.definition.speedX * dt;
			particle.definition.y += particle.definition.speedY * dt;
		}
	}
}
