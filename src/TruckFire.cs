using System;
using UnityEngine;

/// <summary>
/// Flame burst played after a truck finishes work at a House and drives away again.
/// </summary>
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
		TweenConfig tweenConfig = new TweenConfig().floatProp("scaleX", 1.4f, false).setEaseType(EaseType.QuadInOut).setIterations(-1);
		tweenConfig.loopType = LoopType.PingPong;
		TweenConfig tweenConfig2 = new TweenConfig().floatProp("scaleY", 1.1f, false).setEaseType(EaseType.QuadInOut).setIterations(-1);
		tweenConfig2.loopType = LoopType.PingPong;
		Go.to(this.mBigFlame, 0.1f, tweenConfig);
		Go.to(this.mBigFlame, 0.13f, tweenConfig2);
		ICDMain.stageTrail.AddChild(this.mFire);
		base.ListenForUpdate(new Futile.FutileUpdateDelegate(this.Update));
	}

	private void Update()
	{
		Vector2 a = this.mFollowNode.GetPosition() - this.mOldFollowPos;
		// Velocity in units per second. A frame with zero deltaTime would divide by zero.
		Vector2 a2 = a * (1f / Time.deltaTime);
		if (this.mActive)
		{
			this.UpdateFire();
			this.mActiveTimer += Time.deltaTime;
			// The flame goes out when the leader stops or after activeTime seconds.
			if (a2.magnitude < 1f || this.mActiveTimer > TruckFire.activeTime)
			{
				ICDMain.stageTrail.RemoveChild(this.mBigFlame);
				this.mActive = false;
			}
		}
		else if (this.mPrimed)
		{
			if (this.mTruck.currentState.Equals(Truck.TruckState.Moving) && a.magnitude > 1f)
			{
				// Placed off screen until the next UpdateFire call positions it.
				this.mBigFlame.y = -10000f;
				ICDMain.stageTrail.AddChild(this.mBigFlame);
				this.mActiveTimer = 0f;
				this.mActive = true;
				this.mPrimed = false;
			}
		}
		else if (a.magnitude < 1f && this.mTruck.currentState.Equals(Truck.TruckState.Busy) && this.mTruck.currentTarget != null && this.mTruck.currentTarget.building != null && this.mTruck.currentTarget.building is House)
		{
			this.mPrimed = true;
		}
		this.mOldPos = this.mTruck.GetPosition();
		this.mOldFollowPos = this.mFollowNode.GetPosition();
	}

	private void UpdateFire()
	{
		Vector2 position = this.mTruck.GetPosition();
		Vector2 a = position - this.mOldPos;
		// Jitter under 2 units is treated as standing still.
		if (a.magnitude < 2f)
		{
			a = Vector2.zero;
		}
		Vector2 a2 = a * (1f / Time.deltaTime);
		Vector2 b = a.normalized;
		Vector2 a3 = b * (Truck.speed * this.mTruck.currentSpeedMultiplier * 128f);
		float num = 0.5f;
		float num2 = 0f;
		this.directionSprite.SetPosition(b * 128f);
		if (a2.magnitude > 1f)
		{
			num = 1f;
			// The number of particles per second; a still truck gets zero, which makes num3
			// infinite, so no particles are emitted.
			num2 = (float)TruckFire.fireEmission;
		}
		this.mOldSpeedFactor = num;
		Vector2 b2 = Vector2.zero;
		if (a3.magnitude == 0f)
		{
			// When stopped, the sprite's facing is used, so the flame still points backwards.
			b2 = -this.mTruck.truckSprite.directionVector * 128f;
			b = this.mTruck.truckSprite.directionVector;
		}
		else
		{
			b2 = -b * 128f;
		}
		this.mParticleTimer += Time.deltaTime;
		float num3 = 1f / num2;
		Vector2 b3 = Vector2.zero;
		float num4 = 0.3f;
		// A loaded truck sets its flame farther back: half a tile instead of 0.3 tile.
		if (this.mTruck.GetIceAmount() > 0)
		{
			num4 = 0.5f;
		}
		b3.x = this.mTruck.GetPosition().x + -b.x * 128f * num4;
		b3.y = this.mTruck.GetPosition().y + -b.y * 128f * 0.3f;
		b3.y += Mathf.Abs(b.y) * 128f * 0.15f;
		Vector2 a4 = new Vector2(b.y, -b.x);
		// Emits enough particles to keep up with the elapsed time, even on long frames.
		while (this.mParticleTimer > num3)
		{
			Vector2 b4 = a4 * UnityEngine.Random.Range(-25.6f, 25.6f);
			this.mFireDef.lifetime = 0.5f;
			this.mFireDef.startRotation = RXUtils.GetAngle(b) + 180f;
			this.mFireDef.endRotation = this.mFireDef.startRotation;
			this.mFireDef.speedX = b2.x;
			this.mFireDef.speedY = b2.y;
			this.mFireDef.x = b3.x + b4.x;
			this.mFireDef.y = b3.y + b4.y;
			this.mFire.AddParticle(this.mFireDef);
			this.mParticleTimer -= num3;
		}
		this.mBigFlame.x = b3.x;
		this.mBigFlame.y = b3.y;
		this.mBigFlame.rotation = RXUtils.GetAngle(b) + 180f;
	}
}
