using System;
using UnityEngine;

public class TruckSmoke : FContainer
{
	private const int SMOKE_EMISSION_IDLE = 4;

	private const int SMOKE_EMISSION_DRIVING = 15;

	private Truck mTruck;

	private Vector2 mOldPos;

	private float mOldSpeedFactor;

	private FSprite directionSprite;

	private float mParticleTimer;

	private FParticleDefinition mSmokeDef;

	private FParticleSystem mSmoke;

	public TruckSmoke(Truck truck, FNode followNode)
	{
		this.mTruck = truck;
		this.directionSprite = new FSprite("placeholder");
		this.directionSprite.scale = 0.2f;
		this.mSmoke = new FParticleSystem(30);
		this.mSmokeDef = new FParticleDefinition("truck/smoke");
		this.mSmokeDef.startColor = Color.gray;
		this.mSmokeDef.endColor = new Color(0.5f, 0.5f, 0.5f, 0f);
		ICDMain.stageTrail.AddChild(this.mSmoke);
		Dropper.DropHard(this.mSmoke, 0.7f + (float)truck.spawn.spawnedTrucks * 0.3f);
		base.ListenForUpdate(new Futile.FutileUpdateDelegate(this.Update));
	}

	private void Update()
	{
		Vector2 position = this.mTruck.GetPosition();
		// A move under 2 units is counted as standing still. This stops idle jitter from switching
		// to the driving rate.
		Vector2 a = position - this.mOldPos;
		if (a.magnitude < 2f)
		{
			a = Vector2.zero;
		}
		Vector2 a2 = a * (1f / Time.deltaTime);
		Vector2 b = a.normalized;
		Vector2 a3 = b * (Truck.speed * this.mTruck.currentSpeedMultiplier * 128f);
		float num = 0.5f;
		// Idle rate of 4 particles per second, which rises to 15 while driving.
		float num2 = 4f;
		this.directionSprite.SetPosition(b * 128f);
		if (a2.magnitude > 1f)
		{
			num = 1f;
			num2 = 15f;
		}
		this.mOldSpeedFactor = num;
		Vector2 b2 = Vector2.zero;
		if (a3.magnitude == 0f)
		{
			b2 = -this.mTruck.truckSprite.directionVector * 128f;
			b = this.mTruck.truckSprite.directionVector;
		}
		else
		{
			b2 = -b * 128f;
		}
		this.mParticleTimer += Time.deltaTime;
		// Perpendicular to the heading, so that each puff is pushed up to a fifth of a tile
		// sideways.
		Vector2 a4 = new Vector2(b.y, -b.x);
		float num3 = 1f / num2;
		// At 15 per second, num3 is about 0.067 s; a 0.2 s frame emits 3 puffs.
		while (this.mParticleTimer > num3)
		{
			Vector2 b3 = a4 * UnityEngine.Random.Range(-25.6f, 25.6f);
			this.mSmokeDef.lifetime = 0.5f;
			this.mSmokeDef.startRotation = UnityEngine.Random.value * 360f;
			this.mSmokeDef.startScale = 0.6f;
			this.mSmokeDef.endScale = 1.3f;
			this.mSmokeDef.endRotation = this.mSmokeDef.startRotation + UnityEngine.Random.value * 60f - 30f;
			this.mSmokeDef.speedX = b2.x + b3.x;
			this.mSmokeDef.speedY = b2.y + b3.y;
			this.mSmokeDef.x = this.mTruck.GetPosition().x + -b.x * 128f * 0.3f;
			this.mSmokeDef.y = this.mTruck.GetPosition().y + -b.y * 128f * 0.3f;
			this.mSmoke.AddParticle(this.mSmokeDef);
			this.mParticleTimer -= num3;
		}
		this.mOldPos = position;
	}
}
