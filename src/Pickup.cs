/*
 * A pickup placed on a tile. It subscribes to the tile's truckDrivesOver event, sits on the pickup
 * stage and resets the town's random pickup timer. Driving over stores the truck and unsubscribes,
 * so the effect fires once. Activate removes the pickup, and subclasses add their effect before
 * calling it.
 */
using UnityEngine;

public class Pickup : FContainer {

	protected Tile mTile;
	protected Truck mTruck;

	public static float freezeTime = 5f;

	public Pickup(Tile tile) {
		mTile = tile;

		mTile.truckDrivesOver += DrivenOver;
		
		SetPosition(mTile.GetPosition());
		sortZ = 3;
		
		ICDMain.stagePickup.AddChild(this);
		tile.town.randomPickupTimer = 0;
	}

	public virtual void Activate() {
		ICDMain.stagePickup.RemoveChild(this);
	}
	
	public virtual void DrivenOver(Truck t) {
		PickedUp(t);
		Activate();
	}
	
	public void PickedUp(Truck t) {
		mTruck = t;
		mTile.truckDrivesOver -= DrivenOver;
	}
	
	public class Spawn  {
		
		public Tile tile;
		public int time;
		public string pickup;
		
		public Spawn(Tile tile, int time, string pickup) {
			this.tile = tile;
			this.time = time;
			this.pickup = pickup;
		}
		
	}

}
