using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the game scene that play rests on: which tiles a truck may enter, where it stops, the melt,
/// wishes and parties, what the level events build, teleporters and pickups, each in a town loaded from the level
/// files.
/// </summary>
public class TownRuleTests
{
	private GameSession mGame;
	private Town mTown;

	/// <summary>
	/// A debug build: the logo's buttons buy every city, then the city's level panel starts the level; waits for it to
	/// load and presses Start.
	/// </summary>
	void Play(string city, int level)
	{
		mGame = new GameSession(debug: true);
		mGame.Run("click LogoClicked", "wait 0.5", "click BuyMin9", "wait 0.5", "click " + city, "wait 0.5",
			"click StartFutileDev", "wait 0.5", "click Grid/startGame(Clone)#" + level);
		for (int i = 0; i < 100 && mGame.Active("startStartButton") == null; i++)
			mGame.Run("wait 0.1");
		Assert.NotNull(mGame.Active("startStartButton"));
		mGame.Run("click startStartButton", "wait 0.1");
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

	/// <summary>The pickups held in the game interface's slots.</summary>
	static int HeldPickups()
	{
		return Array.FindAll(ICDMain.instance.gameIC.pickupHolder.slots, s => s.pickupSprite.enabled).Length;
	}

	/// <summary>The houses wishing for the ice type.</summary>
	int Wishes(Ice.Type iceType)
	{
		int count = 0;
		for (int x = 0; x < mTown.townWidth; x++)
		{
			for (int y = 0; y < mTown.townHeight; y++)
			{
				House house = mTown.GetWishBuilding(x, y);
				if (house != null && house.parentTile == T(x, y) && house.CanConsumeIce(iceType) > 0)
					count++;
			}
		}
		return count;
	}

	[Fact]
	public void TilesAreEnteredFromNeighboursThroughTheExclusiveSideWhenEmptyAndOpen()
	{
		Play("urban3", 2);
		// Only a neighbour leads in, and only onto a road.
		Assert.True(T(1, 7).IsDrivableFrom(T(2, 7)));
		Assert.False(T(1, 7).IsDrivableFrom(T(3, 7)));
		Assert.False(T(2, 8).IsDrivableFrom(T(2, 9)));

		// The depot at (3,6) is entered from and left to the road below it only.
		Assert.True(T(3, 6).IsDrivableFrom(T(3, 7)));
		Assert.False(T(3, 6).IsDrivableFrom(T(3, 5)));
		Assert.True(T(3, 7).IsDrivableFrom(T(3, 6)));
		Assert.False(T(3, 5).IsDrivableFrom(T(3, 6)));

		// Each spawn point got its truck, and a tile holds one truck at a time.
		Truck truck = T(3, 7).truck;
		Truck other = T(5, 1).truck;
		Assert.NotNull(other);
		Assert.False(T(3, 7).IsAllowed(other, T(4, 7)));
		Assert.True(T(4, 7).IsAllowed(other, T(3, 7)));

		// A truck whose route was laid before the blockade on (0,6) (20 to 40) came up waits before it, then goes on.
		mTown.wishTimer = 19.5f;
		Drag(truck, "2 7 1 7 0 7 0 6 0 5");
		mGame.Run("wait 3");
		Assert.Same(T(0, 7), truck.currentTile);
		Assert.Equal(2, truck.numTiles);
		mTown.wishTimer = 41f;
		mGame.Run("wait 2");
		Assert.Same(T(0, 5), truck.currentTile);
	}

	[Fact]
	public void TruckLoadsOncePassingADepotAndStopsOnlyForTheWishedColourAndWishesComeAgainEachLevelLength()
	{
		Play("urban2", 2);
		Truck truck = mTown.spawn.trucks[0];
		House house = (House)T(4, 2).building;
		// Through the blue depot (3,4) and back down: one load, then on.
		Drag(truck, "3 4 3 5");
		mGame.Run("wait 5");
		Assert.Same(T(3, 5), truck.currentTile);
		Assert.True(truck.HasIce(Ice.Type.Blue, Truck.capacity));
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Green));

		// Blue ice drives past the green wish at (4,2).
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
	public void PartyHoldsNormalWishesAndTheWishTimerAndItsClockStartsWithTheFirstDelivery()
	{
		Play("urban2", 1);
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

		// With no delivery the party outlasts its 15 s.
		mGame.Run("wait 16");
		Assert.Equal(1, mTown.activeParties);

		// The truck drives past the normal wish to the party.
		truck.Fill(Ice.Type.Green);
		Drag(truck, "2 1 1 1 0 1 0 2 0 3 1 3 2 3 2 4 2 5 2 6 2 7 1 7 0 7 0 8 0 9 1 9 2 9");
		mGame.Run("wait 14");
		Assert.Equal(0, truck.GetIceAmount());
		Assert.Equal(1, mTown.iceDelivered);
		Assert.Equal(1, mTown.activeParties);

		mGame.Run("wait 15");
		Assert.Equal(0, mTown.activeParties);
		Assert.False(mTown.isWishTimerPaused);
		Assert.Equal(0, party.CanConsumeIce(Ice.Type.Green));
		Assert.Equal(1, normal.CanConsumeIce(Ice.Type.Green));
	}

	[Fact]
	public void FreezeTimesAddUpAndTheHeapGainsAThirdOfAUnitASecondMeanwhile()
	{
		Play("urban2", 2);
		IceHeap heap = mTown.iceHeap;
		heap.Freeze(2f);
		heap.Freeze(1f);
		float energy = heap.energy;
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
	public void OneWaysComeFromMapAndEventsPermanentBlocksBuildNoRoadAndEventFlagsCombine()
	{
		Play("desert2", 2);
		// The map's one-ways (up at (0,2), down at (6,2)) and the oneWay events (down at (0,6), up at (6,6)).
		Assert.True(T(0, 2).IsDrivableFrom(T(0, 3)));
		Assert.False(T(0, 2).IsDrivableFrom(T(0, 1)));
		Assert.True(T(6, 2).IsDrivableFrom(T(6, 1)));
		Assert.False(T(6, 2).IsDrivableFrom(T(6, 3)));
		Assert.True(T(0, 6).IsDrivableFrom(T(0, 5)));
		Assert.False(T(0, 6).IsDrivableFrom(T(0, 7)));
		Assert.True(T(6, 6).IsDrivableFrom(T(6, 7)));
		Assert.False(T(6, 6).IsDrivableFrom(T(6, 5)));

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

		// urban2 level3 closes the map's road at (0,2) for good.
		Play("urban2", 3);
		Assert.Null(T(0, 2).drivable);
		Assert.NotNull(T(0, 1).drivable);
	}

	[Fact]
	public void LevelEventsPlaceWishesBlockadesAndPickupsOnlyWhereTheyFit()
	{
		Play("urban2", 2);
		House house = (House)T(5, 4).building;
		mTown.InitSpawns("{\"level\":2,\"city\":\"urban2\",\"length\":60,\"events\":["
			+ "{\"type\":\"wish\",\"x\":3,\"y\":5,\"iceType\":0,\"time\":1},{\"type\":\"wish\",\"x\":5,\"y\":4,\"iceType\":1,\"time\":1},"
			+ "{\"type\":\"block\",\"x\":4,\"y\":5,\"time\":0,\"duration\":50},{\"type\":\"block\",\"x\":5,\"y\":4,\"time\":0,\"duration\":50},"
			+ "{\"type\":\"pickup\",\"x\":6,\"y\":3,\"time\":1,\"pickup\":\"random\"}]}");
		mGame.Run("wait 1.5");
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Blue));
		Assert.Equal(0, house.CanConsumeIce(Ice.Type.Green));
		Assert.True(T(4, 5).drivable.isBlocked);
		// The green wish on the road (3,5) went to no house, and the block on the house (5,4) built no road there.
		Assert.Equal(0, Wishes(Ice.Type.Green));
		Assert.Null(T(5, 4).drivable);
		Assert.True(T(6, 3).truckDrivesOver.Target is Pickup);
	}

	[Fact]
	public void TeleporterLeavesARouteOverItToBeDrivenAndItsPartnerNeverSendsATruckBack()
	{
		Play("forest3", 1);
		Truck truck = T(0, 1).truck;
		// A route over the teleporter (3,2) is driven to its end.
		Drag(truck, "1 1 2 1 3 1 3 2 3 3");
		mGame.Run("wait 4");
		Assert.Same(T(3, 3), truck.currentTile);
		Assert.Equal(0, truck.numTiles);

		// Once a route ending on it has sent the truck to the partner (3,8), the partner keeps it, frame after frame.
		Drag(truck, "3 2");
		mGame.Run("wait 2");
		for (int i = 0; i < 30; i++)
		{
			Assert.Same(T(3, 8), truck.currentTile);
			mGame.Run("wait 0.03");
		}
	}

	[Fact]
	public void PickupsWaitOnTheRoadForAFreeSlotComeAtRandomAfterTheirIntervalAndGoAtCollection()
	{
		Play("urban2", 2);
		Tile tile = mTown.spawn.trucks[0].currentTile;
		for (int i = 0; i < 4; i++)
			mTown.SpawnPickup("freeze", tile);
		mGame.Run("wait 0.1");
		// Three slots are taken; the fourth stays on the road until a slot is freed, then takes it.
		Assert.Equal(1, Pickups(tile));
		Assert.Equal(3, HeldPickups());
		mGame.Run("click PickupClicked1", "wait 0.1");
		Assert.Equal(0, Pickups(tile));
		Assert.Equal(3, HeldPickups());

		// Placing pickups restarted the random pickup clock; one comes when it passes its interval (never on a road that
		// gets a blockade), none while they are off.
		Assert.True(mTown.randomPickupTimer < 1f);
		for (int i = 0; i < 10; i++)
			Assert.Same(T(0, 1), mTown.GetRandomRoadTile(new List<Tile> { T(2, 6), T(0, 1) }));
		mTown.randomPickupTimer = 599.95f;
		mGame.Run("wait 0.2");
		Assert.Single(Regex.Matches(mGame.log.ToString(), "Spawn random pickup"));
		Town.spawnRandomPickups = false;
		mTown.randomPickupTimer = 599.95f;
		mGame.Run("wait 0.2");
		Assert.Single(Regex.Matches(mGame.log.ToString(), "Spawn random pickup"));

		// Collection clears the pickups left on the road.
		mTown.SpawnPickup("turbo", T(0, 1));
		Assert.NotEqual(0, Pickups(T(0, 1)));
		mTown.iceHeap.energy = -1f;
		mGame.Run("wait 0.2");
		Assert.Equal(Town.State.Collect, mTown.state);
		Assert.Equal(0, Pickups(T(0, 1)));
	}
}
