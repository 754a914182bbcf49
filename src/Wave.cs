using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the level's colour waves. When the town's wish timer passes a wave's time, the wave runs for its duration:
/// the wave effect shows its colour, and every house without a wish wishes for that colour, again after each
/// delivery, until the wave ends and takes its unserved wishes with it. Like the houses' own wishes, the waves come
/// round again every levelLength.
/// </summary>
public class Wave : FNode
{
	private Town mTown;
	private GameInterfaceController mGameIC;
	private List<Wish> mWishes = new List<Wish>();
	private List<House> mHouses;
	private Wish mRunning;
	private Wish mWaveWish;
	private HashSet<House> mWished = new HashSet<House>();

	public Wave(Town town, GameInterfaceController gameIC)
	{
		mTown = town;
		mGameIC = gameIC;
		ListenForUpdate(Update);
	}

	/// <summary>
	/// A Wish.Type.Wave wish: its colour, its time, and its duration in data.
	/// </summary>
	public void AddWish(Wish wish)
	{
		mWishes.Add(wish);
	}

	private void Update()
	{
		// Waves end with the ice, like the wish timer they follow.
		Wish running = null;
		float time = mTown.wishTimer % mTown.levelLength;
		for (int i = 0; i < mWishes.Count && mTown.iceHeap.energy > 0; i++)
		{
			if (time > mWishes[i].time && time <= mWishes[i].time + (int)mWishes[i].data)
			{
				running = mWishes[i];
			}
		}

		if (running != mRunning)
		{
			End();
			mRunning = running;
			if (mRunning != null)
			{
				mWaveWish = new Wish(Wish.Type.Normal, mRunning.iceType, mRunning.time);
				mGameIC.waveHolder.Show(mRunning.iceType);
			}
		}

		if (mRunning != null)
		{
			bool wishing = !ICDMain.isPaused && mTown.areNormalWishesEnabled;
			foreach (House house in GetHouses())
			{
				if (wishing && house.currentState.Equals(Building.BuildingState.Nothing))
				{
					house.SpawnWish(mWaveWish);
					mWished.Add(house);
				}
				else if (!house.currentState.Equals(Building.BuildingState.HasWish))
				{
					// Served (or never wished), so a later wish of this house is its own.
					mWished.Remove(house);
				}
			}
		}
	}

	/// <summary>
	/// The wave's wishes that no truck has served by the end go away with it.
	/// </summary>
	private void End()
	{
		foreach (House house in mWished)
		{
			if (house.currentState.Equals(Building.BuildingState.HasWish))
			{
				house.currentState = Building.BuildingState.Nothing;
			}
		}
		mWished.Clear();
		mGameIC.waveHolder.Hide();
	}

	/// <summary>
	/// The town's houses, gathered the first time a wave runs, once the town is built.
	/// </summary>
	private List<House> GetHouses()
	{
		if (mHouses == null)
		{
			mHouses = new List<House>();
			for (int x = 0; x < mTown.townWidth; x++)
			{
				for (int y = 0; y < mTown.townHeight; y++)
				{
					House house = mTown.GetWishBuilding(x, y);
					if (house != null && !mHouses.Contains(house))
					{
						mHouses.Add(house);
					}
				}
			}
		}
		return mHouses;
	}
}
