using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The Game scene, reached from the menu as a player does, played through the host's commands and
/// read back from the game (the town, its trucks and buildings, the game interface, Purchases and CityInfo).
/// </summary>
public class GameJobTests
{
	private GameSession mGame;

	static Town town { get { return World.instance.town; } }

	static GameInterfaceController gameIC { get { return ICDMain.instance.gameIC; } }

	static Tile At(int x, int y)
	{
		return town.GetTile(x, y);
	}

	static Truck TruckNo(int index)
	{
		return town.spawn.trucks[index];
	}

	/// <summary>Runs frames a tenth of a second at a time until the condition holds (false after max seconds).</summary>
	bool WaitUntil(Func<bool> condition, float max)
	{
		for (float t = 0f; t < max && !condition(); t += 0.1f)
			mGame.Run("wait 0.1");
		return condition();
	}

	void WaitForTime(float wishTime)
	{
		Assert.True(WaitUntil(() => town.wishTimer > wishTime, wishTime + 5f));
	}

	/// <summary>Waits for the level's start popup and presses Start.</summary>
	void PressStart()
	{
		Assert.True(WaitUntil(() => mGame.Active("startStartButton") != null, 10f));
		mGame.Run("click startStartButton");
	}

	/// <summary>A first run: the owned first city, Play, and its next level (level1, the tutorial).</summary>
	void Play()
	{
		mGame = new GameSession();
		mGame.Run("click urban1", "wait 0.5", "click StartFutileDev");
		PressStart();
	}

	/// <summary>A debug build: the logo's buttons buy every city, then the level panel starts the city's level.</summary>
	void Play(string city, int level)
	{
		mGame = new GameSession(debug: true);
		mGame.Run("click LogoClicked", "wait 0.5", "click BuyMin9", "wait 0.5", "click " + city, "wait 0.5",
			"click StartFutileDev", "wait 0.5", "click Grid/startGame(Clone)#" + level);
		PressStart();
	}

	/// <summary>Where the truck is drawn, as the tile column and row that drag takes.</summary>
	static string Where(Truck truck)
	{
		Vector2 origin = town.GetPositionForTilePosition(0, 0);
		Vector2 p = truck.GetPosition();
		return string.Format(CultureInfo.InvariantCulture, "{0} {1}", (p.x - origin.x) / Tile.TILE_SIZE, (origin.y - p.y) / Tile.TILE_SIZE);
	}

	/// <summary>A shortest route over the tiles a truck may enter (depots left out), as drag points.</summary>
	static string Route(Tile from, Tile to)
	{
		Dictionary<Tile, Tile> came = new Dictionary<Tile, Tile> { { from, null } };
		Queue<Tile> open = new Queue<Tile>();
		open.Enqueue(from);
		while (open.Count > 0)
		{
			Tile tile = open.Dequeue();
			foreach (Tile next in tile.neighbours)
			{
				if (next != null && !came.ContainsKey(next) && !(next.building is Depot) && next.IsDrivableFrom(tile))
				{
					came[next] = tile;
					open.Enqueue(next);
				}
			}
		}
		string points = "";
		for (Tile tile = to; tile != null; tile = came[tile])
			points = tile.townX + " " + tile.townY + " " + points;
		return points.Trim();
	}

	/// <summary>The tiles with a pickup of type T lying on them (as show lists them).</summary>
	static List<Tile> TilesWith<T>() where T : Pickup
	{
		List<Tile> found = new List<Tile>();
		for (int x = 0; x < town.townWidth; x++)
		{
			for (int y = 0; y < town.townHeight; y++)
			{
				if (At(x, y).truckDrivesOver != null && Array.Exists(At(x, y).truckDrivesOver.GetInvocationList(), h => h.Target is T))
					found.Add(At(x, y));
			}
		}
		return found;
	}

	/// <summary>The pickups of type T on the road and, named in the sprite, held in the slots.</summary>
	static int PickupCount<T>(string sprite) where T : Pickup
	{
		return TilesWith<T>().Count + Array.FindAll(gameIC.pickupHolder.slots, s => s.pickupSprite.enabled && s.pickupSprite.spriteName == "pickup_" + sprite).Length;
	}

	/// <summary>The houses wishing for blue.</summary>
	static int BlueWishes()
	{
		int count = 0;
		for (int x = 0; x < town.townWidth; x++)
		{
			for (int y = 0; y < town.townHeight; y++)
			{
				House house = town.GetWishBuilding(x, y);
				if (house != null && house.parentTile == At(x, y) && house.CanConsumeIce(Ice.Type.Blue) > 0)
					count++;
			}
		}
		return count;
	}

	/// <summary>What <c>show</c> prints now.</summary>
	string Show()
	{
		int from = mGame.log.GetStringBuilder().Length;
		mGame.Run("show");
		return mGame.log.ToString().Substring(from);
	}

	/// <summary>Loads the first city's truck at its depot (3,0).</summary>
	void LoadAtDepot()
	{
		mGame.Run("drag 3 1 3 0");
		Assert.True(WaitUntil(() => TruckNo(0).GetIceAmount() == Truck.capacity, 5f));
	}

	[Fact]
	public void LevelLoadsItsTownAndWaitsForStart()
	{
		mGame = new GameSession();
		mGame.Run("click urban1", "wait 0.5", "click StartFutileDev");
		Assert.True(WaitUntil(() => mGame.Active("startStartButton") != null, 10f));
		// Behind the start popup the town is built from urban1's map and level1's events, and time stands still.
		Assert.Equal(6, town.townWidth);
		Assert.Equal(60, town.levelLength);
		Assert.IsType<Road>(At(0, 1).drivable);
		Assert.IsType<House>(At(1, 0).building);
		Assert.IsType<Depot>(At(3, 0).building);
		Assert.Null(At(0, 0).drivable);
		Assert.Same(At(3, 1), TruckNo(0).currentTile);
		Assert.True(ICDMain.isPaused);
		float energy = town.iceHeap.energy;
		mGame.Run("wait 1");
		Assert.Equal(0f, town.wishTimer);
		Assert.Equal(energy, town.iceHeap.energy);

		mGame.Run("click startStartButton", "wait 2");
		Assert.Null(mGame.Active("startStartButton"));
		Assert.NotNull(mGame.Active("gamePauseButton"));
		Assert.InRange(town.wishTimer, 1.9f, 2.1f);
		Assert.InRange(town.iceHeap.energy, energy - 2.1f, energy - 1.9f);
	}

	[Fact]
	public void DraggedRouteKeepsTheRoadRules()
	{
		Play("urban3", 2);
		mGame.Run("wait 1.5");
		Truck truck = TruckNo(0);
		Assert.Same(At(3, 7), truck.currentTile);
		// (1,8) is one-way up: a route coming down stops before it.
		mGame.Run("drag 3 7 2 7 1 7 1 8");
		Assert.Same(At(1, 7), truck.lastQueuedTile);
		Assert.True(WaitUntil(() => truck.currentTile == At(1, 7), 3f));

		// A drag from the end of the route extends it.
		mGame.Run("wait 0.5", "drag 1 7 2 7 3 7 4 7 5 7 6 7", "drag 6 7 6 6");
		Assert.Same(At(6, 6), truck.lastQueuedTile);

		// A new drag from the truck drops that route; a depot is entered only from below and left only downward.
		mGame.Run("drag " + Where(truck) + " 3 7 3 6 3 5");
		Assert.Same(At(3, 6), truck.lastQueuedTile);
		Assert.True(WaitUntil(() => truck.currentTile == At(3, 6), 3f));
		mGame.Run("drag 5 1 4 1 3 1 3 2 3 3 3 4 3 5 3 6");
		Assert.Same(At(3, 5), TruckNo(1).lastQueuedTile);
	}

	[Fact]
	public void DepotLoadsTrucksAndSwitchesColour()
	{
		Play();
		Depot depot = (Depot)At(3, 0).building;
		Truck truck = TruckNo(0);
		LoadAtDepot();
		Assert.Equal(Ice.Type.Green, truck.iceType);

		// Tapping the waiting depot opens the switcher; its left button switches to blue.
		mGame.Run("drag 3 0 3 1 4 1");
		Assert.True(WaitUntil(() => truck.currentTile == At(4, 1), 3f));
		mGame.Run("wait 0.5", "tap 3 0", "tap 2.5 0");
		Assert.Equal(Ice.Type.Blue, depot.iceType);

		// While it switches no truck may enter; afterwards the truck loads blue.
		mGame.Run("drag 4 1 3 1 3 0", "wait 2");
		Assert.Same(At(3, 1), truck.currentTile);
		Assert.True(WaitUntil(() => truck.iceType == Ice.Type.Blue, 5f));
		Assert.Same(At(3, 0), truck.currentTile);
	}

	[Fact]
	public void DeliveryDropsACoinThatTappingScores()
	{
		Play();
		House house = (House)At(1, 0).building;
		Assert.Equal(0, house.CanConsumeIce(Ice.Type.Green));
		LoadAtDepot();
		WaitForTime(2f);
		Assert.Equal(1, house.CanConsumeIce(Ice.Type.Green));

		mGame.Run("drag 3 0 3 1 2 1 1 1");
		Assert.True(WaitUntil(() => town.iceDelivered == 1, 8f));
		Assert.Equal(Truck.capacity - 1, TruckNo(0).GetIceAmount());
		Assert.True(At(1, 1).payment.active);
		Assert.Equal(0, town.score);

		mGame.Run("wait 1", "tap 1 1", "wait 1");
		Assert.False(At(1, 1).payment.active);
		Assert.Equal((int)Payment.coinsPerIce, town.score);
		Assert.Equal(town.score.ToString(), mGame.Label("scoreLabel"));
	}

	[Fact]
	public void PartyTakesWholeLoadsUntilItsTimeRunsOut()
	{
		Play("urban2", 1);
		Truck truck = TruckNo(0);
		LoadAtDepot();
		// To the party house (2,8) the long way round, past no house that wishes before the party.
		mGame.Run("drag 3 0 3 1 4 1 5 1 6 1 6 2 6 3 5 3 4 3 4 4 4 5 4 6 4 7 5 7 6 7 6 8 6 9 5 9 4 9 3 9 2 9");
		Assert.True(WaitUntil(() => truck.currentTile == At(2, 9), 15f));
		WaitForTime(19.9f);
		Assert.Equal(0, town.activeParties);

		mGame.Run("wait 0.2");
		float energy = town.iceHeap.energy;
		Assert.Equal(1, town.activeParties);
		Assert.False(town.areNormalWishesEnabled);
		Assert.True(gameIC.partyScreenEffect.gameObject.activeSelf);
		Assert.True(WaitUntil(() => truck.GetIceAmount() == 0, 4f));
		Assert.Equal((int)(Payment.coinsPerIce * Truck.capacity / 2f), town.score);
		Assert.Equal(energy, town.iceHeap.energy);

		mGame.Run("wait 15");
		Assert.Equal(0, town.activeParties);
		Assert.True(town.areNormalWishesEnabled);
		Assert.False(gameIC.partyScreenEffect.gameObject.activeSelf);
		Assert.True(town.iceHeap.energy < energy);
	}

	[Fact]
	public void ColourWaveMakesIdleHousesWishItsColourForItsDuration()
	{
		Play("desert1", 3);
		GameObject effect = gameIC.waveHolder.effect;
		WaitForTime(19.9f);
		Assert.False(effect.activeSelf);
		mGame.Run("wait 0.2");
		Assert.True(effect.activeSelf);
		int blue = BlueWishes();
		Assert.True(blue >= 5, blue + " houses wish blue");

		WaitForTime(32.1f);
		Assert.False(effect.activeSelf);
		Assert.True(BlueWishes() < blue);
	}

	[Fact]
	public void PickupsGoToASlotAndWorkWhenTapped()
	{
		Play("urban1", 3);
		Truck truck = TruckNo(0);
		// Freeze (0,3) at 5 s: the truck waits on its tile, so it takes it as it appears.
		mGame.Run("drag 3 1 2 1 1 1 0 1 0 2 0 3");
		WaitForTime(5.1f);
		Assert.NotNull(mGame.Active("PickupClicked1"));
		mGame.Run("click PickupClicked1");
		Assert.Null(mGame.Active("PickupClicked1"));
		float energy = town.iceHeap.energy;
		mGame.Run("wait 1");
		Assert.True(town.iceHeap.isFrozen);
		Assert.True(town.iceHeap.energy > energy);

		// Turbo (5,5) at 15 s speeds every truck.
		mGame.Run("drag 0 3 0 4 0 5 1 5 2 5 3 5 4 5 5 5");
		WaitForTime(15.1f);
		Assert.Equal(1f, truck.currentSpeedMultiplier);
		mGame.Run("click PickupClicked1", "wait 0.1");
		Assert.Equal(Truck.turboMultiplier, truck.currentSpeedMultiplier);

		// Fill (2,7) at 25 s is kept in its slot while the chest (3,3) at 35 s is driven over.
		mGame.Run("drag 5 5 4 5 3 5 2 5 2 6 2 7");
		WaitForTime(25.1f);
		mGame.Run("drag 2 7 2 6 2 5 1 5 0 5 0 4 0 3 1 3 2 3 3 3");
		WaitForTime(35.1f);
		Assert.True(WaitUntil(() => At(3, 3).payment != null && At(3, 3).payment.active, 5f));
		mGame.Run("wait 1", "tap 3 3", "wait 1");
		Assert.Equal((int)Payment.coinsPerIce, town.score);
		Assert.Equal(0, truck.GetIceAmount());
		mGame.Run("click PickupClicked1");
		Assert.Equal(Truck.capacity, truck.GetIceAmount());
	}

	[Fact]
	public void TeleporterSendsATruckToItsPartner()
	{
		Play("forest3", 1);
		Assert.IsType<Teleporter>(At(3, 2).building);
		Assert.Same(At(3, 8), ((Teleporter)At(3, 2).building).otherTP.parentTile);
		mGame.Run("wait 1.5", "drag 0 1 1 1 2 1 3 1 3 2");
		Assert.True(WaitUntil(() => TruckNo(0).currentTile == At(3, 8), 5f));
		mGame.Run("wait 1");
		Assert.Same(At(3, 8), TruckNo(0).currentTile);
	}

	[Fact]
	public void BlockadeClosesItsWindowAndTurboRoadSpeedsTrucks()
	{
		// urban3 level2: (0,6) is blocked from 20 s to 40 s.
		Play("urban3", 2);
		WaitForTime(20.1f);
		Assert.True(At(0, 6).drivable.isBlocked);
		mGame.Run("drag 3 7 2 7 1 7 0 7 0 6 0 5");
		Assert.Same(At(0, 7), TruckNo(0).lastQueuedTile);
		WaitForTime(40.1f);
		Assert.False(At(0, 6).drivable.isBlocked);
		mGame.Run("drag 0 7 0 6 0 5");
		Assert.Same(At(0, 5), TruckNo(0).lastQueuedTile);

		// desert1 level1: (3,4) and (3,8) are turbo roads.
		Play("desert1", 1);
		Truck truck = TruckNo(1);
		mGame.Run("wait 1.5", "drag 3 1 3 2 3 3 3 4 3 5");
		float fastest = 0f;
		WaitUntil(() => { fastest = Math.Max(fastest, truck.currentSpeedMultiplier); return truck.currentTile == At(3, 5) && truck.numTiles == 0; }, 5f);
		Assert.Equal(Truck.turboMultiplier, fastest);
		mGame.Run("wait 1");
		Assert.Equal(1f, truck.currentSpeedMultiplier);
	}

	[Fact]
	public void MeltedTownIsCollectedAndTheFinishIsSaved()
	{
		Play();
		Purchases.GetUpgrade(Purchases.Upgrades.Magnet).purchased = true;
		LoadAtDepot();
		mGame.Run("drag 3 0 3 1 2 1 1 1");
		// With the magnet the coin flies to the score by itself.
		Assert.True(WaitUntil(() => town.score == (int)Payment.coinsPerIce, 10f));

		// The melt meter falls, and shakes in its last seconds.
		float fill = gameIC.meltIndicator.slider.sliderValue;
		string temperature = mGame.Label("temperatureLabel");
		mGame.Run("wait 1");
		Assert.True(gameIC.meltIndicator.slider.sliderValue > fill);
		Assert.NotEqual(temperature, mGame.Label("temperatureLabel"));
		Assert.True(WaitUntil(() => town.iceHeap.energy < 7f, 90f));
		float shake = 0f;
		for (int i = 0; i < 10; i++)
		{
			mGame.Run("wait 0.1");
			shake = Math.Max(shake, Math.Abs(gameIC.meltIndicator.transform.eulerAngles.z));
		}
		Assert.True(shake > 0f);

		// Empty: collection, with money chests (2 plus half of each truck's load; one that lands under the truck opens
		// at once) and faster trucks.
		float speed = Truck.speed;
		Assert.True(WaitUntil(() => town.state == Town.State.Collect, 8f));
		Assert.Equal(2 + (Truck.capacity - 1) / 2, MoneyChest.outstandingLevelEndPickups + Payment.outstandingPayments);
		Assert.Equal(speed * 1.5f, Truck.speed, 3);
		while (MoneyChest.outstandingLevelEndPickups > 0)
		{
			Tile chest = TilesWith<MoneyChest>()[0];
			mGame.Run("wait 1");
			mGame.Run("drag " + Where(TruckNo(0)) + " " + Route(TruckNo(0).currentTile, chest));
			Assert.True(WaitUntil(() => !TilesWith<MoneyChest>().Contains(chest), 10f));
		}

		Assert.True(WaitUntil(() => gameIC.finishedAnchor.gameObject.activeSelf, 5f));
		mGame.Run("wait 3");
		int score = town.score;
		Assert.Equal(score.ToString(), mGame.Label("finishedScoreLabel"));
		Assert.Equal("1", mGame.Label("finishedExperienceLabel"));
		Assert.Equal(score, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("xp"));
		Assert.Equal(1, PlayerPrefs.GetInt("played_UrbanCity1"));
	}

	[Fact]
	public void PauseHoldsTheLevelUntilResumeAndExitsToTheMenu()
	{
		Play();
		mGame.Run("wait 1", "click gamePauseButton");
		Assert.NotNull(mGame.Active("pauseResumeButton"));
		Assert.Equal(0f, Time.timeScale);
		float time = town.wishTimer;
		float energy = town.iceHeap.energy;
		mGame.Run("wait 1");
		Assert.Equal(1f, gameIC.pauseAnchor.transform.localScale.x, 3);
		Assert.Equal(time, town.wishTimer);
		Assert.Equal(energy, town.iceHeap.energy);

		mGame.Run("click pauseResumeButton", "wait 1");
		Assert.Null(mGame.Active("pauseResumeButton"));
		Assert.True(town.wishTimer > time);
		Assert.True(town.iceHeap.energy < energy);

		mGame.Run("key Escape");
		Assert.NotNull(mGame.Active("pauseExitButton"));
		mGame.Run("click pauseExitButton");
		Assert.True(WaitUntil(() => mGame.Active("Menu") != null, 5f));
		Assert.Null(ICDMain.instance);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FinishOffersPayCoinsOnceAndContinueShowsAnAd()
	{
		// A debug build's Finish ends the level with a score of 10, which sets each offer to 10 slots.
		Play("desert1", 1);
		mGame.Run("click showDebugMenu", "click debugFinish", "wait 3");
		Assert.Equal(10, Purchases.GetMoney());
		string[] offers = { "Finished_FreeMoneyClicked", "Finished_WatchVideoButtonClicked", "Finished_PostToFacebookClicked", "Finished_FacebookInviteClicked" };
		Assert.Equal("+10 +10 +10 +10", string.Join(" ", Array.ConvertAll(offers, o => mGame.Active(o).GetComponentInChildren<UILabel>().text)));

		mGame.Run("click Finished_FreeMoneyClicked", "wait 1");
		Assert.Equal("Woohoo! 10 free extra coins for you!", mGame.Label("finishedMoneyTextLabel"));
		mGame.Run("click finishedMoneyOkayButton", "wait 1");
		Assert.Equal(20, Purchases.GetMoney());
		Assert.Null(mGame.Active("Finished_FreeMoneyClicked"));

		// The video ad (never configured here) counts as watched; the share logs in first, then posts the screenshot.
		mGame.Run("click Finished_WatchVideoButtonClicked", "wait 1", "click finishedMoneyOkayButton", "wait 1");
		Assert.Equal(30, Purchases.GetMoney());
		mGame.Run("click Finished_PostToFacebookClicked", "wait 1", "click ConfirmPopup", "wait 1", "click ConfirmScreenshot", "wait 1");
		Assert.Equal("Posted to facebook! 10 free extra coins for you!", mGame.Label("finishedMoneyTextLabel"));
		// The spinner shown during the upload stops once the post is answered.
		Transform spinner = gameIC.facebookref.loadingBars.spriteGO.transform;
		float turn = spinner.eulerAngles.z;
		mGame.Run("wait 0.5");
		Assert.Equal(turn, spinner.eulerAngles.z);
		mGame.Run("click finishedMoneyOkayButton", "wait 1");
		string friends = System.Environment.GetEnvironmentVariable("FB_INVITE_FRIENDS");
		System.Environment.SetEnvironmentVariable("FB_INVITE_FRIENDS", "ann,bob");
		try
		{
			mGame.Run("click Finished_FacebookInviteClicked", "wait 1");
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("FB_INVITE_FRIENDS", friends);
		}
		Assert.Equal("2 people invited! 10 free extra coins for you!", mGame.Label("finishedMoneyTextLabel"));
		mGame.Run("click finishedMoneyOkayButton", "wait 1");
		Assert.Equal(50, Purchases.GetMoney());
		Assert.Equal("50", mGame.Label("finishedScoreLabel"));

		GameInterfaceController finish = gameIC;
		mGame.Run("click finishedContinueButton");
		Assert.Equal(GameInterfaceController.State.Interstitial, finish.currentState);
		Assert.True(WaitUntil(() => mGame.Active("Menu") != null, 5f));

		// The store links open the menu's store on their tab.
		Play("desert1", 1);
		mGame.Run("click showDebugMenu", "click debugFinish", "wait 3", "click Finished_GetSkinsClicked");
		Assert.True(WaitUntil(() => mGame.Active("Menu") != null, 5f));
		mGame.Run("wait 1");
		Assert.Equal(Menu.Screens.Store, mGame.Active("Menu").GetComponent<Menu>().currentScreen);
		Assert.Contains("button 45Monsieur/BuyAnItem", Show());
	}

	[Fact]
	public void TutorialHintsFollowTheFirstLevel()
	{
		Play();
		Assert.Null(mGame.Active("tutorialTextLabel"));
		WaitForTime(2.1f);
		Assert.Contains("Drag a [cf2760]route[ffffff] from your truck to the [cf2760]depot", mGame.Label("tutorialTextLabel"));
		LoadAtDepot();
		Assert.StartsWith("Loaded!", mGame.Label("tutorialTextLabel"));
		mGame.Run("drag 3 0 3 1 2 1 1 1");
		Assert.True(WaitUntil(() => town.iceDelivered == 1, 8f));
		mGame.Run("wait 0.1");
		Assert.StartsWith("Yummy!", mGame.Label("tutorialTextLabel"));
		mGame.Run("wait 6.5");
		Assert.Null(mGame.Active("tutorialTextLabel"));
	}

	[Fact]
	public void DebugMenuSetsWishSpeedSpawnsPickupsAndFinishes()
	{
		Play("desert1", 1);
		Assert.Null(mGame.Active("speedPlus"));
		mGame.Run("click showDebugMenu", "click speedPlus", "click speedPlus", "click speedMin");
		Assert.Equal("1.05", mGame.Label("speedCurrent"));
		float time = town.wishTimer;
		mGame.Run("wait 2");
		Assert.InRange(town.wishTimer - time, 2.05f, 2.15f);

		mGame.Run("click debugPickupToggle");
		Assert.False(Town.spawnRandomPickups);
		Assert.Equal("IS OFF", mGame.Active("debugPickupToggle").GetComponentInChildren<UILabel>().text);
		mGame.Run("click debugPickupFreeze", "click debugPickupTurbo", "click debugPickupFill", "click debugPickupMoney");
		Assert.Equal(1, PickupCount<FreezePickup>("freeze"));
		Assert.Equal(1, PickupCount<TurboPickup>("turbo"));
		Assert.Equal(1, PickupCount<FillPickup>("fill"));
		// A chest under a truck opens at once into a coin.
		Assert.Equal(1, TilesWith<MoneyChest>().Count + Payment.outstandingPayments);

		mGame.Run("click debugAlmostFinish");
		Assert.Null(mGame.Active("speedPlus"));
		Assert.True(town.iceHeap.energy <= 2f);
		mGame.Run("click showDebugMenu", "click debugFinish");
		Assert.Equal(GameInterfaceController.State.Finished, gameIC.currentState);
		Assert.True(gameIC.finishedAnchor.gameObject.activeSelf);
	}

	[Fact]
	public void LevelsComeOverHttpWhenWebLoadingIsOn()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(root);
		server.Start();
		List<string> asked = new List<string>();
		// Serves the shipped level files, with the level's length changed to tell them from the local ones.
		Thread serving = new Thread(() =>
		{
			try
			{
				while (true)
				{
					HttpListenerContext context = server.GetContext();
					string path = context.Request.Url.AbsolutePath.Substring("/levels/".Length);
					lock (asked)
						asked.Add(path);
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", path);
					byte[] body = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("\"length\":60", "\"length\":77"));
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
			}
			catch (Exception)
			{
				// The listener was closed (or a request had no file): serving ends.
			}
		});
		serving.IsBackground = true;
		serving.Start();
		try
		{
			mGame = new GameSession();
			// As host's --levels-url does.
			World.loadFromWeb = true;
			World.ONLINE_LEVEL_URL_BASE = root + "levels";
			mGame.Run("click urban1", "wait 0.5", "click StartFutileDev");
			for (int i = 0; i < 300 && mGame.Active("startStartButton") == null; i++)
			{
				Thread.Sleep(10);
				mGame.Run("wait 0.1");
			}
			lock (asked)
				Assert.Equal(new[] { "urban1/level1.json", "urban1/city.xml" }, asked);
			Assert.Equal(77, town.levelLength);
			Assert.IsType<Depot>(At(3, 0).building);
			Assert.Same(At(3, 1), TruckNo(0).currentTile);
		}
		finally
		{
			server.Close();
		}
	}
}
