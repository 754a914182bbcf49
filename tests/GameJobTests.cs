using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 12 to 26: the Game scene, reached from the menu as a player does, played through the host's commands and
/// read back from the game (the town, its trucks and buildings, the game interface, Purchases and CityInfo).
/// </summary>
public class GameJobTests
{
	private GameSession mGame;

	static Town town { get { return World.instance.town; } }

	static Tile At(int x, int y)
	{
		return town.GetTile(x, y);
	}

	static Truck Truck(int index)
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

	[Fact]
	public void LevelLoadsItsTownAndWaitsForStart()
	{
		mGame = new GameSession();
		mGame.Run("click urban1", "wait 0.5", "click StartFutileDev");
		Assert.True(WaitUntil(() => mGame.Active("startStartButton") != null, 10f));
		// Behind the start popup the town is built from urban1's map and level1's events, and time stands still.
		Assert.Equal(6, town.townWidth);
		Assert.IsType<Road>(At(0, 1).drivable);
		Assert.IsType<House>(At(1, 0).building);
		Assert.IsType<Depot>(At(3, 0).building);
		Assert.Null(At(0, 0).drivable);
		Assert.Equal(60, town.levelLength);
		Assert.Same(At(3, 1), Truck(0).currentTile);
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

	static void Dump(string s) { System.IO.File.AppendAllText("/tmp/gt/out.txt", s + "\n"); }
	string T(Truck t) { return t.currentTile.locationString + " q" + t.numTiles + " last " + (t.lastQueuedTile == null ? "-" : t.lastQueuedTile.locationString) + " ice " + t.GetIceAmount() + " " + t.iceType + " " + t.currentState; }

	[Fact]
	public void Explore()
	{
		Play("urban3", 2);
		Dump("trucks " + town.spawn.trucks.Length);
		mGame.Run("wait 1.5");
		Dump("A " + T(Truck(0)) + " | " + T(Truck(0)));
		mGame.Run("drag 3 7 2 7 1 7 1 8");
		Dump("B " + T(Truck(0)));
		mGame.Run("wait 2");
		Dump("C " + T(Truck(0)));
		mGame.Run("drag 1 7 2 7 3 7 4 7 5 7 6 7");
		Dump("D " + T(Truck(0)));
		mGame.Run("drag 6 7 6 6");
		Dump("E " + T(Truck(0)));
		mGame.Run("wait 3");
		Dump("F " + T(Truck(0)));
		mGame.Run("drag 6 6 6 7 5 7 4 7 3 7");
		mGame.Run("wait 0.2");
		Dump("G " + T(Truck(0)));
		mGame.Run("drag 6 6 6 5");
		Dump("H " + T(Truck(0)));
		mGame.Run("wait 3");
		Dump("I " + T(Truck(0)));
	}
}
