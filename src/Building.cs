/*
 * Base for buildings on a tile that trucks visit, run as a state machine over BuildingState. The
 * constructor attaches the building to its own tile and to a connected tile (the southern
 * neighbour by default), then hides the progress sprite. TruckArrives stores the truck and enters
 * WaitingForInteraction, and subclasses move on to Busy. In Busy, a timer scaled by the truck's
 * speed fills the progress sprite until GetNextStateWhenTruckIsDone picks the next state and the
 * truck is released.
 */
using System;
using UnityEngine;

public class Building : StateMachineFutile
{
	public enum BuildingState
	{
		Nothing,
		HasWish,
		WaitingForInteraction,
		Busy
	}
	
	protected Tile mParentTile;
	protected Tile connectedTile;
	protected Truck mTruck;
	protected FWipeSprite mProgressSprite;
	protected float busyTimer;
	
	public Building(Tile tile) 
	{
		mParentTile = tile;
		SetPosition(tile.GetPosition());
		
		// AttachToBuilding and InitProgressSprite are virtual and run inside the base constructor,
		// so subclass overrides execute before the subclass constructor body has assigned its own
		// fields.
		AttachToBuilding();
		InitProgressSprite();

		mProgressSprite.scale = 0;

	}
	
	public virtual void TruckArrivesAtTile(Truck truck)
	{
	}
	
	public virtual void TruckLeavesTile(Truck truck)
	{
	}
	
	public virtual bool TruckCanDrag()
	{
		return true;
	}
	
	protected virtual void AttachToBuilding()
	{
        mParentTile.AttachBuilding(this);
        connectedTile = GetTileToConnect();
        connectedTile.AttachBuilding(this);
	}
	
	protected virtual void InitProgressSprite()
	{
		mProgressSprite = new FWipeSprite("placeholder");
	}
	
	public virtual Vector2 GetTargetPosition(Tile tile)
	{
		return tile.GetPosition();
	}
	
	protected virtual float GetBusyDuration()
	{
		return 1f;
	}
	
	protected virtual Tile GetTileToConnect()
	{
		return mParentTile.neighbours[Tile.DIRECTION_SOUTH];
	}
	
	public virtual bool WantsTruck(Truck truck){
		return false;
	}
	
	public virtual bool IsTileAccessible(Truck truck, Tile tile){
		return true;
	}
	
	public virtual void TruckArrives(Truck truck)
	{
		mTruck = truck;
        currentState = BuildingState.WaitingForInteraction;
	}
	
	public virtual void TruckLeaves(Truck truck)
	{
		// Leaving while still waiting means no work began, so the truck is dropped and the wish
		// restored; in any other state the building goes idle and mTruck is not cleared here.
		if(currentState.Equals(BuildingState.WaitingForInteraction)){
			mTruck = null;
			currentState = BuildingState.HasWish;
		} else {
			currentState = BuildingState.Nothing;
		}
	}
	
	protected virtual BuildingState GetNextStateWhenTruckIsDone()
	{
		return BuildingState.Nothing;
	}
	
	public virtual void OnClick()
	{}
	
	protected virtual void Nothing_EnterState()
	{
	}
	
	protected virtual void Nothing_Update()
	{
	}
	
	protected virtual void Nothing_ExitState()
	{
	}
	
	protected virtual void HasWish_EnterState()
	{
	}
	
	protected virtual void HasWish_Update()
	{
	}
	
	protected virtual void HasWish_ExitState()
	{
	}
	
	protected virtual void WaitingForInteraction_EnterState()
	{

	}
	
	protected virtual void WaitingForInteraction_Update()
	{

	}
	
	protected virtual void WaitingForInteraction_ExitState()
	{

	}
	
	protected virtual void Busy_EnterState()
	{
		// Busy_EnterState and Busy_ExitState both dereference mTruck, so Busy may only be entered
		// after TruckArrives has stored a truck.
		busyTimer = 0;
		
		mTruck.BuildingStarts();
		mProgressSprite.scale = 1;
		mProgressSprite.wipeBottomAmount = 0;
	}
	
	protected virtual void Busy_Update()
	{
		// Progress scales with the truck's speed: with multiplier 2 and a 1s duration, 0.25s of
		// frames gives busyTimer 0.5, and the bar shows half wiped.
		busyTimer += Time.deltaTime * mTruck.currentSpeedMultiplier;
		if(busyTimer > GetBusyDuration()){
			currentState = GetNextStateWhenTruckIsDone();
		}
		
		mProgressSprite.wipeBottomAmount = busyTimer / GetBusyDuration();
	}
	
	protected virtual void Busy_ExitState()
	{
		mTruck.BuildingDone();
		mTruck = null;
		
		mProgressSprite.scale = 0;
	}

	public Tile parentTile
	{
		get { return mParentTile; }
	}
}
