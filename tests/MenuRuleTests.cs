using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the menu rests on: CityInfo's XP, levels and purchasability, Purchases' ranks and money, upgrades
/// across Purchases.Init, the city and upgrade buttons, the daily gift's dates, the loading screen's states and the
/// Facebook invite answers.
/// </summary>
public class MenuRuleTests
{
	[Fact]
	public void XpIsCappedAtEachCityStepAndUnlocksTheNextCityInTurn()
	{
		GameSession game = GameSession.Saved(true);
		game.Run("click Settings", "wait 0.5", "click DebugAddXP", "click DebugAddXP");
		// Both gains are capped at the first step (35); the score grows by the whole xp total each time.
		Assert.Equal(35, CityInfo.xp);
		Assert.Equal(70, CityInfo.score);
		Assert.True(CityInfo.IsPurchasable(Environment.Type.Urban, 2));
		Assert.False(CityInfo.IsPurchasable(Environment.Type.Urban, 3));

		// The next step is measured from the last bought city: 130 - 35.
		CityInfo.GetCity(Environment.Type.Urban, 2).Buy();
		game.Run("click DebugAddXP");
		Assert.Equal(130, CityInfo.xp);
		Assert.Equal(130, PlayerPrefs.GetInt("xp"));
		Assert.True(CityInfo.IsPurchasable(Environment.Type.Urban, 3));

		// The first forest city follows the last urban one.
		CityInfo.GetCity(Environment.Type.Urban, 3).Buy();
		CityInfo.AddXP(90);
		Assert.Equal(0.5f, CityInfo.GetCurrentXPProgress(), 3);
		Assert.False(CityInfo.IsPurchasable(Environment.Type.Forest, 1));
		game.Run("click DebugAddXP");
		Assert.Equal(310, CityInfo.xp);
		Assert.True(CityInfo.IsPurchasable(Environment.Type.Forest, 1));
		Assert.False(CityInfo.IsPurchasable(Environment.Type.Forest, 2));
		Assert.True(CityInfo.NewCityAvailable());

		// With all nine bought there is no next step.
		game.Run("click DebugBuyCities");
		Assert.Equal(9, CityInfo.GetBoughtCityAmount());
		Assert.Equal(0, CityInfo.GetCurrentXPRequirement());
		Assert.Equal(1f, CityInfo.GetCurrentXPProgress());
		Assert.False(CityInfo.NewCityAvailable());
	}

	[Fact]
	public void PlaysPickTheNextLevelAndSeedAMissingScore()
	{
		GameSession game = GameSession.Saved(false, "i\txp\t10", "i\tplayed_DesertCity3\t3");
		// A player with no saved score gets the xp plus 48 to 54 for each play of the last city.
		Assert.InRange(CityInfo.score, 10 + 3 * 48, 10 + 3 * 54);
		Assert.Equal(CityInfo.score, PlayerPrefs.GetInt("score"));

		// The first city skips its first level from the third play on; the others wrap round their levels.
		CityInfo.City first = CityInfo.GetCity(Environment.Type.Urban, 1);
		CityInfo.City second = CityInfo.GetCity(Environment.Type.Urban, 2);
		List<string> firstLevels = new List<string>();
		List<string> secondLevels = new List<string>();
		for (int i = 0; i < 6; i++)
		{
			firstLevels.Add(first.NextLevel());
			secondLevels.Add(second.NextLevel());
			first.Played();
			second.Played();
		}
		Assert.Equal(new[] { "level1", "level2", "level3", "level4", "level2", "level3" }, firstLevels);
		Assert.Equal(new[] { "level1", "level2", "level3", "level1", "level2", "level3" }, secondLevels);

		CityInfo.Reset();
		Assert.Equal(6, CityInfo.GetCity(Environment.Type.Urban, 2).timesPlayed);
	}

	[Fact]
	public void CityButtonsMeasureXpFromThePreviousCityAndOfferCoinsOnlyWhenShort()
	{
		GameSession game = GameSession.Saved(false, "i\txp\t100", "i\tUrbanCity2\t1");
		Assert.Equal("mainmenu-urban-city2", game.Active("urban2").GetComponent<UIImageButton>().normalSprite);
		Assert.False(game.Active("urban2Price").GetComponent<UIPanel>().enabled);

		// The next locked city shows its bar from the previous city's requirement (35) to its own (130).
		GameObject third = game.Active("urban3");
		Assert.Equal("mainmenu-urban-city3-unavailable", third.GetComponent<UIImageButton>().normalSprite);
		Assert.False(third.GetComponent<BoxCollider>().enabled);
		Assert.True(third.transform.Find("Slider").gameObject.activeSelf);
		Assert.Equal("65/95", third.transform.Find("Label").GetComponent<UILabel>().text);
		Assert.Equal(65f / 95f, third.GetComponentInChildren<UISlider>().sliderValue, 3);
		// Cities further on show no bar.
		Assert.False(game.Active("forest1").transform.Find("Slider").gameObject.activeSelf);

		CityInfo.AddXP(30);
		game.Run("click urban1", "wait 0.5", "click BackToMain", "wait 0.5");
		Assert.Equal("mainmenu-urban-city3-purchasable", third.GetComponent<UIImageButton>().normalSprite);
		Assert.True(third.GetComponent<BoxCollider>().enabled);
		Assert.False(third.transform.Find("Slider").gameObject.activeSelf);
		Assert.Equal("400", game.Child<UILabel>("urban3Price/Label").text);
		Assert.True(game.Active("urban3IAP").GetComponent<UIPanel>().enabled);

		// Coins equal to the cost are enough: the coin-pack offer goes.
		Purchases.AddMoney(400);
		game.Run("click urban1", "wait 0.5", "click BackToMain", "wait 0.5");
		string shown = game.Show();
		Assert.Contains("button urban3Price\n", shown);
		Assert.DoesNotContain("button urban3IAP\n", shown);
	}

	[Fact]
	public void SavedCitiesSetTheMaxRanks()
	{
		GameSession.Saved(false, "i\tUrbanCity2\t1");
		// Two cities unlock the levels whose city requirement is below 2.
		Assert.Equal(1, Purchases.GetMaxRank(Purchases.Stat.Capacity));
		Assert.Equal(3, Purchases.GetMaxRank(Purchases.Stat.Speed));
		Assert.Equal(5, Purchases.GetMaxRank(Purchases.Stat.FreezeStrength));
		Assert.Equal(2, Purchases.GetMaxRank(Purchases.Stat.IceQuality));
		Assert.Equal(6, Purchases.GetNumberOfAvailableUpgrades());
	}

	[Fact]
	public void UpgradesApplyOnceAcrossInitAndABoughtChainEndStaysListed()
	{
		GameSession game = GameSession.Saved(false, "i\tmoney\t12125");
		Assert.Equal(5, Purchases.GetNumberOfAvailableUpgrades());
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1", "click DepotTab", "wait 1", "click 54Load Speed 1/BuyAnItem", "wait 1");
		Assert.Equal(2.375f, Purchases.GetDepotStat(Purchases.Stat.LoadSpeed), 3);
		Assert.Equal(1, Purchases.GetDepotRank(Purchases.Stat.LoadSpeed));
		Assert.Equal(4, Purchases.GetNumberOfAvailableUpgrades());

		game.Run("click SpecialTab", "wait 1", "click 53XP Boost/BuyAnItem", "wait 1");
		Assert.Equal(0, Purchases.GetMoney());
		Assert.Equal("max level", game.Child<UILabel>("53XP Boost/BuyAnItem/price").text);
		Assert.DoesNotContain("53XP Boost/BuyAnItem", game.Show());

		// A second Init (the menu's Awake on every return) adds nothing; a rebuild adds each bought level once.
		Purchases.Init();
		Assert.Equal(2.375f, Purchases.GetDepotStat(Purchases.Stat.LoadSpeed), 3);
		Purchases.Reset();
		Assert.Equal(2.375f, Purchases.GetDepotStat(Purchases.Stat.LoadSpeed), 3);
		Assert.Equal(1, Purchases.GetDepotRank(Purchases.Stat.LoadSpeed));
		Assert.True(Purchases.GetUpgrade(Purchases.Upgrades.LoadSpeed2).purchasable());

		// After a restart the bought end of a chain is still listed, as max level.
		game = new GameSession(false, GameSession.savedPrefs);
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1", "click SpecialTab", "wait 1");
		Assert.Equal("max level", game.Child<UILabel>("53XP Boost/BuyAnItem/price").text);
	}

	/// <summary>A game whose last start was hoursAgo hours ago, at the given daily progress.</summary>
	DailyController Daily(double hoursAgo, int progress, out GameSession game)
	{
		game = GameSession.Saved(false, "s\tlastDate\t" + DateTime.Now.AddHours(-hoursAgo).ToBinary(), "i\tdailyProgress\t" + progress);
		game.Run("wait 1");
		return game.Active("dailyGiftGO").GetComponent<DailyController>();
	}

	[Fact]
	public void DailyGiftKeepsTheStreakUnder48HoursAndComesOncePerCalendarDay()
	{
		GameSession game;
		// Under 48 hours: the streak goes on, day 3 gives 3² × 100.
		DailyController daily = Daily(46, 2, out game);
		Assert.Equal(3, PlayerPrefs.GetInt("dailyProgress"));
		Assert.Equal("900", daily.buttonLabel.text);
		Assert.Contains("button GiftClick\n", game.Show());

		// 48 hours or more: back to day 1.
		daily = Daily(50, 2, out game);
		Assert.Equal(1, PlayerPrefs.GetInt("dailyProgress"));
		Assert.Equal("100", daily.buttonLabel.text);

		// Same calendar day, or the five days done: no gift.
		Daily(0, 2, out game);
		Assert.Equal(2, PlayerPrefs.GetInt("dailyProgress"));
		Assert.DoesNotContain("GiftClick", game.Show());
		Daily(30, 5, out game);
		Assert.Equal(5, PlayerPrefs.GetInt("dailyProgress"));
		Assert.DoesNotContain("GiftClick", game.Show());
		// Every start is saved, so the next gap is measured from this one.
		Assert.Equal(DateTime.Now.Date, DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastDate"))).Date);
	}

	/// <summary>The loading screen's states, one entry per change, over the given seconds.</summary>
	static List<string> States(GameSession game, float seconds)
	{
		LoadingScreenController loader = LoadingScreenController.instance;
		List<string> states = new List<string> { loader.currentState.ToString() };
		for (float t = 0f; t < seconds; t += 0.05f)
		{
			game.Run("wait 0.05");
			if (states[states.Count - 1] != loader.currentState.ToString())
				states.Add(loader.currentState.ToString());
		}
		return states;
	}

	[Fact]
	public void LoadingScreenDropsAHeldTipOnAPlainLoadAndIgnoresStartWithoutOne()
	{
		GameSession game = GameSession.Saved(false);
		LoadingScreenController loader = LoadingScreenController.instance;
		int unloads = 0;
		loader.callback = () => unloads++;
		// The first city's level2 has the melt-meter tip: it holds the screen at End.
		World.level = "level2";
		loader.LoadWithInfo("Menu");
		Assert.Equal(1, unloads);
		game.Run("wait 1.5");

		// A plain load of the same level (as leaving it does) shows no tip and hides by itself.
		loader.Load("Menu");
		Assert.Equal(1, unloads);
		Assert.False(loader.infoText.enabled);
		Assert.False(loader.meltmeter.activeSelf);
		Assert.True(loader.ice.enabled);
		loader.StartClicked();
		Assert.Equal(new[] { "Start", "Loading", "End", "Hidden" }, States(game, 1.5f));
		Assert.False(loader.isLoadingVisible);
		Assert.False(loader.loadingParent.activeSelf);
	}

	[Fact]
	public void CancelledFacebookInviteCountsNoFriends()
	{
		string before = System.Environment.GetEnvironmentVariable("FB_INVITE_FRIENDS");
		try
		{
			GameSession game = GameSession.Saved(false);
			List<FBResult> answers = new List<FBResult>();
			// A cancelled invite after one that reached three friends counts none.
			FacebookController.invitedPeople = 3;
			System.Environment.SetEnvironmentVariable("FB_INVITE_FRIENDS", null);
			FacebookController.Invite(r => answers.Add(r));
			Assert.Equal(0, FacebookController.invitedPeople);
			Assert.Contains("Invite request cancelled", game.log.ToString());
			Assert.Single(answers);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("FB_INVITE_FRIENDS", before);
		}
	}
}
