/*
 * Shows a flame burst behind a truck as it pulls away from a house. Update steps through three
 * phases. While the truck is Busy at a House target with its leader node nearly still, the effect
 * is primed. Once the truck is Moving and the leader moves more than 1 unit in a frame, the big
 * flame sprite goes onto stageTrail and the effect turns active. While active, UpdateFire places
 * the big flame and emits small flame particles until the leader slows below 1 unit per second or
 * activeTime seconds pass.
 */
using System;
using UnityEngine;

public class TruckFire : FContainer
{
	public static int fireEmission = 15;

	public static float activeTime = 1f;

	private bool mPrimed;

	private bool mActive;

	private float mActiveTimer;

	private Truck mTruck;

	private FNode mFollowNode;

	private Vector2 mOldPos;

	private Vector2 mOldFollowPos;

	private float mOldSpeedFactor;

	private FSprite directionSprite;

	private float mParticleTimer;

	private FParticleDefinition mFireDef;

	private FParticleSystem mFire;

	private FSprite mBigFlame;

	public TruckFire(Truck truck, FNode followNode)
	{
		this.mTruck = truck;
		this.mFollowNode = followNode;
		this.directionSprite = new FSprite("placeholder");
		this.directionSprite.scale = 0.2f;
		this.mFire = new FParticleSystem(30);
		this.mFireDef = new FParticleDefinition("truck/fx/flame_small");
		this.mFireDef.startColor = Color.gray;
		this.mFireDef.endColor = new Color(0.5f, 0.5f, 0.5f, 0f);
		this.mBigFlame = new FSprite("truck/fx/flame");
		this.mBigFlame.anchorX = 0f;
		this.mBigFlame.scaleX = 0.8f;
		this.mBigFlame.scaleY = 0.8f;
		// Scale X and scale Y loop ping-pong with different periods (0.1 s and 0.13 s), so the two
		// pulses drift in and out of step.
		TweenConfig tweenConfig = new TweenConfig().floatProp("scaleX", 1.4f, false).setEaseType(EaseType.QuadInOut).setIterations(-1);
		tweenConfig.loopType = LoopType.PingPong;
		TweenConfig tweenConfig2 = new TweenConfig().floatProp("scaleY", 1.1f, false).setEaseType(EaseType.QuadInOut).setIterations(-1);
		tweenConfig2.loopType = LoopType.PingPong;
		Go.to(this.mBigFlame, 0.1f, tweenConfig);
		Go.to(this.mBigFlame, 0.13f, tweenConfig2);
		ICDMain.stageTrail.AddChild(this.mFire);
		base.ListenForUpdate(this.Update);
	}

	private void Update()
	{
		Vector2 leaderMove = this.mFollowNode.GetPosition() - this.mOldFollowPos;
		Vector2 leaderVelocity = leaderMove * (1f / Time.deltaTime);
		if (this.mActive)
		{
			this.UpdateFire();
			this.mActiveTimer += Time.deltaTime;
			if (leaderVelocity.magnitude < 1f || this.mActiveTimer > TruckFire.activeTime)
			{
				ICDMain.stageTrail.RemoveChild(this.mBigFlame);
				this.mActive = false;
			}
		}
		else if (this.mPrimed)
		{
			if (this.mTruck.currentState.Equals(Truck.TruckState.Moving) && leaderMove.magnitude > 1f)
			{
				// The flame is parked far off-screen until UpdateFire positions it on the next
				// Update.
				this.mBigFlame.y = -10000f;
				ICDMain.stageTrail.AddChild(this.mBigFlame);
				this.mActiveTimer = 0f;
				this.mActive = true;
				this.mPrimed = false;
			}
		}
		else if (leaderMove.magnitude < 1f && this.mTruck.currentState.Equals(Truck.TruckState.Busy) && this.mTruck.currentTarget != null && this.mTruck.currentTarget.building != null && this.mTruck.currentTarget.building is House)
		{
			this.mPrimed = true;
		}
		// Both old positions are saved on every frame in every phase, so the next frame measures
		// movement from here.
		this.mOldPos = this.mTruck.GetPosition();
		this.mOldFollowPos = this.mFollowNode.GetPosition();
	}

	private void UpdateFire()
	{
		Vector2 position = this.mTruck.GetPosition();
		Vector2 move = position - this.mOldPos;
		// Movement under 2 units in a frame counts as standing still.
		if (move.magnitude < 2f)
		{
			move = Vector2.zero;
		}
		Vector2 velocity = move * (1f / Time.deltaTime);
		Vector2 heading = move.normalized;
		Vector2 driveVelocity = heading * (Truck.speed * this.mTruck.currentSpeedMultiplier * Tile.TILE_SIZE);
		float speedFactor = 0.5f;
		float emission = 0f;
		this.directionSprite.SetPosition(heading * Tile.TILE_SIZE);
		if (velocity.magnitude > 1f)
		{
			speedFactor = 1f;
			// The number of particles per second; a still truck gets zero, which makes
			// emitInterval infinite, so no particles are emitted.
			emission = TruckFire.fireEmission;
		}
		this.mOldSpeedFactor = speedFactor;
		Vector2 particleVelocity = Vector2.zero;
		// With no movement, the heading falls back to the sprite's facing so that the flame still
		// trails behind it.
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
		float emitInterval = 1f / emission;
		Vector2 flamePos = Vector2.zero;
		// The flame sits 0.3 tile behind the truck, or 0.5 tile horizontally when it carries ice,
		// and is raised 0.15 tile by vertical heading. A heading of (0,1) therefore puts it 0.15
		// tile below the truck's y.
		float rearDistance = 0.3f;
		if (this.mTruck.GetIceAmount() > 0)
		{
			rearDistance = 0.5f;
		}
		flamePos.x = this.mTruck.GetPosition().x + -heading.x * Tile.TILE_SIZE * rearDistance;
		flamePos.y = this.mTruck.GetPosition().y + -heading.y * Tile.TILE_SIZE * 0.3f;
		flamePos.y += Mathf.Abs(heading.y) * Tile.TILE_SIZE * 0.15f;
		// This vector is perpendicular to the heading. Each particle is shifted along it by up to
		// 25.6 units either way, which widens the flame.
		Vector2 sideways = new Vector2(heading.y, -heading.x);
		while (this.mParticleTimer > emitInterval)
		{
			Vector2 spread = sideways * UnityEngine.Random.Range(-25.6f, 25.6f);
			this.mFireDef.lifetime = 0.5f;
			this.mFireDef.startRotation = RXUtils.GetAngle(heading) + 180f;
			this.mFireDef.endRotation = this.mFireDef.startRotation;
			// Particles drift backward at one tile per second, and their rotation is fixed along
			// the heading.
			this.mFireDef.speedX = particleVelocity.x;
			this.mFireDef.speedY = particleVelocity.y;
			this.mFireDef.x = flamePos.x + spread.x;
			this.mFireDef.y = flamePos.y + spread.y;
			this.mFire.AddParticle(this.mFireDef);
			this.mParticleTimer -= emitInterval;
		}
		this.mBigFlame.x = flamePos.x;
		this.mBigFlame.y = flamePos.y;
		this.mBigFlame.rotation = RXUtils.GetAngle(heading) + 180f;
	}
}
