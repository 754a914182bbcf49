/*
 * Builds and runs one level's town. InitTown reads the tile map XML and the level JSON's permanent
 * events into a grid of tiles, roads, houses, depots and fluff, then creates the truck spawn.
 * InitSpawns then schedules wishes, parties, timed blockades, colour waves, pickups and
 * teleporters from the same JSON. Each frame, Update advances the wish timer, which drives
 * scheduled pickups, and a separate random-pickup timer. Pickups are placed through SpawnPickup,
 * and SwitchToCollection moves the town into the Collect state, firing switchToCollect and
 * scattering money chests.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using System.Xml.XPath;
using SimpleJSON;
using UnityEngine;

public class Town: FContainer 
{
	/// <summary>
	/// Normal is regular play; Collect is entered by SwitchToCollection, after which MoneyChest
	/// pays half coins.
	/// </summary>
	public enum State {Normal, Collect};
	
	/// <summary>
	/// Tile ids as read from each tile's gid attribute in the map XML; InitTown switches on them to
	/// decide what to build on a tile.
	/// </summary>
	public const int GID_HOUSE_GENERIC1 = 17;
	public const int GID_HOUSE_GENERIC2 = 18;
	public const int GID_HOUSE_GENERIC3 = 19;
	
	public const int GID_HOUSE_URBAN1 = 25;
	public const int GID_HOUSE_URBAN2 = 26;
	public const int GID_HOUSE_URBAN3 = 27;
	public const int GID_HOUSE_URBAN4 = 28;
	
	public const int GID_HOUSE_FOREST1 = 33;
	public const int GID_HOUSE_FOREST2 = 34;
	public const int GID_HOUSE_FOREST3 = 35;
	public const int GID_HOUSE_FOREST4 = 36;
	
	public const int GID_HOUSE_DESERT1 = 41;
	public const int GID_HOUSE_DESERT2 = 42;
	public const int GID_HOUSE_DESERT3 = 43;
	public const int GID_HOUSE_DESERT4 = 44;

	//fluff
	public const int GID_FLUFF_URBAN_1 = 49;
	public const int GID_FLUFF_URBAN_2 = 50;
	public const int GID_FLUFF_URBAN_3 = 51;
	public const int GID_FLUFF_URBAN_4 = 52;

	public const int GID_FLUFF_FOREST_1 = 57;
	public const int GID_FLUFF_FOREST_2 = 58;
	public const int GID_FLUFF_FOREST_3 = 59;
	public const int GID_FLUFF_FOREST_4 = 60;

	public const int GID_FLUFF_DESERT_1 = 65;
	public const int GID_FLUFF_DESERT_2 = 66;
	public const int GID_FLUFF_DESERT_3 = 67;
	public const int GID_FLUFF_DESERT_4 = 68;
	
	/// <summary>
	/// The four one-way ids must stay consecutive in up, right, down, left order, because InitTown
	/// derives a direction as gid minus GID_ROAD_ONEWAY_UP.
	/// </summary>
	public const int GID_ROAD = 3;
	public const int GID_ROAD_ONEWAY_UP    = 4;
	public const int GID_ROAD_ONEWAY_RIGHT = 5;
	public const int GID_ROAD_ONEWAY_DOWN  = 6;
	public const int GID_ROAD_ONEWAY_LEFT  = 7;
	public const int GID_DEPOT1 = 10;
	public const int GID_DEPOT2 = 11;
	
	public const int GID_TRUCKSPAWN = 9;
	
	/// <summary>
	/// Bit flags combined per tile by CheckPermanents from level JSON events. Most are OR-ed in,
	/// but a permanent block replaces whatever the tile had so far.
	/// </summary>
	public const int PERMANENT_BLOCK =           1 << 1;
	public const int PERMANENT_ONE_WAY_UP =      1 << 2;
	public const int PERMANENT_ONE_WAY_RIGHT =   1 << 3;
	public const int PERMANENT_ONE_WAY_DOWN =    1 << 4;
	public const int PERMANENT_ONE_WAY_LEFT =    1 << 5;
	public const int PERMANENT_TURBO =           1 << 6;
	public const int PERMANENT_TELEPORTER =      1 << 7;
	public const int PERMANENT_SPAWN_POINT =     1 << 8;
	public const int PERMANENT_ROAD =            1 << 9;
	public const int PERMANENT_DEPOT_1 =         1 << 10;
	public const int PERMANENT_DEPOT_2 =         1 << 11;

	/// <summary>
	/// 600 units in the same scaled time as wishTimer; at WishTimer.speed 1 that is ten minutes of
	/// real time.
	/// </summary>
	private const float RANDOM_PICKUP_INTERVAL = 10f*60f;
	/// <summary>
	/// Set from the level JSON's length field by CheckPermanents and again by InitSpawns.
	/// </summary>
	public int levelLength = 100;

	/// <summary>
	/// Every tile that got a Road in InitTown; random pickups, money chests and fallback spawn
	/// points are drawn from it.
	/// </summary>
	private List<Tile> mRoadTiles = new List<Tile>();
	
	public World world;
	public IceHeap iceHeap;
	private Wave wave;
	
	public int score;
	public int iceDelivered;
	
	/// <summary>
	/// Level clock advanced by Update; scheduled pickups fire once it passes their time.
	/// </summary>
	public float wishTimer;
	public float longestWait;
	public bool isWishTimerPaused;

	/// <summary>
	/// Starting at 15 means the first random pickup comes after 585 units, unless another pickup
	/// resets the timer first.
	/// </summary>
	public float randomPickupTimer = 15.0f;

	/// <summary>
	/// Backs activeParties; normal wishes are enabled only while it is zero.
	/// </summary>
	private int mActiveParties;

	public State state;

	private Tile[,] grid;
	
	private Spawn mSpawn;

	public int townWidth;
	public int townHeight;

	/// <summary>
	/// Scheduled pickups in JSON event order; mPickupIndex points at the next one to fire, so the
	/// list is consumed front to back.
	/// </summary>
	private List<Pickup.Spawn> mPickups = new List<Pickup.Spawn>();
	private int mPickupIndex;

	/// <summary>
	/// makeHousesHappy is called with null on the switch to collection, and switchToCollect lets
	/// listeners such as holdable pickups still on the map detach.
	/// </summary>
	public System.Action<House> makeHousesHappy;
	public System.Action switchToCollect;
	public System.Action<Wish> wishSpawned;

	/// <summary>
	/// Counts the houses InitTown builds.
	/// </summary>
	private int mTempHouseCounter;

	/// <summary>
	/// Shared list that each Teleporter receives at construction before it is added to it.
	/// </summary>
	private List<Teleporter> mTeleporters = new List<Teleporter>();
	/// <summary>
	/// Static, so it outlives the town; when false, Update spawns no random pickups.
	/// </summary>
	public static bool spawnRandomPickups = true;
	
	/// <summary>
	/// Creates the ice heap and wave first, because SetDepotAttributes below sets the heap's
	/// energy. Reads truck and depot stats from Purchases, initializing it if its upgrade array is
	/// missing, then resets the static chest and payment counters so each level starts from zero.
	/// </summary>
	public Town(World givenWorld) 
	{
		world = givenWorld;

		iceHeap = new IceHeap(this, world.main.gameIC.meltIndicator);
		wave = new Wave(this, givenWorld.main.gameIC);
		AddChild(iceHeap);
		AddChild(wave);

		// Set upgrade effects
		if (Purchases.GetUpgradeArray() == null)
		{
			Purchases.Init();
		}

		// Truck stats are static fields, so they apply to every truck and persist until set again.
		SetTruckAttributes((int)Purchases.GetTruckStat(Purchases.Stat.Capacity), Purchases.GetTruckStat(Purchases.Stat.Speed),
		                   			  Purchases.GetTruckStat(Purchases.Stat.DeliverySpeed));
		// Melt duration is fixed at 80 and ice type switch duration at 3; the other values come
		// from depot upgrades.
		SetDepotAttributes(80, Purchases.GetDepotStat(Purchases.Stat.LoadSpeed), Purchases.GetDepotStat(Purchases.Stat.IceQuality),
		                   			 3, Purchases.GetDepotStat(Purchases.Stat.FreezeStrength));

		UpgradeEffects.SetUpgradeEffectValues();

		MoneyChest.outstandingLevelEndPickups = 0;
		Payment.outstandingPayments = 0;
		// Children are drawn in z order.
		shouldSortByZ = true;

		// Registers Update to be called every frame.
		ListenForUpdate(Update);
	}

	private void Update()
	{
		// Both timers scale with WishTimer.speed and stop while wishes are paused, the game is
		// paused or the ice heap has no energy left.
		if (!isWishTimerPaused && !ICDMain.isPaused && iceHeap.energy > 0)
		{
			wishTimer += Time.deltaTime * WishTimer.speed;
			randomPickupTimer += Time.deltaTime * WishTimer.speed;

			// randomPickupTimer is not reset here: the new pickup's constructor resets it, so the
			// next random pickup comes one interval later.
			if (randomPickupTimer > RANDOM_PICKUP_INTERVAL && spawnRandomPickups)
			{
				Debug.Log("Spawn random pickup");
				RandomPickup();
			}

			// At most one scheduled pickup fires per frame, and only the next in list order is
			// checked, so a later-listed entry with an earlier time waits until those before it
			// have fired.
			if (mPickupIndex < mPickups.Count && wishTimer > mPickups[mPickupIndex].time)
			{
				SpawnPickup(mPickups[mPickupIndex].pickup, mPickups[mPickupIndex].tile);
				mPickupIndex++;
			}
		}
	}

	/// <summary>
	/// Fires switchToCollect first, so holdable pickups still on the map detach before the chests
	/// are scattered. Chest count is 2 plus half of each truck's ice, rounded down per truck:
	/// trucks holding 5 and 3 give 2 + 2 + 1 = 5 chests.
	/// </summary>
	public void SwitchToCollection()
	{
		if (switchToCollect != null)
		{
			switchToCollect();
		}

		int chestCount = 2;

		for (int i = 0; i < mSpawn.trucks.Length; i++)
		{
			chestCount += mSpawn.trucks[i].GetIceAmount() / 2;
		}

		SpawnMoneyPickups(chestCount);

		// Truck.speed is static, so the 50% boost stays until it is set again; a speed of 4
		// becomes 6.
		Truck.speed *= 1.5f;
		makeHousesHappy(null);

		ICDSoundPlayer.PlaySound("honk");
		
		// Set last, so the chests above are created while the state is still Normal; MoneyChest
		// reads the state only when activated.
		state = State.Collect;
	}

	public void RandomPickup()
	{
		RandomPickup(GetRandomRoadTile());
	}

	public void RandomPickup(Tile t)
	{
		// Range with int bounds excludes the upper one, so the index is 0 to 3 and each of the
		// four names has an equal chance.
		int randomPickup = UnityEngine.Random.Range(0, 4);
		string[] pickupArray = {"freeze", "turbo", "fill", "chest"};

		SpawnPickup(pickupArray[randomPickup], t);
	}

	/// <summary>
	/// Unknown names spawn nothing, while random picks one of the four types for the same tile.
	/// </summary>
	public void SpawnPickup(string pickup, Tile tile)
	{
		switch (pickup)
		{
		case "freeze":
			SpawnFreezePickup(tile);
			break;
		case "turbo":
			SpawnTurboPickup(tile);
			break;
		case "fill":
			SpawnFillPickup(tile);
			break;
		case "chest":
			SpawnMoneyPickup(tile);
			break;
		case "random":
			RandomPickup(tile);
			break;
		}
	}

	private bool CanPlacePickup(Tile t)
	{
		// A tile takes a pickup only if it has a drivable that is neither blocked now nor
		// scheduled to be, and holds no Teleporter.
		return t != null && t.drivable != null && !t.drivable.isBlocked && !t.drivable.WillBeBlocked() && !(t.building != null && t.building is Teleporter);
	}

	public Tile GetRandomRoadTile()
	{
		return GetRandomRoadTile(mRoadTiles);
	}

	/// <summary>
	/// Draws indices with repetition until one tile passes CanPlacePickup; the list itself is not
	/// changed.
	/// </summary>
	public Tile GetRandomRoadTile(List<Tile> list)
	{
		while (true)
		{
			int randomTile = UnityEngine.Random.Range(0, list.Count);

			if (CanPlacePickup(list[randomTile]))
			{
				return list[randomTile];
			}
		}
	}

	/// <summary>
	/// Works on a copy of the road list and removes each chosen tile, so no two chests share a tile
	/// and mRoadTiles stays intact.
	/// </summary>
	public void SpawnMoneyPickups(int amount)
	{
		List<Tile> list = new List<Tile>(mRoadTiles);
		for (int i = 0; i < amount; i++)
		{
			Tile randomRoadTile = GetRandomRoadTile(list);
			new MoneyChest(randomRoadTile);
			list.Remove(randomRoadTile);
		}
	}

	public void SpawnMoneyPickup(Tile t)
	{
		new MoneyChest(t);
	}

	public void SpawnFreezePickup(Tile t)
	{
		new FreezePickup(t);
	}

	public void SpawnTurboPickup(Tile t)
	{
		new TurboPickup(t);
	}

	public void SpawnFillPickup(Tile t)
	{
		new FillPickup(t);
	}
	
	public void SetTruckAttributes(int capacity, float speed, float unloadDuration){
		Truck.capacity = capacity;
		Truck.speed = speed;
		Truck.unloadDuration = unloadDuration;
	}
	
	/// <summary>
	/// Heap energy is meltDuration plus freezeStrength, so the constructor's values give, for
	/// example, 80 + 5 = 85.
	/// </summary>
	public void SetDepotAttributes(float meltDuration, float truckLoadDuration, float iceQuality, float iceTypeSwitchDuration, float freezeStrength){

		iceHeap.SetEnergy(meltDuration + freezeStrength);
		// The base is 50, so strength 5 gives a minimum temperature of 55.
		MeltIndicator.minTemp = 50 + (int) freezeStrength;
		Depot.truckLoadDuration = truckLoadDuration;
		Payment.coinsPerIce = iceQuality;
		Depot.iceTypeSwitchDuration = iceTypeSwitchDuration;

	}

	public House GetWishBuilding(int x, int y)
	{
		// Returns null when x or y is out of bounds or the building's exact type is not House; the
		// GetType comparison rejects subclasses.
		if (x >= 0 && x < townWidth && y >= 0 && y < townHeight && grid[x, y].building != null && grid[x, y].building.GetType() == typeof(House))
		{
			return (House)(grid[x, y].building);
		}
		return null;
	}

	/// <summary>
	/// No bounds check here, so callers must keep 0 &lt;= x &lt; townWidth and 0 &lt;= y &lt;
	/// townHeight.
	/// </summary>
	public Tile GetTile(int x, int y)
	{
		return grid[x,y];
	}

	public Tile GetTileForGlobalPosition(Vector2 pos)
	{
		// startPos is the bottom-left corner of the map: the centre of tile (0, townHeight-1),
		// which is the bottom row, moved back by half a tile on each axis.
		Vector2 startPos = GetPositionForTilePosition(0, townHeight - 1);
		startPos.x -= Tile.TILE_SIZE/2;
		startPos.y -= Tile.TILE_SIZE/2;
		Vector2 clickPos = GlobalToLocal(pos);

		// Flooring keeps points left of or below the map negative, so they are rejected below.
		int clickX = Mathf.FloorToInt(clickPos.x - startPos.x);
		int clickY = Mathf.FloorToInt(clickPos.y - startPos.y);

		// Dividing by TILE_SIZE and flooring gives whole tiles; if TILE_SIZE were 64, an offset of
		// 130 would land in column 2.
		int gridX = Mathf.FloorToInt((float)clickX / Tile.TILE_SIZE);
		int gridY = Mathf.FloorToInt((float)clickY / Tile.TILE_SIZE);
		
		if (gridX >= 0 && gridX < townWidth && gridY >= 0 && gridY < townHeight)
		{
			// gridY counts rows upward from the bottom while grid rows count downward from the
			// top, so with townHeight 10, gridY 0 maps to row 9.
			return grid[gridX, townHeight-gridY-1];
		}
		return null;
	}

	public Tile GetTileForTouch(FTouch touch)
	{
		return GetTileForGlobalPosition(touch.position);
	}

	/// <summary>
	/// Centres the map on the container's origin: with townWidth 4, columns 0 and 3 land at -1.5
	/// and +1.5 tile sizes. y uses townHeight - posY - 1, so grid row 0 sits at the top and larger
	/// rows sit lower.
	/// </summary>
	public Vector2 GetPositionForTilePosition(int posX, int posY)
	{
		float x = Tile.TILE_SIZE * posX;
		float y = Tile.TILE_SIZE * (townHeight - posY - 1);
		
		x -= ((float)townWidth/2 - 0.5f) * Tile.TILE_SIZE;
		y -= ((float)townHeight/2 - 0.5f) * Tile.TILE_SIZE;
		
		return new Vector2(x, y);
	}
	
	public void InitTutorial()
	{
		new Tutorial(this);
	}
	
	/// <summary>
	/// Must run before InitSpawns, which looks up houses and road tiles in grid. The steps run in a
	/// fixed order: tiles, neighbours, roads, buildings, drivable Init, spawn. Each step depends on
	/// what the earlier ones created; for example, houses test for a road to their south.
	/// </summary>
	public void InitTown(XmlDocument townDoc, string levelText)
	{
		//find out size
		townWidth = XmlConvert.ToInt32(townDoc.SelectSingleNode("map/layer").Attributes.GetNamedItem("width").Value);
		townHeight = XmlConvert.ToInt32(townDoc.SelectSingleNode("map/layer").Attributes.GetNamedItem("height").Value);
		
		//create grid of tiles
		grid = new Tile[townWidth, townHeight];
		int[,] gids = new int[townWidth, townHeight];
		// CheckPermanents needs townWidth and townHeight, set above, to size its array, and it
		// also sets levelLength.
		int[,] perm = CheckPermanents(levelText);
		
		List<Tile> spawnPoints = new List<Tile>();
		
		//read and parse file
		int x = 0, y = 0;
		XmlNodeList tiles;
		XmlNode mainLayer = townDoc.SelectSingleNode("map/layer");
		// Tiles are created only when the first layer is named Main Layer. Its data/tile entries
		// fill the grid row by row, x first, wrapping to the next y at townWidth.
		if (mainLayer.Attributes.GetNamedItem("name").Value == "Main Layer"){
			tiles = mainLayer.SelectNodes("data/tile");
			foreach(XmlNode tile in tiles)
			{
				Tile newTile = new Tile(this, GetPositionForTilePosition(x, y), x, y);
				grid[x,y] = newTile;
				gids[x,y] = XmlConvert.ToInt32(tile.Attributes.GetNamedItem("gid").Value);
				
				AddChild(newTile);
				
				x++;
				if (x >= townWidth)
				{
					y++;
					x = 0;
				}
			}
		}
		//set all neighbours for tiles
		for (x = 0; x < townWidth; x++)
		{
			for (y = 0; y < townHeight; y++)
			{
				// y grows downward, so the tile above is y-1 and the one below is y+1; edge tiles
				// get null on their outer sides.
				Tile above = null;
				Tile right = null;
				Tile below = null;
				Tile left = null;
				
				if (y > 0) above = grid[x, y-1];
				if (y < townHeight-1) below = grid[x, y+1];
				if (x > 0) left = grid[x-1, y];
				if (x < townWidth-1) right = grid[x+1, y];
				
				grid[x, y].SetNeighbours(above, right, below, left);
			}
		}
		
		//load the tiles
		for (x = 0; x < townWidth; x++)
		{
			for (y = 0; y < townHeight; y++)
			{
				Tile t = grid[x, y];
				int gid = gids[x, y];
				
				// A permanent road flag turns any tile into a plain road, whatever its map gid.
				if ((perm[x,y] & PERMANENT_ROAD) == PERMANENT_ROAD)
					gid = GID_ROAD;
				
				int direction = -1;
				bool isTurbo = false;
				
				// Map one-way ids become a plain road plus a direction: up gives 0, right 1, down
				// 2 and left 3.
				if(gid == GID_ROAD_ONEWAY_UP || gid == GID_ROAD_ONEWAY_RIGHT || gid == GID_ROAD_ONEWAY_DOWN || gid == GID_ROAD_ONEWAY_LEFT)
				{
					direction = gid-GID_ROAD_ONEWAY_UP;
					gid = GID_ROAD;
				}
				
				switch(gid){
				case GID_ROAD:
					// Permanent one-way flags override the map's direction; if several are set,
					// the last check here, left, wins.
					if ((perm[x,y] & PERMANENT_ONE_WAY_UP) == PERMANENT_ONE_WAY_UP)
					{
						direction = Tile.DIRECTION_NORTH;
						gid = Town.GID_ROAD;
					}
					if ((perm[x,y] & PERMANENT_ONE_WAY_RIGHT) == PERMANENT_ONE_WAY_RIGHT)
					{
						direction = Tile.DIRECTION_EAST;
						gid = Town.GID_ROAD;
					}
					if ((perm[x,y] & PERMANENT_ONE_WAY_DOWN) == PERMANENT_ONE_WAY_DOWN)
					{
						direction = Tile.DIRECTION_SOUTH;
						gid = Town.GID_ROAD;
					}
					if ((perm[x,y] & PERMANENT_ONE_WAY_LEFT) == PERMANENT_ONE_WAY_LEFT)
					{
						direction = Tile.DIRECTION_WEST;
						gid = Town.GID_ROAD;
					}
					if ((perm[x,y] & PERMANENT_TURBO) == PERMANENT_TURBO)
					{
						isTurbo = true;
					}
					
					//create road
					if (perm[x,y] != PERMANENT_BLOCK)
					{
						mRoadTiles.Add(t);
						Road r = new Road(t);
						ICDMain.stageRoad.AddChild(r);
						r.isTurbo = isTurbo;
						r.isDirectional = (direction >= 0);
						r.direction = direction;									
					}
					
					// Spawn points count only on road tiles; a spawnPoint flag on any other tile
					// is ignored.
					if ((perm[x,y] & PERMANENT_SPAWN_POINT) == PERMANENT_SPAWN_POINT)
					{
						spawnPoints.Add(t);
					}
					break;
				}
			}
		}
		
		//build houses and depots
		for (x = 0; x < townWidth; x++)
		{
			// Runs after all roads exist, so t.drivable and the south neighbour's drivable are
			// already set when houses and depots are checked.
			for (y = 0; y < townHeight; y++)
			{
				Tile t = grid[x, y];
				int gid = gids[x, y];
				
				switch(gid){
					//urban
				case GID_FLUFF_URBAN_1:
				case GID_FLUFF_URBAN_2:
				case GID_FLUFF_URBAN_3:
				case GID_FLUFF_URBAN_4:
				case GID_FLUFF_FOREST_1:
				case GID_FLUFF_FOREST_2:
				case GID_FLUFF_FOREST_3:
				case GID_FLUFF_FOREST_4:
				case GID_FLUFF_DESERT_1:
				case GID_FLUFF_DESERT_2:
				case GID_FLUFF_DESERT_3:
				case GID_FLUFF_DESERT_4:
					// Fluff is left out where a permanent teleporter, road or depot will occupy
					// the tile.
					if ((perm[x,y] & Town.PERMANENT_TELEPORTER) != Town.PERMANENT_TELEPORTER && 
					    (perm[x,y] & Town.PERMANENT_ROAD) != Town.PERMANENT_ROAD &&
					    (perm[x,y] & Town.PERMANENT_DEPOT_1) != Town.PERMANENT_DEPOT_1 &&
					    (perm[x,y] & Town.PERMANENT_DEPOT_2) != Town.PERMANENT_DEPOT_2)
					{
						new Fluff(t, gid);
					}
					break;
						
				case GID_HOUSE_URBAN1:
				case GID_HOUSE_URBAN2:
				case GID_HOUSE_URBAN3:
				case GID_HOUSE_URBAN4:
				//forest
				case GID_HOUSE_FOREST1:
				case GID_HOUSE_FOREST2:
				case GID_HOUSE_FOREST3:
				case GID_HOUSE_FOREST4:
				//desert
				case GID_HOUSE_DESERT1:
				case GID_HOUSE_DESERT2:
				case GID_HOUSE_DESERT3:
				case GID_HOUSE_DESERT4:
				//generic
				case GID_HOUSE_GENERIC1:
				case GID_HOUSE_GENERIC2:
				case GID_HOUSE_GENERIC3:
					
					// A house needs an empty tile with a road directly south of it and no
					// teleporter flag; otherwise the map's house id is dropped.
					if (t.drivable == null && t.neighbours[Tile.DIRECTION_SOUTH].drivable != null && 
						(perm[x,y] & Town.PERMANENT_TELEPORTER) != Town.PERMANENT_TELEPORTER)
					{
						House newHouse = new House(t, gid);
						AddChild(newHouse);
						mTempHouseCounter++;
					}

					break;
					
				case GID_DEPOT1:
				case GID_DEPOT2:
					
					if (t.drivable == null && t.neighbours[Tile.DIRECTION_SOUTH].drivable != null && 
						(perm[x,y] & Town.PERMANENT_TELEPORTER) != Town.PERMANENT_TELEPORTER)
					{	
						// GID_DEPOT1 gives a green depot and GID_DEPOT2 a blue one.
						Ice.Type depotType = Ice.Type.Green;
						if (gid == GID_DEPOT1) depotType = Ice.Type.Green;
						else if (gid == GID_DEPOT2) depotType = Ice.Type.Blue;
						
						Depot newDepot = new Depot(t, depotType);
						AddChild(newDepot);
					}
					break;
				}
				
				// Depots from the level JSON are added independently of the gid switch and skip
				// the road-to-the-south check. DEPOT_1, stored for iceType 0, becomes green, and
				// any other becomes blue.
				if ((perm[x,y] & PERMANENT_DEPOT_1) == PERMANENT_DEPOT_1 ||
				    (perm[x,y] & PERMANENT_DEPOT_2) == PERMANENT_DEPOT_2) {
					
					Ice.Type depotType = ((perm[x,y] & PERMANENT_DEPOT_1) == PERMANENT_DEPOT_1)? Ice.Type.Green : Ice.Type.Blue;
					Depot depot = new Depot(t, depotType);
					AddChild(depot);
				}
				
			}
		}
		
		
		for (x = 0; x < townWidth; x++)
		{
			for (y = 0; y < townHeight; y++)
			{
				// Drivables are initialized only after every road, house and depot exists.
				if (grid[x, y].drivable != null)
				{
					grid[x, y].drivable.Init();
				}
			}
		}
		
		
		
		// Without JSON spawn points, one random placeable road tile is used per truck of the
		// current city, and the same tile can be picked more than once.
		if (spawnPoints.Count == 0)
		{
			for (int i = 0; i < World.city.truckCount; i++)
			{
				spawnPoints.Add(GetRandomRoadTile());
			}
		}
		mSpawn = new Spawn(spawnPoints);
		AddChild(mSpawn);
	}
	
	/// <summary>
	/// Returns a townWidth by townHeight array of PERMANENT_ flags built from the level JSON's
	/// events; event types not listed here add nothing. Event x and y index the same grid as the
	/// map.
	/// </summary>
	public int[,] CheckPermanents(string spawnJson)
	{
		
		int[,] permanents = new int[townWidth, townHeight];
		//ParseJSON
		JSONNode spawn = JSON.Parse(spawnJson);
		levelLength = int.Parse(spawn["length"]);
		
		for (int i = 0; i < spawn["events"].Count; i++){
			JSONNode evt = spawn["events"][i];
			
			// Only zero-duration blocks are permanent; timed ones become blockades in InitSpawns.
			// This assigns rather than ORs, so it clears any flags that earlier events set on the
			// tile.
			if (evt["type"] == "block" && int.Parse(evt["duration"]) == 0)
			{
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] = PERMANENT_BLOCK;
			}
			
			//oneWay
			if (evt["type"] == "oneWay")
			{
				switch((string)evt["direction"]){
				case "up":
					permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_ONE_WAY_UP;
					break;
				case "right":
					permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_ONE_WAY_RIGHT;
					break;
				case "down":
					permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_ONE_WAY_DOWN;
					break;
				case "left":
					permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_ONE_WAY_LEFT;
					break;
				}
			}
			//turboRoad
			if (evt["type"] == "turboRoad")
			{
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_TURBO;
			}
			//teleporter
			if (evt["type"] == "teleporter")
			{
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_TELEPORTER;
			}
			//spawnPoint
			if (evt["type"] == "spawnPoint")
			{
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_SPAWN_POINT;
			}
			//road
			if (evt["type"] == "road")
			{
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= PERMANENT_ROAD;
			}
			//depot
			if (evt["type"] == "depot")
			{
				// iceType 0 maps to DEPOT_1, and any other value maps to DEPOT_2.
				permanents[int.Parse(evt["x"]), int.Parse(evt["y"])] |= (int.Parse(evt["iceType"]) == 0) ? PERMANENT_DEPOT_1 : PERMANENT_DEPOT_2;
			}
		}
		return permanents;
	}
	
	/// <summary>
	/// Runs after InitTown on the same level JSON. Event types not handled in the switch, such as
	/// road or spawnPoint, are skipped here.
	/// </summary>
	public void InitSpawns(string spawnJson)
	{
		//ParseJSON
		JSONNode spawn = JSON.Parse(spawnJson);
		
		Debug.Log("Loading spawns: " + spawn["level"] + " part of City: " + spawn["city"] + " length: " + spawn["length"]);
		
		levelLength = int.Parse(spawn["length"]);
		
		for (int i = 0; i < spawn["events"].Count; i++){
			JSONNode evt = spawn["events"][i];

			switch((string)evt["type"])
			{
				case "wish":
				case "party":
					// Wish and party events are dropped when x,y holds no House.
					House selectedHouse = GetWishBuilding(int.Parse(evt["x"]), int.Parse(evt["y"]));
					if (selectedHouse != null)
					{
						Wish newWish = new Wish(evt["type"] == "wish" ? Wish.Type.Normal : Wish.Type.Party,
							int.Parse(evt["iceType"]) == 0 ? Ice.Type.Green : Ice.Type.Blue,
							int.Parse(evt["time"]));
							if (newWish.wishType == Wish.Type.Party)
						{
							// A party stores its duration in data.
							newWish.data = int.Parse(evt["duration"]);
						}
						if (evt["type"] == "wish" || (evt["type"] == "party" && UnityEngine.Random.value < 1f))
						{
							selectedHouse.AddToSpawnList(newWish);
						}
					}
					break;
				case "block":
					// Only timed blocks on a Road become blockades, spanning from time to time
					// plus duration; for example, time 30 and duration 10 block from 30 to 40.
					if (int.Parse(evt["duration"]) != 0)
					{
						int blockX = int.Parse(evt["x"]);
						int blockY = int.Parse(evt["y"]);
						if (grid[blockX, blockY].drivable is Road)
						{
							((Road)grid[blockX, blockY].drivable).AddBlockade(int.Parse(evt["time"]), int.Parse(evt["time"])+int.Parse(evt["duration"]));
						}
					}
					break;
				case "colorWave":
					Wish wishWave = new Wish(Wish.Type.Wave, int.Parse(evt["iceType"]) == 0 ? Ice.Type.Green : Ice.Type.Blue,
						int.Parse(evt["time"]));
					wishWave.data = int.Parse(evt["duration"]);
					wave.AddWish(wishWave);
					break;
				case "pickup":
					int pickupX = int.Parse(evt["x"]);
					int pickupY = int.Parse(evt["y"]);
					// Scheduled pickups keep JSON order, and Update fires them from the front by
					// wishTimer.
					mPickups.Add(new Pickup.Spawn(grid[pickupX, pickupY], int.Parse(evt["time"]), evt["pickup"]));
					break;
				case "teleporter":
					int teleporterX = int.Parse(evt["x"]);
					int teleporterY = int.Parse(evt["y"]);
					int direction = int.Parse(evt["direction"]);
					// Each teleporter is handed the shared list before it is added to that list.
					Teleporter t = new Teleporter(grid[teleporterX, teleporterY], direction, mTeleporters);
					mTeleporters.Add(t);
					AddChild(t);
					break;
			}
		}
	}

	public int activeParties
	{
		get { return mActiveParties; }
		set { mActiveParties = value; }
	}

	public Spawn spawn
	{
		get { return mSpawn; }
	}

	public bool areNormalWishesEnabled
	{
		// True only while no party is active.
		get { return mActiveParties == 0; }
	}
}
