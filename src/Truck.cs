/*
 * Drives one ice truck along a queue of tiles and keeps its cargo and visuals in step. Tiles come
 * in through AppendPath (from PathFinder) or SetNewPath; NextTile takes them off the queue and
 * NextTarget walks each tile's targets. Moving_Update moves an invisible leader node toward the
 * current target, and FixedUpdate eases the truck itself after it; the same node is also handed to
 * the sprite, smoke and fire. A building target switches the truck to WaitingForBuilding. The
 * building then moves it to Busy and back to Moving through BuildingStarts and BuildingDone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Truck : StateMachineFutile, IIceReporter
{
	public enum TruckState
	{
		BeginMoving,
		Moving,
		WaitingForBuilding,
		Busy
	}

	/// <summary>
	/// These settings are shared by every truck. speed is in tiles per second and is scaled by
	/// TILE_SIZE in Moving_Update.
	/// </summary>
	public static bool beginFull;

	public static int capacity = 5;

	public static float speed = 3f;

	public static float turboMultiplier = 1.5f;

	public static float unloadDuration = 1f;

	public static float acceleration = 1f;

	public Spawn spawn;

	public Town town;

	public int tileCounter;

	private Queue<Tile> mTiles;

	private Tile mLastQueuedTile;

	private Tile mCurrentTile;

	private Target mCurrentTarget;

	private int mCurrentInteractionCount;

	private TruckSmoke mSmoke;

	private TruckFire mFire;

	public int lane;

	private float mTurboTimer;

	public int turboLevel;

	public TruckSprite truckSprite;

	public PathFinder pathFinder;

	private FSprite followNode;

	private Ice.Type mIceType;

	private int mIceAmount;

	private int mVisibleIceIndicatorsAmount;

	private List<FSprite> mIceIndicators;

	private Ice.Type mOldIceIndicatorIceType;

	private TweenConfig mIceIndicatorAppearTweenConfig;

	private TweenConfig mIceIndicatorDisappearTweenConfig;

	private TruckTrail mTrail;

	public Rect truckRect
	{
		get
		{
			return this.truckSprite.textureRect;
		}
	}

	public Vector2 globalPosition
	{
		get
		{
			return this.town.LocalToGlobal(this.GetPosition());
		}
	}

	public Vector2 globalLeaderPosition
	{
		get
		{
			return this.town.LocalToGlobal(this.followNode.GetPosition());
		}
	}

	public int numTiles
	{
		get
		{
			return this.mTiles.Count;
		}
	}

	public float progress
	{
		get
		{
			if (this.mCurrentTarget != null)
			{
				// Gives the fraction of a tile already covered toward the target. With the leader
				// a quarter tile away this is 0.75, and a tile or more away gives 0.
				return Mathf.Clamp01((Tile.TILE_SIZE - Mathf.Abs(Vector2.Distance(this.globalLeaderPosition, this.mCurrentTarget.globalPos))) / Tile.TILE_SIZE);
			}
			return 0f;
		}
	}

	public int direction
	{
		get
		{
			return this.truckSprite.direction;
		}
	}

	public Tile currentTile
	{
		get
		{
			return this.mCurrentTile;
		}
	}

	public Tile lastQueuedTile
	{
		get
		{
			return this.mLastQueuedTile;
		}
	}

	public Target currentTarget
	{
		get
		{
			return this.mCurrentTarget;
		}
	}

	public Ice.Type iceType
	{
		get
		{
			return this.mIceType;
		}
	}

	public float currentSpeedMultiplier
	{
		get
		{
			// turboLevel 1 gives 1.5. turboLevel 2, a timer and a turbo tile together, gives 3.0.
			return (this.turboLevel <= 0) ? 1f : (Truck.turboMultiplier * this.turboLevel);
		}
	}

	public Truck(Spawn spawn, Town town, Tile positionTile, int lane)
	{
		this.spawn = spawn;
		this.town = town;
		this.followNode = new FSprite("placeholder");
		this.followNode.SetPosition(positionTile.GetPosition());
		base.SetPosition(positionTile.GetPosition());
		this.mTiles = new Queue<Tile>();
		this.mIceIndicators = new List<FSprite>();
		this.mIceIndicatorAppearTweenConfig = new TweenConfig().floatProp("scale", 1.5f, false).setEaseType(EaseType.BackOut);
		this.mIceIndicatorDisappearTweenConfig = new TweenConfig().floatProp("scale", 0f, false).setEaseType(EaseType.ExpoOut);
		this.truckSprite = new TruckSprite(this, this.followNode);
		this.pathFinder = new PathFinder(this);
		this.mTrail = new TruckTrail(this);
		base.AddChild(new TurboEffect(this));
		this.mSmoke = new TruckSmoke(this, this.followNode);
		this.mFire = new TruckFire(this, this.followNode);
		// The drop parameter grows by 0.3 for each truck the spawn already has.
		Dropper.DropHard(this.truckSprite, 0.7f + spawn.spawnedTrucks * 0.3f);
		this.InitIceIndicators();
		// Fill needs the sprite, trail and indicators created above. Even lanes start with pink
		// ice and other lanes with blue.
		if (Truck.beginFull)
		{
			this.Fill((lane % 2 <= 0) ? Ice.Type.Pink : Ice.Type.Blue);
		}
		base.sortZ = 1f;
		base.shouldSortByZ = true;
		base.AddChild(this.mFire);
		base.AddChild(this.mSmoke);
		base.AddChild(this.truckSprite);
		base.AddChild(this.pathFinder);
		base.AddChild(this.mTrail);
		this.mTrail.SwitchColor(this.mIceType);
		this.truckSprite.SwitchColor(this.mIceType);
		town.iceHeap.AddIceReporter(this);
		base.currentState = Truck.TruckState.BeginMoving;
	}

	private void InitIceIndicators()
	{
		for (int i = 0; i < Truck.capacity; i++)
		{
			FSprite fSprite = new FSprite("gui/small_ice_icon_" + this.mIceType.colorString());
			// Icons sit half a tile up and step 0.2 tile left from x = 0.5 tile. With capacity 5
			// they run from 0.5 down to -0.3 tiles.
			fSprite.SetPosition(new Vector2(0.5f + i * -0.2f, 0.5f) * Tile.TILE_SIZE);
			base.AddChild(fSprite);
			fSprite.scale = 3f;
			this.mIceIndicators.Add(fSprite);
			fSprite.sortZ = 2f;
			Dropper.DropHard(fSprite, 0.7f + this.spawn.spawnedTrucks * 0.3f);
		}
		this.SetActiveIceIndicators(0);
	}

	private void BeginMoving_EnterState()
	{
	}

	private void BeginMoving_Update()
	{
		// Waits until the first queued tile accepts the truck with no previous tile, then makes it
		// the current tile.
		if (this.mCurrentTarget == null && this.mCurrentTile == null && this.mTiles.Count > 0 && this.mTiles.Peek().IsAllowed(this, null))
		{
			this.mCurrentTile = this.NextTile();
			base.currentState = Truck.TruckState.Moving;
		}
	}

	private void BeginMoving_ExitState()
	{
	}

	private void Moving_EnterState()
	{
	}

	public void FillAll()
	{
		for (int i = 0; i < this.spawn.trucks.Length; i++)
		{
			this.spawn.trucks[i].Fill();
		}
	}

	public void Fill()
	{
		this.Fill(this.mIceType);
	}

	public void TurboAll(float time)
	{
		for (int i = 0; i < this.spawn.trucks.Length; i++)
		{
			this.spawn.trucks[i].Turbo(time);
		}
	}

	public void Turbo(float time)
	{
		this.mTurboTimer += time;
	}

	public void CheckTurbo()
	{
		// The timer runs down by frame time while it is positive. A turbo road under the truck
		// adds one more level on top.
		if (this.mTurboTimer > 0f)
		{
			this.mTurboTimer -= Time.deltaTime;
			this.turboLevel = 1;
		}
		else
		{
			this.turboLevel = 0;
		}
		Tile tileForGlobalPosition = this.town.GetTileForGlobalPosition(this.container.LocalToGlobal(base.GetPosition()));
		if (tileForGlobalPosition.drivable != null && tileForGlobalPosition.drivable.isTurbo)
		{
			this.turboLevel++;
		}
	}

	private void Moving_Update()
	{
		this.CheckTurbo();
		// This is the distance for this frame: at speed 3 and a 0.02 s frame it is 0.06 tile.
		float distance = Time.deltaTime * Truck.speed * this.currentSpeedMultiplier * Tile.TILE_SIZE;
		if (distance > 0f)
		{
			// The loop spends this distance across targets. If the target is 0.04 tile away, the
			// leader snaps to it and the remaining 0.02 tile goes toward the next target.
			while (true)
			{
				if (this.mCurrentTarget == null)
				{
					this.NextTarget();
				}
				if (this.mCurrentTarget == null)
				{
					break;
				}
				Vector2 globalLeaderPosition = this.globalLeaderPosition;
				Vector2 globalPos = this.mCurrentTarget.globalPos;
				float distanceToTarget = Vector2.Distance(globalLeaderPosition, globalPos);
				if (distance > distanceToTarget)
				{
					distance -= distanceToTarget;
					this.followNode.SetPosition(this.town.GlobalToLocal(this.mCurrentTarget.globalPos));
					if (this.mCurrentTarget.type == Target.Type.Waypoint)
					{
						if (!this.NextTarget())
						{
							break;
						}
					}
					else if (this.mCurrentTarget.type == Target.Type.Building)
					{
						base.currentState = Truck.TruckState.WaitingForBuilding;
						this.truckSprite.TruckStopped();
						break;
					}
				}
				else
				{
					float fraction = distance / distanceToTarget;
					this.followNode.SetPosition(this.town.GlobalToLocal(globalLeaderPosition + (globalPos - globalLeaderPosition) * fraction));
					break;
				}
			}
		}
		// A smaller y gives a larger sortZ, so draw order follows vertical position.
		this.sortZ = -this.y;
	}

	private void Moving_ExitState()
	{
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		Vector2 position = this.GetPosition();
		Vector2 leaderPosition = this.followNode.GetPosition();
		float smoothing = 4.1f;
		// Closes 1/4.1 of the gap to the leader on each fixed step, so a 41-unit gap shrinks by 10
		// units.
		Vector2 pos = (position * (smoothing - 1f) + leaderPosition) / smoothing;
		this.SetPosition(pos);
	}

	private void WaitingForBuilding_EnterState()
	{
		// The building is told on arrival. Leaving this state comes from the building calling
		// BuildingStarts or BuildingDone, or from OnClick.
		this.mCurrentTarget.building.TruckArrives(this);
	}

	private void WaitingForBuilding_Update()
	{
	}

	private void WaitingForBuilding_ExitState()
	{
	}

	private void Busy_EnterState()
	{
		// Counts building interactions on the current tile. NextTarget offers building targets
		// only while this count is 0, and NextTile resets it.
		this.mCurrentInteractionCount++;
	}

	private void Busy_Update()
	{
		this.CheckTurbo();
	}

	private void Busy_ExitState()
	{
	}

	/// <summary>
	/// Drops the queued route and its trail bookmarks, including those on the current tile, which
	/// stays current. tileCounter becomes -1 so that the next NextTile brings it to 0.
	/// </summary>
	public void ClearTiles()
	{
		this.mLastQueuedTile = null;
		this.mTrail.RemoveBookmarks(this.currentTile);
		while (this.mTiles.Count > 0)
		{
			Tile tile = this.mTiles.Dequeue();
			this.mTrail.RemoveBookmarks(tile);
		}
		this.mTrail.Clear(this.mTiles);
		this.mTiles.Clear();
		this.tileCounter = -1;
	}

	/// <summary>
	/// Takes the first later target on this tile that is a waypoint, or a building that wants the
	/// truck if no interaction has happened here yet. When the tile has none left, it enters the
	/// next queued tile if that tile allows it and searches there. It returns false when nothing
	/// remains, and clears PathFinder's route unless a drag is in progress.
	/// </summary>
	private bool NextTarget()
	{
		Target target = this.mCurrentTarget;
		for (Target nextTarget = this.mCurrentTile.GetNextTarget(this, target); nextTarget != null; nextTarget = this.mCurrentTile.GetNextTarget(this, target))
		{
			if (nextTarget.type == Target.Type.Waypoint)
			{
				this.mCurrentTarget = nextTarget;
				return true;
			}
			if (nextTarget.type == Target.Type.Building && this.mCurrentInteractionCount == 0 && nextTarget.building.WantsTruck(this))
			{
				this.mCurrentTarget = nextTarget;
				return true;
			}
			target = nextTarget;
		}
		if (this.mTiles.Count > 0)
		{
			Tile tile = this.mTiles.Peek();
			if (tile.IsAllowed(this, this.mCurrentTile))
			{
				this.mCurrentTile = this.NextTile();
				return this.NextTarget();
			}
		}
		if (!this.pathFinder.isDragging)
		{
			this.pathFinder.Reset();
		}
		return false;
	}

	/// <summary>
	/// Queue.Dequeue throws on an empty queue, so a tile must be queued when this is called. The
	/// old tile hears that the truck left before the new tile hears that it arrived.
	/// </summary>
	private Tile NextTile()
	{
		if (this.mCurrentTile != null)
		{
			this.mCurrentTile.TruckLeaves(this);
			this.mCurrentInteractionCount = 0;
		}
		Tile result = this.mTiles.Dequeue();
		result.TruckArrives(this);
		this.tileCounter++;
		return result;
	}

	public void OnClick()
	{
		// Only a truck waiting at a building reacts: it leaves the building and moves on to its
		// next target.
		if (base.currentState.Equals(Truck.TruckState.WaitingForBuilding))
		{
			this.mCurrentTarget.building.TruckLeaves(this);
			this.NextTarget();
			base.currentState = Truck.TruckState.Moving;
		}
	}

	public void SetLane(int totalTrucks, int myLane)
	{
		this.mTrail.SetLane(totalTrucks, myLane);
		this.lane = myLane;
	}

	public void Fill(Ice.Type type)
	{
		// Always refills to capacity. A change of type recolours the trail and sprite.
		this.mIceAmount = Truck.capacity;
		if (this.mIceType != type)
		{
			this.mTrail.SwitchColor(type);
			this.truckSprite.SwitchColor(type);
		}
		this.mIceType = type;
		this.SetActiveIceIndicators(this.mIceAmount);
	}

	public void RemoveIce(int amount)
	{
		this.mIceAmount -= amount;
		this.SetActiveIceIndicators(this.mIceAmount);
	}

	public void RemoveAllIce()
	{
		this.RemoveIce(this.mIceAmount);
	}

	public void BuildingStarts()
	{
		base.currentState = Truck.TruckState.Busy;
	}

	public void BuildingDone()
	{
		this.mCurrentTarget = null;
		base.currentState = Truck.TruckState.Moving;
	}

	/// <summary>
	/// New tiles go after any already queued. A truck with no current tile takes the first one at
	/// once and starts Moving.
	/// </summary>
	public void SetNewPath(Tile[] tiles)
	{
		for (int i = 0; i < tiles.Length; i++)
		{
			this.mTiles.Enqueue(tiles[i]);
		}
		if (this.mCurrentTile == null)
		{
			this.mCurrentTile = this.NextTile();
			base.currentState = Truck.TruckState.Moving;
		}
	}

	public void Teleport(Tile newTile)
	{
		// Both the leader and the truck are placed at the tile's first target, so FixedUpdate's
		// easing does not glide the truck across the map.
		this.followNode.SetPosition(this.town.GlobalToLocal(newTile.GetNextTarget(this, null).globalPos));
		base.SetPosition(this.town.GlobalToLocal(newTile.GetNextTarget(this, null).globalPos));
		this.SetNewPath(new Tile[]
		{
			newTile
		});
		this.NextTarget();
		ICDSoundPlayer.PlaySound("teleport");
	}

	public bool HasIce(Ice.Type type, int amount)
	{
		return this.mIceType == type && amount <= this.mIceAmount;
	}

	public int GetIceAmount()
	{
		return this.mIceAmount;
	}

	public int GetIceAmount(Ice.Type iceType)
	{
		if (this.mIceType == iceType)
		{
			return this.mIceAmount;
		}
		return 0;
	}

	public int CanConsumeIce(Ice.Type iceType)
	{
		return 0;
	}

	private void SetActiveIceIndicators(int amount)
	{
		int index = 0;
		// Icons already shown stay as they are. Newly shown icons start at scale 0 and pop to 1.5
		// with 0.1 s between them, so going from 2 to 5 delays icons 2, 3 and 4 by 0, 0.1 and 0.2
		// s.
		while (index < amount)
		{
			this.mIceIndicators[index].isVisible = true;
			if (index >= this.mVisibleIceIndicatorsAmount)
			{
				this.mIceIndicators[index].scale = 0f;
				this.mIceIndicatorAppearTweenConfig.setDelay((index - this.mVisibleIceIndicatorsAmount) * 0.1f);
				Go.to(this.mIceIndicators[index], 0.5f, this.mIceIndicatorAppearTweenConfig);
				this.mIceIndicators[index].isVisible = true;
			}
			index++;
		}
		// Icons at or above the amount shrink to scale 0 but are not hidden.
		while (index < Truck.capacity)
		{
			Go.to(this.mIceIndicators[index], 0.2f, this.mIceIndicatorDisappearTweenConfig);
			index++;
		}
		// The icon art is swapped only when the ice type has changed since the last call.
		if (this.mOldIceIndicatorIceType != this.mIceType)
		{
			for (int i = 0; i < this.mIceIndicators.Count; i++)
			{
				this.mIceIndicators[i].SetElementByName("gui/small_ice_icon_" + this.mIceType.colorString());
			}
			this.mOldIceIndicatorIceType = this.mIceType;
		}
		this.mVisibleIceIndicatorsAmount = amount;
	}

	public void AppendPath(Tile tile)
	{
		// mLastQueuedTile stays on the newest appended tile until ClearTiles runs.
		this.mTiles.Enqueue(tile);
		this.mTrail.Append(tile);
		this.mLastQueuedTile = tile;
	}

	private void OnDrawGizmos()
	{
		if (this.mCurrentTarget != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(base.transform.position, this.mCurrentTarget.pos);
		}
	}
}
