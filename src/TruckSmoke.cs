/*
 * Emits exhaust puffs behind a truck into a particle system on stageTrail. It emits four per
 * second while the truck stands still and fifteen while it moves. The heading comes from the
 * truck's movement since the last frame. It falls back to the sprite's facing when the truck has
 * not moved.
 */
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
		Dropper.DropHard(this.mSmoke, 0.7f + truck.spawn.spawnedTrucks * 0.3f);
		base.ListenForUpdate(this.Update);
	}

	private void Update()
	{
		Vector2 position = this.mTruck.GetPosition();
		Vector2 move = position - this.mOldPos;
		// Movement under 2 units in a frame counts as idle.
		if (move.magnitude < 2f)
		{
			move = Vector2.zero;
		}
		Vector2 velocity = move * (1f / Time.deltaTime);
		Vector2 heading = move.normalized;
		Vector2 driveVelocity = heading * (Truck.speed * this.mTruck.currentSpeedMultiplier * Tile.TILE_SIZE);
		float speedFactor = 0.5f;
		float emission = SMOKE_EMISSION_IDLE;
		this.directionSprite.SetPosition(heading * Tile.TILE_SIZE);
		if (velocity.magnitude > 1f)
		{
			speedFactor = 1f;
			emission = SMOKE_EMISSION_DRIVING;
		}
		this.mOldSpeedFactor = speedFactor;
		Vector2 particleVelocity = Vector2.zero;
		if (driveVelocity.magnitude == 0f)
		{
			particleVelocity = -this.mTruck.truckSprite.directionVector * Tile.TILE_SIZE;
			heading = this.mTruck.truckSprite.directionVector;
		}
		else
		{
			particleVelocity = -heading * Tile.TILE_SIZE;
		}
		this.mParticleTimer += Time.deltaTime;
		Vector2 sideways = new Vector2(heading.y, -heading.x);
		// Idle emission gives a 0.25 s interval.
		float emitInterval = 1f / emission;
		// At 15 per second, emitInterval is about 0.067 s; a 0.2 s frame emits 3 puffs.
		while (this.mParticleTimer > emitInterval)
		{
			// Each puff starts 0.3 tile behind the truck and drifts back at one tile per second,
			// plus a sideways push of up to 25.6. It grows from 0.6 to 1.3 and turns by up to 30
			// degrees either way.
			Vector2 spread = sideways * UnityEngine.Random.Range(-25.6f, 25.6f);
			this.mSmokeDef.lifetime = 0.5f;
			this.mSmokeDef.startRotation = UnityEngine.Random.value * 360f;
			this.mSmokeDef.startScale = 0.6f;
			this.mSmokeDef.endScale = 1.3f;
			this.mSmokeDef.endRotation = this.mSmokeDef.startRotation + UnityEngine.Random.value * 60f - 30f;
			this.mSmokeDef.speedX = particleVelocity.x + spread.x;
			this.mSmokeDef.speedY = particleVelocity.y + spread.y;
			this.mSmokeDef.x = this.mTruck.GetPosition().x + -heading.x * Tile.TILE_SIZE * 0.3f;
			this.mSmokeDef.y = this.mTruck.GetPosition().y + -heading.y * Tile.TILE_SIZE * 0.3f;
			this.mSmoke.AddParticle(this.mSmokeDef);
			this.mParticleTimer -= emitInterval;
		}
		// Saved last, so the next frame measures movement from here.
		this.mOldPos = position;
	}
}
