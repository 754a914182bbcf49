/*
 * Lets the player draw a truck's route by dragging across road tiles. A touch on the truck starts
 * a new route from its current tile, and a touch on the end tile of a longer route resumes that
 * route. Each move adds the tile under the finger, or a road neighbour of it, when it links to the
 * route's end. The tile is then passed to the truck through AppendPath. Truck.NextTarget calls
 * Reset when the truck runs out of tiles while no drag is active.
 */
using System;
using UnityEngine;

public class PathFinder : FContainer, FCapturedTouchableInterface, FSingleTouchableInterface
{
	private const int MAX_PATH_TILES = 128;

	private Truck mTruck;

	private FSprite mTruckSprite;

	private Rect mTouchRect;

	/// <summary>
	/// The route so far, counted by tileIndex, with entry 0 being the truck's tile when the drag
	/// began. RoadHit stops adding at tileIndex 127, so at most 127 tiles are held.
	/// </summary>
	private Tile[] mTiles;

	private int tileIndex;

	private FSprite mIndicatorSprite;

	/// <summary>
	/// The drag state is simply the indicator sprite's visibility.
	/// </summary>
	public bool isDragging
	{
		get
		{
			return this.mIndicatorSprite.isVisible;
		}
		set
		{
			this.mIndicatorSprite.isVisible = value;
		}
	}

	public PathFinder(Truck truck)
	{
		this.mTruck = truck;
		this.mTiles = new Tile[MAX_PATH_TILES];
		this.mIndicatorSprite = new FSprite("gui/touch");
		this.mIndicatorSprite.isVisible = false;
		this.mTouchRect = truck.truckRect.CloneWithExpansion(25.6f);
		Futile.touchManager.AddSingleTouchTarget(this);
		ICDMain.stageOverlay.AddChild(this.mIndicatorSprite);
	}

	public void StopDragging()
	{
		this.isDragging = false;
	}

	public void Reset()
	{
		this.tileIndex = 0;
	}

	private bool ContainsTile(Tile tile)
	{
		int i = 0;
		while (i < this.tileIndex)
		{
			if (this.mTiles[i] == tile)
			{
				return true;
			}
			i++;
		}
		return false;
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		Vector2 touchPosition = this.mTruck.GlobalToLocal(touch.position);
		// No drag starts while the truck's current building refuses dragging.
		if (this.mTruck.currentTile.building == null || this.mTruck.currentTile.building.TruckCanDrag())
		{
			if (this.mTouchRect.Contains(touchPosition))
			{
				this.tileIndex = 0;
				this.isDragging = true;
				this.mIndicatorSprite.SetPosition(touch.position);
				this.mTiles[this.tileIndex] = this.mTruck.currentTile;
				this.tileIndex++;
				this.mTruck.ClearTiles();
				return true;
			}
			// A route is resumed only if no truck occupies its end tile and any payment there is
			// inactive. tileIndex is kept so that moves append after the end tile.
			if (this.tileIndex > 1 && this.mTiles[this.tileIndex - 1] == this.mTruck.currentTile.town.GetTileForTouch(touch) && this.mTiles[this.tileIndex - 1].truck == null)
			{
				if (this.mTiles[this.tileIndex - 1].payment == null || !this.mTiles[this.tileIndex - 1].payment.active)
				{
					this.isDragging = true;
					this.mIndicatorSprite.SetPosition(touch.position);
					return true;
				}
			}
		}
		return false;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
		this.mIndicatorSprite.SetPosition(touch.position);
		Tile tileForTouch = this.mTruck.currentTile.town.GetTileForTouch(touch);
		if (tileForTouch != null)
		{
			// A drivable tile adjacent to the route's end goes straight to RoadHit.
			if (tileForTouch.drivable != null && this.tileIndex < MAX_PATH_TILES - 1 && (this.tileIndex == 0 || tileForTouch != this.mTiles[this.tileIndex - 1]) && this.tileIndex > 0 && this.mTiles[this.tileIndex - 1].IsDirectlyConnectedTo(tileForTouch))
			{
				this.RoadHit(tileForTouch);
			}
			else if (this.tileIndex == 0 || tileForTouch != this.mTiles[this.tileIndex - 1])
			{
				// Otherwise the finger may be off the road or ahead of it, so a road neighbour
				// that links to the route's end is tried instead.
				Tile connectedNeighbourRoad = this.GetConnectedNeighbourRoad(tileForTouch);
				this.RoadHit(connectedNeighbourRoad);
			}
		}
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		this.isDragging = false;
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		this.isDragging = false;
	}

	/// <summary>
	/// Returns the last matching neighbour in array order. Returns null when none matches or the
	/// route is empty.
	/// </summary>
	private Tile GetConnectedNeighbourRoad(Tile tile)
	{
		Tile result = null;
		Tile[] neighbours = tile.neighbours;
		for (int i = 0; i < neighbours.Length; i++)
		{
			Tile neighbour = neighbours[i];
			if (neighbour != null && neighbour.drivable != null && neighbour.HasVisibleRoad(i) && this.tileIndex > 0 && neighbour.IsDirectlyConnectedTo(this.mTiles[this.tileIndex - 1]))
			{
				result = neighbour;
			}
		}
		return result;
	}

	private void RoadHit(Tile tileHit)
	{
		if (this.tileIndex < MAX_PATH_TILES - 1 && (this.tileIndex == 0 || tileHit != this.mTiles[this.tileIndex - 1]) && this.tileIndex > 0 && this.mTiles[this.tileIndex - 1].IsDirectlyConnectedTo(tileHit) && tileHit.IsDrivableFrom(this.mTiles[this.tileIndex - 1]))
		{
			// A depot can be entered only from its south neighbour and left only toward it.
			if (tileHit.building != null && tileHit.building.GetType() == typeof(Depot) && this.mTiles[this.tileIndex - 1] != tileHit.neighbours[Tile.DIRECTION_SOUTH])
			{
				Debug.Log("must go up into a depot");
				return;
			}
			if (this.mTiles[this.tileIndex - 1].building != null && this.mTiles[this.tileIndex - 1].building.GetType() == typeof(Depot))
			{
				Debug.Log("went from a building: " + this.mTiles[this.tileIndex - 1].building.GetType());
				if (tileHit != this.mTiles[this.tileIndex - 1].neighbours[Tile.DIRECTION_SOUTH])
				{
					Debug.Log("must go down from a depot");
					return;
				}
			}
			// This is the first tile after the start tile, so the truck's old queue is dropped
			// before appending.
			if (this.tileIndex == 1)
			{
				this.mTruck.ClearTiles();
			}
			this.mTiles[this.tileIndex] = tileHit;
			this.tileIndex++;
			this.mTruck.AppendPath(tileHit);
		}
	}
}
