/*
 * Ice depot building that loads trucks with ice of its current type. It connects to its own tile
 * and adds a hidden Drivable there that can only be entered from the south. Building, road and
 * closed-sign sprites go on the town stage, while the progress bar and ice-type switcher go on the
 * overlay in global coordinates. The depot offers itself (HasWish) while the town's ice heap has
 * energy and goes straight from WaitingForInteraction to Busy. When loading finishes it fills the
 * truck, plays a sound and cheers neighbouring houses. Tapping a waiting depot with no truck opens
 * the switcher, and a type change runs a timed SwitchingDepot state before the depot wishes again.
 */
using System;
using UnityEngine;

public class Depot : Building, FCapturedTouchableInterface, FSingleTouchableInterface
{
	public static float truckLoadDuration = 1f;
	public static float iceTypeSwitchDuration = 1f;
	public static int startCharges;
	
	GSpineSprite mSprite;
	FSprite mRoadSprite;
	FSprite mProgressBackground;
	FSprite mClosedSprite;
	TweenConfig mClosedSpriteTC;
	IceTypeSwitcher mSwitcher;
	FSprite mDepotSwitchSprite;
	LoadVacuum mVacuum;
	float mDepotSwitchTimer;
	
	Rect mTouchRect;
	Ice.Type mIceType;
	
	public enum DepotState
	{
		SwitchingDepot
	}
	
	public Depot(Tile tile, Ice.Type iceType) : base(tile)
	{
		mIceType = iceType;
		
		mSprite = new GSpineSprite("depot");
		mSprite.color = Color.gray;
		// The skin comes from the ice type's colour string, and SwitchIceType reapplies it
		// whenever the type changes.
		mSprite.SetSkin(mIceType.colorString());
		
		mSprite.SetPosition(GetPosition() + new Vector2(0, -64));
		mSprite.sortZ = - GetPosition().y;
		
		mClosedSprite = new FSprite("depot/depot-stop");
		mClosedSprite.anchorY = 0;
		mClosedSprite.SetPosition(GetPosition() + new Vector2(0, -64));
		mClosedSprite.sortZ = - GetPosition().y+64;
		mClosedSprite.scale = 0;
		// The tween is built once with a random delay of up to 0.3s and reused by CloseDepot,
		// which scales the sign from 0 to 1 with an elastic ease.
		mClosedSpriteTC = new TweenConfig().floatProp("scale",1f, false).setEaseType(EaseType.ElasticOut).setDelay(UnityEngine.Random.value * 0.3f); 
		
		mRoadSprite = new FSprite("depot/depot_road");
		mRoadSprite.SetPosition(GetPosition() + new Vector2(0, -34));
		ICDMain.stageRoad.AddChild(mRoadSprite);
		
		mVacuum = new LoadVacuum(this);
		mVacuum.SetPosition(GetPosition());
		mVacuum.sortZ = - GetPosition().y;
		
		// Touch area in depot-local coordinates: x runs from -64 to 64 and y from -64 to 84, so
		// the extra 20 reaches above the tile.
		mTouchRect = new Rect(-64,-64,128,128+20);
		
		// Different base delays for the same tile stagger the drop of the depot and its road.
		float actualDelay = Dropper.GetTileDelay(tile, 0.2f);
		Dropper.DropHard(mSprite, actualDelay);
		actualDelay = Dropper.GetTileDelay(tile, 0.1f);
		Dropper.DropHard(mRoadSprite, actualDelay);

		tile.town.AddChild(mSprite);
		tile.town.AddChild(mClosedSprite);
		tile.town.AddChild(mVacuum);
		
		mProgressBackground = new FSprite("gui/depot_loading");
		ICDMain.stageOverlay.AddChild(mProgressBackground);
		// The progress bar lives on the overlay stage, so it is placed with global coordinates
		// from the town's LocalToGlobal instead of town-local ones.
		ICDMain.stageOverlay.AddChild(mProgressSprite);
		
		Vector2 pos = tile.town.LocalToGlobal(GetPosition());
		
		mProgressBackground.SetPosition(pos);
		mProgressSprite.SetPosition(pos);
		
		mProgressBackground.sortZ = 4;
		mProgressSprite.sortZ = 4.1f;
		
		mProgressBackground.scale = 0;
		
		mSwitcher = new IceTypeSwitcher(this);
		mSwitcher.SetPosition(pos);
		
		mSwitcher.sortZ = - GetPosition().y+1;
		
		ICDMain.stageOverlay.AddChild(mSwitcher);
		
		mDepotSwitchSprite = new FSprite("placeholder");
		mDepotSwitchSprite.scale = 0;
		
		AddChild(mDepotSwitchSprite);
		
		// When the town raises switchToCollect, CloseDepot tweens the closed sign into view.
		tile.town.switchToCollect += CloseDepot;
		
		Drivable drivable = new Drivable(tile);
		drivable.visible = false;
		// The tile becomes drivable only from the south, so trucks reach the depot from that side.
		drivable.exclusiveAccessDirection = Tile.DIRECTION_SOUTH;
		
		Futile.touchManager.AddSingleTouchTarget(this);
		
		// The depot starts idle; Nothing_EnterState is the hook that promotes it to HasWish when
		// the heap has energy.
		currentState = BuildingState.Nothing;
	}
	
	protected override void InitProgressSprite()
	{
		mProgressSprite = new FWipeSprite("gui/depot_loading_filled");
	}
	
	public override Vector2 GetTargetPosition(Tile tile)
	{
		return tile.GetPosition() + new Vector2(0, -10);
	}
	
	protected override float GetBusyDuration()
	{
		return truckLoadDuration;
	}
	
	protected override Tile GetTileToConnect()
	{
		// The depot connects to its own tile instead of the base class's southern neighbour.
		return parentTile;
	}

	public void SwitchIceType(Ice.Type iceType)
	{
		// Choosing the current type again does nothing. A new type reskins the depot at once and
		// enters SwitchingDepot, where WantsTruck is false until the timer runs out.
		if(mIceType != iceType){
			mIceType = iceType;
			mSprite.SetSkin(mIceType.colorString());
			currentState = DepotState.SwitchingDepot;
		}
	}

	void CloseDepot()
	{
		Go.to(mClosedSprite,0.6f,mClosedSpriteTC);
	}

	public override bool WantsTruck(Truck truck)
	{
		if(currentState.Equals(BuildingState.HasWish)){
			return true;
		}
		
		return false;
	}
	
	public override bool IsTileAccessible(Truck truck, Tile tile)
	{
		// Trucks may drive onto the depot tile only while it wishes for one, which also keeps them
		// out during loading and switching.
		return currentState.Equals(BuildingState.HasWish);
	}
	
	protected override void Nothing_EnterState()
	{
		if(HasIceAvailable()){
			currentState = BuildingState.HasWish;
		}
	}
	
	protected override void WaitingForInteraction_EnterState()
	{
		// A depot needs no interaction, so an arriving truck starts loading at once.
		currentState = BuildingState.Busy;
	}
	
	protected override void HasWish_Update()
	{
		// Heap energy can drop while the depot waits, so the wish is withdrawn on any frame the
		// heap is empty.
		if(!HasIceAvailable()){
			currentState = BuildingState.Nothing;
		}
	}

	protected override void Busy_EnterState()
	{
		mProgressBackground.scale = 1;
		base.Busy_EnterState();
	}

	protected override void Busy_ExitState()
	{
		// The truck is filled before base.Busy_ExitState clears mTruck.
		mTruck.Fill(mIceType);
		mProgressBackground.scale = 0;
		ICDSoundPlayer.PlaySound("truck_loaded");
		// Only houses whose own parent tile is this neighbour are cheered; a house merely attached
		// to that tile as its connected tile is skipped.
		for (int i = 0; i < mParentTile.neighbours.Length; ++i) {
			if(mParentTile.neighbours[i] != null && mParentTile.neighbours[i].building != null && mParentTile.neighbours[i].building is House 
				&& mParentTile.neighbours[i].building.parentTile == mParentTile.neighbours[i]) {
				((House)mParentTile.neighbours[i].building).PlayHappy(null);
			}
		}
		
		base.Busy_ExitState();
	}
	
	void SwitchingDepot_EnterState()
	{
		mDepotSwitchTimer = 0;
		mDepotSwitchSprite.scale = 1;
	}
	
	void SwitchingDepot_Update()
	{
		// The timer is checked before it grows, so with the 1s default the state ends on the first
		// frame after the accumulated time has passed 1s.
		if(mDepotSwitchTimer > iceTypeSwitchDuration){
			currentState = BuildingState.HasWish;
		}
		
		mDepotSwitchTimer += Time.deltaTime;
	}
	
	void SwitchingDepot_ExitState()
	{
		mDepotSwitchSprite.scale = 0;
	}
	
	public int CanConsumeIce(Ice.Type iceType)
	{
		return 0;
	}
	
	private bool HasIceAvailable()
	{
		// The depot has ice to give only while the town heap's energy is above zero.
		return parentTile.town.iceHeap.energy > 0;
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		
		Vector2 localPoint = GlobalToLocal(touch.position);
		if(touchRect.Contains(localPoint))
		{
			if(currentState.Equals(BuildingState.HasWish))
			{
				if(parentTile.truck == null)
				{
					return true;
				}
			}
		}
		// Only a waiting depot with no truck claims the touch, so that its Ended handler runs.
		return false;
	}
	
	public void HandleSingleTouchMoved(FTouch touch)
	{
	}
	
	public void HandleSingleTouchCanceled(FTouch touch)
	{
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		Vector2 localPoint = GlobalToLocal(touch.position);
		// Area and state are checked again on release, since the finger may have left the depot or
		// the state may have changed since the touch began.
		if(touchRect.Contains(localPoint) && currentState.Equals(BuildingState.HasWish))
		{
			mSwitcher.SetActive(true);
		}
	}

	public Ice.Type iceType
	{
		get { return mIceType; }
	}

	public UnityEngine.Rect touchRect
	{
		get { return mTouchRect; }
	}
}
