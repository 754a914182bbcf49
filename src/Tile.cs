using System;
using System.Collections.Generic;
using UnityEngine;

public class Tile : FContainer
{
	public const int TILE_SIZE = 128;

	/// <summary>
	/// Directions are indexed clockwise from North, matching the neighbours array order.
	/// </summary>
	public const int DIRECTIONS = 4;
	public const int DIRECTION_ONE_EIGHTY = 2;
	public const int DIRECTION_NORTH = 0;
	public const int DIRECTION_EAST = 1;
	public const int DIRECTION_SOUTH = 2;
	public const int DIRECTION_WEST = 3;

	public Drivable drivable;
	public Payment payment;
	public Town town;
	public int townX;
	public int townY;

	protected Building mBuilding;
	private Tile[] mNeighbours;
	private Truck mTruck;
	
	private List<Target> mTargets;
	
	public System.Action<Truck> truckDrivesOver;
	
	// The tile class holds all the things that can be placed on a single tile:
	// paths, cities, buildings, etc.
	
	public Tile (Town town, Vector2 pos, int townX, int townY)
	{
		this.town = town;
		this.townX = townX;
		this.townY = townY;
		
		shouldSortByZ = true;
		SetPosition(pos);
	}
	
	private void BuildTargetsIfNeeded() {
		if (mTargets == null) {
			mTargets = new List<Target>();
			
			if (mBuilding != null) {
				mTargets.Add(new Target(this,mBuilding.GetTargetPosition(this)));
				// Tiles with buildings give two targets at the same spot; the second carries the
				// building.
				mTargets.Add(new Target(this, mBuilding, mBuilding.GetTargetPosition(this)));
			}
			else {
				mTargets.Add(new Target(this, new Vector2(this.x,this.y)));
			}
		}
	}
	
	public Target GetNextTarget(Truck truck, Target currentTarget) {
		BuildTargetsIfNeeded();
		
		// An unknown or missing target restarts at the first one.
		if (currentTarget == null || !mTargets.Contains(currentTarget)){
			return mTargets[0];
		}
		else if (mTargets.Contains(currentTarget) && mTargets.IndexOf(currentTarget) < mTargets.Count - 1){
			
			return mTargets[ mTargets.IndexOf(currentTarget) + 1];
		} else {
			
			// If we're at the end, and we pass again, we have him drive over us
			if (truckDrivesOver != null) {
				truckDrivesOver(truck);
			}
			
			return null;
		}
	}
	
	public bool IsAllowed(Truck truck, Tile fromTile) {
		// You may not come from a tile that someone can drive from, even if it's not a regular road
		for(int i=0; i<mNeighbours.Length; i++) {
			// The fromTile check applies only when fromTile is a neighbour; other tiles skip it.
			if (mNeighbours[i] == fromTile) {
				if (!IsDrivableFrom(fromTile)) { // Turboroads are ok for truck direction
					return false;
				}
			}
		}
		
		// A building may veto entry, e.g. a teleporter that is busy.
		if (building != null && !building.IsTileAccessible(truck,fromTile)) {
			return false;
		}
		
		// Only one truck may occupy a tile.
		return (mTruck == null);
	}
	
	public void TruckArrives(Truck truck) {
		mTruck = truck;
		if (building!=null) building.TruckArrivesAtTile(truck);
	}
	
	public void TruckLeaves(Truck truck) {
		mTruck = null;
		if (building!=null) building.TruckLeavesTile(truck);
	}
	
	public void AttachBuilding(Building givenBuilding) {
		mBuilding = givenBuilding;
		// The targets depend on the building, so they are built again on the next query.
		mTargets = null;
	}
	
	public void DetachBuilding(Building givenBuilding) {
		if (mBuilding == givenBuilding) {
			mBuilding = null;
			mTargets = null;
		} else {
			Debug.LogError("Trying to detach non-attached building!");
			return;
		}
	}
	
	public bool IsDirectlyConnectedTo(Tile tile) {
		return GetDirectionForTile(tile) >= 0;
	}
	
	public bool IsDrivableFrom(Tile tile) {
		int directionTile = GetDirectionForTile(tile);
		// Example: the other tile is our East (1), so the truck travels toward 3, West.
		int directionUs = (directionTile + DIRECTION_ONE_EIGHTY)%DIRECTIONS;
		
		// Tiles with no drivable are never enterable.
		if (drivable == null) {
			return false;
		}
		
		
		return (
			(GetDirectionForTile(tile) >= 0) // Check if the other tile is a direct neighbour
			&& (drivable == null || !drivable.isBlocked) // Check if WE are blocked
			&& (drivable == null || (!drivable.isDirectional || directionUs == drivable.direction)) // Check if WE are a one-way, and if we're flowing in the right direction
			&& (drivable == null || (drivable.exclusiveAccessDirection == -1 ||drivable.exclusiveAccessDirection == directionTile)) // Check if WER one-way, facing correctly
			&& (neighbours[directionTile].drivable == null || (neighbours[directionTile].drivable.exclusiveAccessDirection == -1 || neighbours[directionTile].drivable.exclusiveAccessDirection == directionUs)) // Check if THEY are facing US or facing NOT US
		);
	}
	
	public int GetDirectionForTile(Tile tile) {
		for (int d = 0; d < mNeighbours.Length; d++) {
			if (mNeighbours[d] != null && mNeighbours[d] == tile) {
				return d;
			}
		}
		// -1 means the tile is not a direct neighbour, so IsDrivableFrom returns false.
		return -1;
	}

	public Tile[] neighbours {
		get { return mNeighbours; }
		set { mNeighbours = value; }
	}
	
	public Building building {
		get { return mBuilding; }
	}
	
	public Truck truck {
		get { return mTruck; }
	}

	public string locationString {
		get { return townX + "," + townY; }
	}

	public void SetNeighbours(Tile above, Tile right, Tile below, Tile left) {
		// The order here fixes the direction indices: 0 above, 1 right, 2 below, 3 left.
		mNeighbours = new Tile[] {above, right, below, left};
	}
	
	public bool HasVisibleRoad(int ourDirectionForThem) {
		int theirDirectionForUs = (ourDirectionForThem + DIRECTION_ONE_EIGHTY) % DIRECTIONS;
		// A hidden drivable still counts as a road when seen from the tile below it.
		return (drivable != null && (drivable.visible || theirDirectionForUs == DIRECTION_SOUTH));
	}
}
