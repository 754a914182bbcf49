using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the game scene that the play jobs rest on: which tiles a truck may enter, how a dragged route is
/// kept, where a truck stops, the melt, wishes and parties, and what the level events build, each in a town loaded
/// from the level files.
/// </summary>
public class TownRuleTests
{
	private GameSession mGame;
	private Town mTown;

	/// <summary>Starts a level of a city as the level panel does (Menu.startGame), lets it load and presses Start.</summary>
	void Play(Environment.Type environment, int city, int level)
	{
		mGame = new GameSession();
		Environment.currentEnvironment = environment;
		Environment.currentCity = city;
		mGame.Active("Menu").SendMessage("startGame", level);
		mGame.Run("wait 4", "click startStartButton", "wait 0.1");
		mTown = World.instance.town;
	}

	Tile T(int x, int y)
	{
		return mTown.GetTile(x, y);
	}

	/// <summary>A drag from the truck's tile along the given tile columns and rows.</summary>
	void Drag(Truck truck, string points)
	{
		mGame.Run("drag " + truck.currentTile.townX + " " + truck.currentTile.townY + " " + points);
	}

	/// <summary>The holdable pickups lying on the tile.</summary>
	static int Pickups(Tile tile)
	{
		int count = 0;
		if (tile.truckDrivesOver != null)
		{
			foreach (Delegate handler in tile.truckDrivesOver.GetInvocationList())
			{
				if (handler.Target is HoldablePickup)
					count++;
			}
		}
		return count;
	}

	[Fact]
	public void TilesAreEnteredOnlyWithTheOneWayFreeOfBlockadesThroughTheExclusiveSideAndEmpty()
	{
		Play(Environment.Type.Urban, 3, 2);
		// The oneWay "up" event on (1,8): entered from below only; never from a tile that is not a neighbour.
		Assert.True(T(1, 8).IsDrivableFrom(T(1, 9)));
		Assert.False(T(1, 8).IsDrivableFrom(T(1, 7)));
		Assert.False(T(1, 8).IsDrivableFrom(T(1, 6)));
		Assert.False(T(2, 8).IsDrivableFrom(T(2, 9)));

		// The depot at (3,6) is entered from and left to the road below it only.
		Assert.True(T(3, 6).IsDrivableFrom(T(3, 7)));
		Assert.False(T(3, 6).IsDrivableFrom(T(3, 5)));
		Assert.True(T(3, 7).IsDrivableFrom(T(3, 6)));
		Assert.False(T(3, 5).IsDrivableFrom(T(3, 6)));

		// The blockade on (0,6) closes it from time 20 to 40.
		mTown.wishTimer = 25f;
		mGame.Run("wait 0.1");
		Assert.False(T(0, 6).IsDrivableFrom(T(0, 5)));
		Assert.False(T(0, 6).IsAllowed(T(3, 7).truck, T(0, 5)));
		mTown.wishTimer = 41f;
		mGame.Run("wait 0.1");
		Assert.True(T(0, 6).IsAllowed(T(3, 7).truck, T(0, 5)));

		// Each spawn point got its truck, and a tile holds one truck at a time.
		Truck other = T(5, 1).truck;
		Assert.NotNull(other);
		Assert.False(T(3, 7).IsAllowed(other, T(4, 7)));
		Assert.True(T(4, 7).IsAllowed(other, T(3, 7)));
	}

	[Fact]
	public void DragsSkipBlockedRoadsAndUseDepotsOnlyFromBelow()
	{
		Play(Environment.Type.Urban, 2, 2);
		Truck truck = mTown.spawn.trucks[0];
		// (2,6) is closed from 15 to 35: the route stops before it.
		mTown.wishTimer = 20f;
		mGame.Run("wait 0.1");
		Drag(truck, "2 5 2 6");
		Assert.Same(T(2, 5), truck.lastQueuedTile);
		mGame.Run("wait 2");

		// Into the depot (3,4) from the side: refused.
		Drag(truck, "3 5 4 5 4 4 3 4");
		Assert.Same(T(4, 4), truck.lastQueuedTile);
		mGame.Run("wait 3");
		Assert.Same(T(4, 4), truck.currentTile);

		// From below: the truck loads once and drives on down.
		Drag(truck, "4 5 3 5 3 4 3 5");
		mGame.Run("wait 6");
		Assert.Same(T(3, 5), truck.currentTile);
		Assert.Equal(Truck.capacity, truck.GetIceAmount());

		// Out of the depot only downwards.
		Drag(truck, "3 4");
		mGame.Run("wait 4");
		Assert.Same(T(3, 4), truck.currentTile);
		Drag(truck, "3 3");
		Assert.Null(truck.lastQueuedTile);
		Drag(truck, "2 4");
		Assert.Null(truck.lastQueuedTile);
	}

	[Fact]
	public void TruckStopsOnlyForTheWishedColourAndWishesComeAgainEachLevelLength()
	{
		Play(Environment.Type.Urban, 2, 2);
		Truck truck = mTown.spawn.trucks[0];
		House house = (House)T(4, 2).building;
		truck.Fill(Ice.Type.Blue);
		mGame.Run("wait 3.5");
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Green));

		// Blue ice drives past the green wish.
		Drag(truck, "4 5 4 4 4 3 3 3");
		mGame.Run("wait 4");
		Assert.Same(T(3, 3), truck.currentTile);
		Assert.Equal(Truck.capacity, truck.GetIceAmount());
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Green));

		// Green ice stops: one ice handed over, a coin dropped, and the idle truck nudged on off the coin's tile.
		truck.Fill(Ice.Type.Green);
		Drag(truck, "4 3");
		mGame.Run("wait 5");
		Assert.Equal(Truck.capacity - 1, truck.GetIceAmount());
		Assert.Equal(1, mTown.iceDelivered);
		Assert.Equal(0, house.CanConsumeIce(Ice.Type.Green));
		Assert.True(T(4, 3).payment.active);
		Assert.Same(T(5, 3), truck.currentTile);

		// Past the level's length the wish list starts over.
		mTown.wishTimer += mTown.levelLength;
		mGame.Run("wait 1");
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Green));
	}

	[Fact]
	public void PartyHoldsNormalWishesAndTheMeltUntilItsClockRunsOutFromTheFirstDelivery()
	{
		Play(Environment.Type.Urban, 2, 1);
		Truck truck = mTown.spawn.trucks[0];
		House party = (House)T(2, 8).building;
		House normal = (House)T(1, 0).building;
		// The party (green, 15 s) is due at 20; the house at (1,0) wishes green from 3.
		mTown.wishTimer = 19.5f;
		mGame.Run("wait 1");
		Assert.Equal(1, mTown.activeParties);
		Assert.True(mTown.isWishTimerPaused);
		Assert.Equal(1, party.CanConsumeIce(Ice.Type.Green));
		Assert.Equal(0, normal.CanConsumeIce(Ice.Type.Green));

		// Its clock waits for the first delivery, and nothing melts meanwhile.
		float energy = mTown.iceHeap.energy;
		mGame.Run("wait 16");
		Assert.Equal(1, mTown.activeParties);
		Assert.Equal(energy, mTown.iceHeap.energy);

		// The truck passes the normal wish and hands all its ice to the party for half a coin each.
		truck.Fill(Ice.Type.Green);
		int score = mTown.score;
		Drag(truck, "2 1 1 1 0 1 0 2 0 3 1 3 2 3 2 4 2 5 2 6 2 7 1 7 0 7 0 8 0 9 1 9 2 9");
		mGame.Run("wait 14");
		Assert.Equal(0, truck.GetIceAmount());
		Assert.Equal((int)(Payment.coinsPerIce * Truck.capacity / 2f), mTown.score - score);
		Assert.Equal(1, mTown.activeParties);

		mGame.Run("wait 15");
		Assert.Equal(0, mTown.activeParties);
		Assert.False(mTown.isWishTimerPaused);
		Assert.Equal(0, party.CanConsumeIce(Ice.Type.Green));
		Assert.Equal(1, normal.CanConsumeIce(Ice.Type.Green));
		Assert.True(mTown.iceHeap.energy < energy);
	}

	[Fact]
	public void IceHeapMeltsASecondASecondAndFreezesAddUp()
	{
		Play(Environment.Type.Urban, 2, 2);
		IceHeap heap = mTown.iceHeap;
		float energy = heap.energy;
		mGame.Run("wait 1");
		Assert.InRange(energy - heap.energy, 0.95f, 1.05f);

		// Frozen for 2 + 1 seconds, the heap gains a third of a unit a second.
		heap.Freeze(2f);
		heap.Freeze(1f);
		energy = heap.energy;
		mGame.Run("wait 2.5");
		Assert.True(heap.isFrozen);
		Assert.InRange(heap.energy - energy, 0.7f, 0.9f);
		mGame.Run("wait 1");
		Assert.False(heap.isFrozen);
		energy = heap.energy;
		mGame.Run("wait 1");
		Assert.InRange(energy - heap.energy, 0.95f, 1.05f);
	}

	[Fact]
	public void PermanentEventsCombineOnATileAndABlockBuildsNoRoad()
	{
		Play(Environment.Type.Urban, 2, 3);
		// urban2 level3 closes the map's road at (0,2) for good.
		Assert.Null(T(0, 2).drivable);
		Assert.NotNull(T(0, 1).drivable);

		int[,] perm = mTown.CheckPermanents("{\"length\":45,\"events\":["
			+ "{\"type\":\"oneWay\",\"x\":0,\"y\":0,\"direction\":\"left\"},{\"type\":\"turboRoad\",\"x\":0,\"y\":0},"
			+ "{\"type\":\"spawnPoint\",\"x\":0,\"y\":0},"
			+ "{\"type\":\"oneWay\",\"x\":1,\"y\":0,\"direction\":\"up\"},{\"type\":\"block\",\"x\":1,\"y\":0,\"duration\":0},"
			+ "{\"type\":\"block\",\"x\":2,\"y\":0,\"duration\":5},"
			+ "{\"type\":\"depot\",\"x\":3,\"y\":0,\"iceType\":0},{\"type\":\"depot\",\"x\":4,\"y\":0,\"iceType\":1},"
			+ "{\"type\":\"road\",\"x\":5,\"y\":0},{\"type\":\"teleporter\",\"x\":5,\"y\":0},"
			+ "{\"type\":\"oneWay\",\"x\":6,\"y\":0,\"direction\":\"down\"},{\"type\":\"oneWay\",\"x\":6,\"y\":1,\"direction\":\"right\"}]}");
		Assert.Equal(45, mTown.levelLength);
		Assert.Equal(Town.PERMANENT_ONE_WAY_LEFT | Town.PERMANENT_TURBO | Town.PERMANENT_SPAWN_POINT, perm[0, 0]);
		Assert.Equal(Town.PERMANENT_BLOCK, perm[1, 0]);
		Assert.Equal(0, perm[2, 0]);
		Assert.Equal(Town.PERMANENT_DEPOT_1, perm[3, 0]);
		Assert.Equal(Town.PERMANENT_DEPOT_2, perm[4, 0]);
		Assert.Equal(Town.PERMANENT_ROAD | Town.PERMANENT_TELEPORTER, perm[5, 0]);
		Assert.Equal(Town.PERMANENT_ONE_WAY_DOWN, perm[6, 0]);
		Assert.Equal(Town.PERMANENT_ONE_WAY_RIGHT, perm[6, 1]);
	}

	[Fact]
	public void LevelEventsPlaceWishesBlockadesAndPickupsOnlyWhereTheyFit()
	{
		Play(Environment.Type.Urban, 2, 2);
		House house = (House)T(5, 4).building;
		mTown.InitSpawns("{\"level\":2,\"city\":\"urban2\",\"length\":60,\"events\":["
			+ "{\"type\":\"wish\",\"x\":3,\"y\":5,\"iceType\":0,\"time\":1},{\"type\":\"wish\",\"x\":5,\"y\":4,\"iceType\":1,\"time\":1},"
			+ "{\"type\":\"block\",\"x\":4,\"y\":5,\"time\":0,\"duration\":50},{\"type\":\"block\",\"x\":5,\"y\":4,\"time\":0,\"duration\":50},"
			+ "{\"type\":\"pickup\",\"x\":6,\"y\":3,\"time\":1,\"pickup\":\"random\"}]}");
		mGame.Run("wait 1.5");
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Blue));
		Assert.Equal(0, house.CanConsumeIce(Ice.Type.Green));
		Assert.True(T(4, 5).drivable.isBlocked);
		Assert.True(T(6, 3).truckDrivesOver.Target is Pickup);
	}

	[Fact]
	public void TeleporterTakesOnlyTrucksEndingOnItAndDoesNotSendThemBack()
	{
		Play(Environment.Type.Forest, 3, 1);
		Truck truck = T(0, 1).truck;
		// Passing over the teleporter at (3,2) is plain driving.
		Drag(truck, "1 1 2 1 3 1 3 2 3 3");
		mGame.Run("wait 4");
		Assert.Same(T(3, 3), truck.currentTile);

		// Ending on it sends the truck to its partner (3,8), which keeps it.
		Drag(truck, "3 2");
		mGame.Run("wait 2");
		Assert.Same(T(3, 8), truck.currentTile);
		mGame.Run("wait 2");
		Assert.Same(T(3, 8), truck.currentTile);
	}

	[Fact]
	public void PickupsWaitOnTheRoadForAFreeSlotAndRandomOnesComeAfterTheirInterval()
	{
		Play(Environment.Type.Urban, 2, 2);
		Tile tile = mTown.spawn.trucks[0].currentTile;
		for (int i = 0; i < 4; i++)
			mTown.SpawnPickup("freeze", tile);
		mGame.Run("wait 0.1");
		// Three slots are taken; the fourth stays until a slot is used.
		Assert.Equal(1, Pickups(tile));
		mGame.Run("click PickupClicked1", "wait 0.1");
		Assert.True(mTown.iceHeap.isFrozen);
		Assert.Equal(0, Pickups(tile));

		// Placing pickups restarted the random pickup clock; one comes when it passes its interval, none while off.
		Assert.True(mTown.randomPickupTimer < 1f);
		mTown.randomPickupTimer = 599.95f;
		mGame.Run("wait 0.2");
		Assert.Single(Regex.Matches(mGame.log.ToString(), "Spawn random pickup"));
		Town.spawnRandomPickups = false;
		mTown.randomPickupTimer = 599.95f;
		mGame.Run("wait 0.2");
		Assert.Single(Regex.Matches(mGame.log.ToString(), "Spawn random pickup"));
	}

	[Fact]
	public void CollectionPaysChestsByTheTrucksLoadClearsPickupsAndSpeedsTrucks()
	{
		Play(Environment.Type.Urban, 2, 2);
		Truck truck = mTown.spawn.trucks[0];
		// Loaded and parked in the depot, off the road tiles that chests go on.
		Drag(truck, "3 4");
		mGame.Run("wait 4");
		Assert.Equal(Truck.capacity, truck.GetIceAmount());
		mTown.SpawnPickup("turbo", T(0, 1));
		float speed = Truck.speed;

		mTown.iceHeap.energy = 0.01f;
		mGame.Run("wait 0.2");
		Assert.Equal(Town.State.Collect, mTown.state);
		Assert.Equal(2 + Truck.capacity / 2, MoneyChest.outstandingLevelEndPickups);
		Assert.Equal(0, Pickups(T(0, 1)));
		Assert.Equal(speed * 1.5f, Truck.speed);
	}
}
