/*
 * Spawns ice icon particles that fly into a depot while it is busy. Update accumulates time only
 * in the Busy state. It spawns one particle for each 1/particlesPerSecond seconds of stored time,
 * placed on a 2.2-tile circle and aimed at the centre. Each particle's icon matches the depot's
 * current ice type.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadVacuum : FContainer
{
	public static float particlesPerSecond = 0;

	private Depot mDepot;
	private FParticleDefinition mParticleDef;
	private FParticleSystem mVacuum;
	private float mParticleTimer = 0;
	
	private Dictionary<Ice.Type, FAtlasElement> iceDict = new Dictionary<Ice.Type, FAtlasElement>();

	public LoadVacuum(Depot depot)
	{
		mDepot = depot;
		mVacuum = new FParticleSystem(30);

		iceDict[Ice.Type.Ice1] = Futile.atlasManager.GetElementWithName("gui/small_ice_icon_" + Ice.Type.Ice1.colorString());
		iceDict[Ice.Type.Ice2] = Futile.atlasManager.GetElementWithName("gui/small_ice_icon_" + Ice.Type.Ice2.colorString());

		mParticleDef = new FParticleDefinition("gui/small_ice_icon_green");
		mParticleDef.startColor = new Color(0.5f,0.5f,0.5f,0);
		mParticleDef.endColor = Color.gray;
		
		AddChild(mVacuum);
		ListenForUpdate(Update);
	}
	
	void Update() {
		if(mDepot.currentState.Equals(Building.BuildingState.Busy)) {
			mParticleTimer += Time.deltaTime;
		}

		float rate = particlesPerSecond;
		// A rate of 0 makes time positive infinity, so the loop never runs; a rate of 10 gives one
		// particle per 0.1 seconds.
		float time = 1.0f / rate;

		while(mParticleTimer > time) {
			float angle = Random.value * Mathf.PI * 2;
			float distance = 2.2f*64; // 2.2 tiles
			float x = distance*Mathf.Cos(angle);
			float y = distance*Mathf.Sin(angle);
			Vector2 pos = new Vector2(x, y);
			
			mParticleDef.startScale = 3;
			mParticleDef.endScale = 1;
			mParticleDef.element = iceDict[mDepot.iceType];
			mParticleDef.lifetime = 0.15f;
			// Speed is five times the start offset, pointing inward, so over the 0.15-second
			// lifetime a particle covers three quarters of the way.
			mParticleDef.speedX = -pos.x*5;
			mParticleDef.speedY = -pos.y*5;
			
			mParticleDef.x = pos.x;
			mParticleDef.y = pos.y;
			
			mVacuum.AddParticle(mParticleDef);
			// Leftover time carries over, so a long frame spawns several particles at once.
			mParticleTimer -= time;
		}
	}

}
