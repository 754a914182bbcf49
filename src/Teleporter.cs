/*
 * A building that pairs with the previously placed teleporter and sends a waiting truck to its
 * partner's tile. Construction links the pair, makes sure the tile has a road, re-runs Init on it
 * and its neighbours, and builds the sphere and bubble animations. A truck's arrival sets
 * WaitingForInteraction. Once the partner is idle and empty the state becomes Busy, and leaving
 * Busy teleports the truck and plays the send animation at both ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Teleporter : Building
{	
	private FSprite sprite;
	private FSprite sphere;
	private List<FSprite> bubbles;
	private TweenConfig mSphereYTC;
	private TweenConfig mSphereATC;
	
	private TweenConfig mBubbleYTC;
	
	private TweenConfig mSphereEngulfTC;
	private TweenConfig mSphereEngulfYTC;
	
	private TweenConfig mSphereSendTC;
	private TweenConfig mSphereSend2TC;
	private TweenConfig mSphereSend3TC;
	
	private List<Tween> mTweens;
	
	private List<Tween> mBubbleTweens;
	
	public Truck lastReceivedTruck;
	
	public Teleporter otherTP;
	
	public Teleporter(Tile parent, int direction, List<Teleporter> teleporters) : base(parent) {
		
		SetPosition(parentTile.GetPosition());
		
		// The newest teleporter pairs with the list's last entry and overwrites that entry's
		// partner; with an empty list otherTP stays null.
		if (teleporters.Count>0) {
			otherTP = teleporters[teleporters.Count-1];
			otherTP.otherTP = this;
		}
		
		if (parent.drivable==null) {
			parent.drivable = new Road(parent);
		}
		
		// -1 leaves the road open from every side.
		if (direction != -1) {
			parent.drivable.exclusiveAccessDirection = direction;
		}
		
		parent.drivable.Init();
		
		// Neighbouring roads are re-initialised so their art reflects the new road here.
		for (int i=0; i<Tile.DIRECTIONS; i++) {
			if (parent.neighbours[i] != null && parent.neighbours[i].drivable != null) {
				parent.neighbours[i].drivable.Init();
			}
		}
		
		sprite = new FSprite("teleporter/teleporter");
		sprite.SetPosition(GetPosition());
		sprite.sortZ = -GetPosition().y;
		
		sphere = new FSprite("teleporter/teleporter_sphere");
		sphere.scale = 0.3f;
		sphere.alpha = 0.7f;
		sphere.SetPosition(GetPosition());
		sphere.y += 92;
		sphere.sortZ = -GetPosition().y + 92;
		
		mSphereYTC = new TweenConfig().floatProp("y",sphere.y + 16f).
			setIterations(-1, LoopType.PingPong);
		
		mSphereATC = new TweenConfig().floatProp("alpha",0.5f).
			setIterations(-1, LoopType.PingPong);
		
		// The engulf tween grows the sphere to full size and lowers it to just above the tile
		// centre.
		mSphereEngulfTC = new TweenConfig().floatProp("scale",1f).floatProp("alpha",1).floatProp("y",GetPosition().y+16f).setEaseType(EaseType.ExpoOut);
		
		mSphereSendTC = new TweenConfig().floatProp("alpha",0).floatProp("scale",1.5f);
		
		mSphereSend2TC = new TweenConfig().floatProp("scale",0.3f);
		
		// The last send step returns the sphere to its resting height, 92 above the tile.
		mSphereSend3TC = new TweenConfig().floatProp("alpha",0.7f).floatProp("y",GetPosition().y + 92).setEaseType(EaseType.ExpoIn);
		
		// Bubbles rise to 160 above the tile and then jump back to their start.
		mBubbleYTC = new TweenConfig().floatProp("y",GetPosition().y+160).setIterations(-1, LoopType.RestartFromBeginning);
		
		mTweens = new List<Tween>();
		
		mBubbleTweens = new List<Tween>();
		
		bubbles = new List<FSprite>();
		FContainer bubbleHolder = new FContainer();
		for (int i = 0; i < 6; i++) {
			bubbles.Add(new FSprite("teleporter/teleporter_particle"));
			bubbles[i].scale = UnityEngine.Random.Range(0.3f,0.7f);
			bubbles[i].alpha = UnityEngine.Random.Range(0.4f,0.8f);
			bubbles[i].SetPosition(new Vector2(GetPosition().x + UnityEngine.Random.Range(-45f,45f), GetPosition().y + UnityEngine.Random.Range(-92f,0f)));
			// Together with the random offset, bubbles start between 28 below and 64 above the
			// tile centre.
			bubbles[i].y+=64;
			bubbleHolder.AddChild(bubbles[i]);
			
			mBubbleTweens.Add(Go.to(bubbles[i],UnityEngine.Random.Range(0.8f,1.4f),mBubbleYTC));
		}
		parentTile.town.AddChild(bubbleHolder);
		ICDMain.stageRoad.AddChild(sprite);
		parentTile.town.AddChild(sphere);
		
		currentState = BuildingState.Nothing;
		
		Dropper.DropHard(sprite,Dropper.GetTileDelay(parent)+1);
		// Only the sphere's drop starts the idle loops, through DropComplete.
		Tween t = Dropper.DropHard(sphere,Dropper.GetTileDelay(parent)+1);
		t.setOnCompleteHandler(DropComplete);
		Dropper.DropHard(bubbleHolder, Dropper.GetTileDelay(parent)+1);
		
		AddChild(mProgressSprite);
	}
	
	private void DropComplete(AbstractTween tween) {
		mTweens.Add(Go.to(sphere,UnityEngine.Random.Range(1.2f,1.7f), mSphereYTC));
		mTweens.Add(Go.to(sphere,UnityEngine.Random.Range(1f,2f), mSphereATC));
	}
	
	protected override void AttachToBuilding ()
	{
		parentTile.AttachBuilding(this);
	}

	public override void TruckArrives(Truck truck)
	{
		Debug.Log("TruckArrives x,y: " + parentTile.x + ", " + parentTile.y);
		mTruck = truck;
		
		mTruck.pathFinder.StopDragging();
		mTruck.pathFinder.Reset();
		
		currentState = BuildingState.WaitingForInteraction;
	}
	
	public override void TruckLeaves(Truck truck)
	{
		base.TruckLeaves (truck);
	}

	public override bool WantsTruck(Truck truck)
	{
		// A truck that just came out of this teleporter isn't sent straight back; the mark is
		// cleared in TruckLeavesTile.
		if (truck == lastReceivedTruck) {
			return false;
		}
		
		// The truck must not be dragged, must have no queued path, must be allowed onto the
		// partner tile from here, and the partner must be idle and empty.
		if (!truck.pathFinder.isDragging && truck.numTiles == 0 && otherTP.parentTile.IsAllowed(truck, parentTile) && OtherTPAccepts()) {
			return true;
		}
		return false;
	}
	
	public override void TruckArrivesAtTile(Truck truck) {
	}
	
	public override void TruckLeavesTile(Truck truck) {
		lastReceivedTruck = null;
	}
	
	public override bool TruckCanDrag ()
	{
		return currentState.Equals(BuildingState.Nothing);
	}
	
	/// <summary>
	/// Entry is allowed only onto an empty tile: always from the partner tile, otherwise only when
	/// both teleporters are idle and the partner tile is empty.
	/// </summary>
	public override bool IsTileAccessible(Truck truck, Tile tile) {
		if (parentTile.truck == null) {
			if (tile == otherTP.parentTile) {
				Debug.Log ("Request from other tile accepted for truck " + truck.lane);
				return true;
			}
			else if (otherTP.parentTile.truck == null && currentState.Equals(Building.BuildingState.Nothing) && otherTP.currentState.Equals(Building.BuildingState.Nothing)) {
				Debug.Log ("Request accepted for truck " + truck.lane);
			}
			
			return (otherTP.parentTile.truck == null && currentState.Equals(Building.BuildingState.Nothing) && otherTP.currentState.Equals(Building.BuildingState.Nothing));
		}
		return false;
	}
	
	/// <summary>
	/// Polled while waiting; the move to Busy happens on the first update in which the partner is
	/// free.
	/// </summary>
	protected override void WaitingForInteraction_Update()
	{
		if(OtherTPAccepts())
		{
			currentState = BuildingState.Busy;
		}
	}
	
	public void PrepareForTruck() {
		Debug.Log ("PrepareForTruck called?!");
		
		foreach (Tween tween in mBubbleTweens) {
			tween.timeScale = 4;
		}
		
		foreach (FSprite s in bubbles) {
			s.alpha = 1;
		}
		
		foreach (Tween tween in mTweens) {
			tween.destroy();
		}
		
		// GetBusyDuration is 0.1, so the delay is max(0, 0.1 - 0.3) = 0; setDelay changes the
		// shared config that Busy_EnterState also uses.
		Go.to(sphere,0.3f,mSphereEngulfTC.setDelay(Mathf.Max(0,GetBusyDuration()-0.3f)));
	}
	
	/// <summary>
	/// Both ends start their engulf animation together, the partner through PrepareForTruck.
	/// </summary>
	protected override void Busy_EnterState ()
	{
		if (otherTP != null) {
			otherTP.PrepareForTruck();
		}
		
		foreach (Tween tween in mBubbleTweens) {
			tween.timeScale = 4;
		}
		
		foreach (FSprite s in bubbles) {
			s.alpha = 1;
		}
		
		foreach (Tween tween in mTweens) {
			tween.destroy();
		}
		
		Go.to(sphere,0.3f,mSphereEngulfTC.setDelay(0));
	}
	
	public void ReceiveTruck() {
		TweenChain tweenChain = new TweenChain();
		tweenChain.append(new Tween(sphere, 0.4f, mSphereSendTC));
		tweenChain.append(new Tween(sphere, 0.01f, mSphereSend2TC));
		tweenChain.append(new Tween(sphere, 0.4f, mSphereSend3TC));
		tweenChain.setOnCompleteHandler(delegate(AbstractTween c) {
			restartIdleAnim();
		});
		tweenChain.play();
	}
	
	protected override void Busy_ExitState ()
	{
		if (otherTP != null) {
			otherTP.ReceiveTruck();
		}
		
		// The truck is marked before teleporting so the partner's WantsTruck rejects it on
		// arrival.
		otherTP.lastReceivedTruck = mTruck;
		mTruck.Teleport(otherTP.parentTile);
		
		TweenChain tweenChain = new TweenChain();
		tweenChain.append(new Tween(sphere, 0.4f, mSphereSendTC));
		tweenChain.append(new Tween(sphere, 0.01f, mSphereSend2TC));
		tweenChain.append(new Tween(sphere, 0.4f, mSphereSend3TC));
		tweenChain.setOnCompleteHandler(delegate(AbstractTween c) {
			restartIdleAnim();
		});
		tweenChain.play();
		
		// Cleared before the base exit logic runs.
		busyTimer = 0f;
		base.Busy_ExitState ();
	}
	
	private void restartIdleAnim() {
		Debug.Log ("ping");
		sphere.scale = 0.3f;
		
		foreach (Tween tween in mBubbleTweens) {
			tween.timeScale = 1;
		}
		
		foreach (FSprite s in bubbles) {
			s.alpha = UnityEngine.Random.Range(0.4f,0.8f);
		}
		
		// A fresh list replaces the tweens destroyed when Busy began.
		mTweens = new List<Tween>();
		
		mTweens.Add(Go.to(sphere,UnityEngine.Random.Range(1.2f,1.7f), mSphereYTC));
		mTweens.Add(Go.to(sphere,UnityEngine.Random.Range(1f,2f), mSphereATC));
	}
	
	private bool OtherTPAccepts() {
		// The partner accepts only when idle with no truck on its tile.
		return otherTP.currentState.Equals(BuildingState.Nothing) && otherTP.parentTile.truck == null;
	}
	
	protected override float GetBusyDuration ()
	{
		return 0.1f;
	}
}
