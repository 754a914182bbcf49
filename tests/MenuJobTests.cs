/*
 * Runs the menu scene through scripted sessions and checks the results against the game's own
 * state. Each test builds a GameSession from saved preference entries, each a type letter, a key
 * and a value separated by tabs. It then feeds the session text commands (click, wait, drag, key)
 * through Run. Show renders the visible controls as text lines such as "button name" and "label
 * name: text", which the tests search, while Active, Child and Label reach single objects. Static
 * state such as Purchases, CityInfo and PlayerPrefs is read directly after the commands, and a new
 * GameSession over GameSession.savedPrefs stands for a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The persistent objects (loading screen, music) and the Menu scene, each played through the host's commands and
/// read back from the game.
/// </summary>
public class MenuJobTests
{
	[Fact]
	public void LoadingScreenHoldsALevelTipUntilStart()
	{
		// One play of the first city makes level2 next, which has the melt-meter tip.
		GameSession game = GameSession.Saved(false, "i\tplayed_UrbanCity1\t1");
		game.Run("click urban1", "wait 0.5", "click StartFutileDev");
		LoadingScreenController loader = LoadingScreenController.instance;
		List<string> states = new List<string> { loader.currentState.ToString() };
		// Samples the loader every 0.03 s for 60 steps, 1.8 s in all, and keeps only changes. The
		// list therefore records the order of states, not how long each one lasted.
		for (int i = 0; i < 60; i++)
		{
			game.Run("wait 0.03");
			if (states[states.Count - 1] != loader.currentState.ToString())
				states.Add(loader.currentState.ToString());
		}
		// No Hidden at the end: while a level has a tip, the loader stops on End instead of hiding
		// by itself.
		Assert.Equal(new[] { "Start", "Loading", "End" }, states);
		Assert.Equal("level2", World.level);
		Assert.True(loader.infoText.enabled);
		Assert.Contains("melt meter", loader.infoText.text);
		Assert.True(loader.meltmeter.activeSelf);

		// The game's start popup comes up over the tip; the tip stays until Start.
		game.Run("wait 1.5");
		Assert.Equal("End", loader.currentState.ToString());
		// Only the game's start button moves the loader from End to Hidden, and it also turns off
		// the loader's camera.
		game.Run("click startStartButton", "wait 0.5");
		Assert.Equal("Hidden", loader.currentState.ToString());
		Assert.False(loader.cam.enabled);
	}

	[Fact]
	public void MusicPlaysClipsInTurnAtTheSavedVolume()
	{
		// A saved music value of 0 gives a source at volume 0 from the start, and the next clip
		// keeps that volume.
		GameSession game = GameSession.Saved(false, "i\tmusic\t0");
		AudioSource source = BackgroundMusic.backgroundMusicSource;
		Assert.Equal(0f, source.volume);
		string first = source.clip.name;
		// The first clip is music_2 or music_3, never music_1, so the check below can tell which
		// clip should follow.
		Assert.Contains(first, new[] { "music_2", "music_3" });

		// Waiting one second past the clip's length lets it finish. music_2 is then followed by
		// music_3, and music_3 wraps to music_1.
		game.Run("wait " + (source.clip.length + 1f));
		Assert.Equal(first == "music_2" ? "music_3" : "music_1", source.clip.name);
		Assert.Equal(0f, source.volume);
	}

	[Fact]
	public void MainScreenShowsCitiesAndPlayStartsTheNextLevel()
	{
		GameSession game = GameSession.Saved(false, "i\txp\t20");
		string shown = game.Show();
		Assert.Contains("button urban1\n", shown);
		Assert.DoesNotContain("button urban2\n", shown);
		// 20 of the 35 XP the second city needs, so urban2 is not listed as a button and keeps its
		// unavailable sprite.
		Assert.Contains("label Label: 20/35", shown);
		Assert.Equal("mainmenu-urban-city2-unavailable", game.Active("urban2").GetComponent<UIImageButton>().normalSprite);

		game.Run("click urban1", "wait 1");
		Assert.Equal("Teethy Town", game.Label("cityNameLabelGO"));
		// While the second city is still locked, the city badge sits at y 200; once the city can
		// be bought, it moves to -63 at full scale.
		Assert.Equal(200f, game.Active("NewCityGO").transform.localPosition.y);
		UISprite[] stars = game.Active("speedStarGO").GetComponentsInChildren<UISprite>();
		Assert.Equal("star_empty", stars[0].spriteName);
		Assert.Equal("star_locked", stars[1].spriteName);

		// Enough XP for the second city: it turns purchasable, with its cost, and the city screen shows the badge.
		CityInfo.AddXP(15);
		game.Run("click BackToMain", "wait 1");
		shown = game.Show();
		Assert.Contains("button urban2\n", shown);
		Assert.Contains("button urban2Price\n", shown);
		// At 35 XP (20 saved plus 15) urban2 becomes clickable, and a price card shows its cost of
		// 50 coins.
		Assert.Equal("50", game.Child<UILabel>("urban2Price/Label").text);
		game.Run("click urban1", "wait 1");
		Assert.Equal(-63f, game.Active("NewCityGO").transform.localPosition.y);
		Assert.Equal(1f, game.Active("NewCityGO").transform.localScale.x, 3);

		game.Run("click StartFutileDev", "wait 3");
		// No play is saved, so the next level is level1; in the first test, one saved play of the
		// first city gives level2.
		Assert.Contains(">>>Start game: urban1: level1", game.log.ToString());
		Assert.NotNull(ICDMain.instance);
		Assert.NotNull(game.Active("startStartButton"));
		// No tip for this level: the loading screen hides by itself.
		Assert.Equal("Hidden", LoadingScreenController.instance.currentState.ToString());
	}

	[Fact]
	public void BuyingACityTakesCoinsOrAsksForMore()
	{
		GameSession game = GameSession.Saved(false, "i\txp\t35", "i\tmoney\t40");
		// 35 XP unlocks the second city, but 40 coins fall short of its 50. It therefore shows as
		// urban2IAP, and a click offers GetCoins.
		Assert.Contains("button urban2IAP\n", game.Show());
		game.Run("click urban2", "wait 1");
		Assert.Contains("button GetCoins\n", game.Show());
		// The store opened from GetCoins lists the coin packs and no longer shows the GetCoins
		// button itself.
		game.Run("click GetCoins", "wait 1");
		string store = game.Show();
		Assert.Contains("button 15000 coins/BuyAnIap\n", store);
		Assert.DoesNotContain("button GetCoins\n", store);
		game.Run("click storeBackButtonGO", "wait 1");

		// 40 plus 20 makes 60 coins, enough for the city; buying it leaves 60 - 50 = 10.
		Purchases.AddMoney(20);
		// Before the purchase the Speed rank limit is 1; buying the second city raises it to 3.
		Assert.Equal(1, Purchases.GetMaxRank(Purchases.Stat.Speed));
		game.Run("click urban2Price", "wait 1");
		Assert.Equal("Boo Boulevard", game.Label("CityNameLabel"));
		Assert.Equal("50", game.Label("CostsLabel"));
		game.Run("click BuyCity", "wait 1");
		Assert.Equal(10, Purchases.GetMoney());
		Assert.Equal("10", game.Label("moneyLabelGO"));
		Assert.True(CityInfo.GetCity(Environment.Type.Urban, 2).purchased);
		// The purchase is stored as 1 under UrbanCity2, and the city button switches to its
		// available sprite.
		Assert.Equal(1, PlayerPrefs.GetInt("UrbanCity2"));
		Assert.Equal(3, Purchases.GetMaxRank(Purchases.Stat.Speed));
		Assert.Equal("mainmenu-urban-city2", game.Active("urban2").GetComponent<UIImageButton>().normalSprite);
		Assert.DoesNotContain("button BuyCity\n", game.Show());
	}

	[Fact]
	public void StoreUpgradeAppliesAndSurvivesARestart()
	{
		GameSession game = GameSession.Saved(false, "i\tmoney\t1000");
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1", "click 1Speed 1/BuyAnItem", "wait 1");
		// 1000 coins minus the 190 that Speed 1 costs leaves 810. The truck speed becomes 1.9 at
		// rank 1.
		Assert.Equal(810, Purchases.GetMoney());
		Assert.Equal(1.9f, Purchases.GetTruckStat(Purchases.Stat.Speed), 3);
		Assert.Equal(1, Purchases.GetTruckRank(Purchases.Stat.Speed));
		// The card turns to the follow-up, which a second city unlocks.
		Assert.Equal("Speed 2", game.Child<UILabel>("1Speed 1/name").text);
		// The rank limit is still 1 without a second city, so the follow-up card reads max in
		// place of a price.
		Assert.Equal("max", game.Child<UILabel>("1Speed 1/BuyAnItem/price").text);
		game.Run("click storeBackButtonGO", "wait 1");
		Assert.Equal("star_filled", game.Active("speedStarGO").GetComponentsInChildren<UISprite>()[0].spriteName);

		// A fresh session over the saved prefs must restore the bought rank and stat without any
		// clicks.
		game = new GameSession(false, GameSession.savedPrefs);
		Assert.Equal(1.9f, Purchases.GetTruckStat(Purchases.Stat.Speed), 3);
		Assert.Equal(1, Purchases.GetTruckRank(Purchases.Stat.Speed));
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1");
		string shown = game.Show();
		// After the restart the store lists the Speed 2 card, and no Speed 1 card remains.
		Assert.Contains("label 2Speed 2/name: Speed 2", shown);
		Assert.DoesNotContain("1Speed 1", shown);
		Assert.Equal("810", game.Label("moneyLabelGO"));
	}

	[Fact]
	public void StoreTabsSwitchGridsAndSkinsAreBoughtAndEquipped()
	{
		GameSession game = GameSession.Saved(false);
		// The session starts with no coins. After the drag from x 500 to x 300 along y 500, the
		// upgrades grid lists the Load Speed 1 card.
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1", "drag 500 500 400 500 300 500", "wait 1");
		Assert.Contains("button 54Load Speed 1/BuyAnItem", game.Show());
		// The skins tab replaces the upgrades grid and marks the default skin as equipped.
		game.Run("click SkinsTab", "wait 1");
		Assert.DoesNotContain("54Load Speed 1", game.Show());
		Assert.Equal("equipped", game.Child<UILabel>("44Normal skin/BuyAnItem/price").text);

		// With no coins, buying a skin opens the GetCoins prompt instead.
		game.Run("click 45Monsieur/BuyAnItem", "wait 1");
		Assert.Contains("button GetCoins\n", game.Show());
		game.Run("click HideGetMoreMoney", "wait 1");

		// Exactly 5000 coins buys Monsieur and leaves 0, so its price is 5000.
		Purchases.AddMoney(5000);
		game.Run("click 45Monsieur/BuyAnItem", "wait 1");
		Assert.Equal(0, Purchases.GetMoney());
		Assert.True(Purchases.GetUpgrade(Purchases.Upgrades.Skin2).purchased);
		Assert.Equal("equip", game.Child<UILabel>("45Monsieur/BuyAnItem/price").text);
		// A bought skin's card first reads equip; a second click on the same card equips it.
		game.Run("click 45Monsieur/BuyAnItem", "wait 1");
		Assert.Equal(Purchases.Upgrades.Skin2, Purchases.selectedSkin);
		// Skin2 is stored as 1 under selectedSkin, and the Normal skin card drops back to equip.
		Assert.Equal(1, PlayerPrefs.GetInt("selectedSkin"));
		Assert.Equal("equipped", game.Child<UILabel>("45Monsieur/BuyAnItem/price").text);
		Assert.Equal("equip", game.Child<UILabel>("44Normal skin/BuyAnItem/price").text);
	}

	[Fact]
	public void CoinPacksCreditOnlyAPaidAnswer()
	{
		GameSession game = GameSession.Saved(false);
		// While the store does not report a payment, the coin pack credits nothing, leaves
		// hide_ads unset and opens no Close popup.
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 1", "click IAPTab", "wait 1", "click 15000 coins/BuyAnIap", "wait 1");
		Assert.Equal(0, Purchases.GetMoney());
		Assert.False(PlayerPrefs.HasKey("hide_ads"));
		Assert.DoesNotContain("button Close\n", game.Show());

		try
		{
			// Billing.Store.paid is static, so it is reset in finally; a failing click then cannot
			// leave the flag set for tests that run later.
			Billing.Store.paid = true;
			game.Run("click 15000 coins/BuyAnIap", "wait 1");
		}
		finally
		{
			Billing.Store.paid = false;
		}
		// The card named 15000 coins credits 5000 coins and sets hide_ads to 1. Its Close popup
		// names 5000 coins.
		Assert.Equal(5000, Purchases.GetMoney());
		Assert.Equal("5000", game.Label("moneyLabelGO"));
		Assert.Equal(1, PlayerPrefs.GetInt("hide_ads"));
		Assert.Contains("button Close\n", game.Show());
		Assert.Equal("5000 coins", game.Label("nameLabel"));
	}

	[Fact]
	public void DailyGiftGivesCoinsByTheDayAndASkinOnDayFive()
	{
		// lastDate holds yesterday as DateTime.ToBinary text, so a gift is due on this run.
		string yesterday = "s\tlastDate\t" + DateTime.Now.AddDays(-1).ToBinary();
		foreach (int progress in new[] { 1, 4 })
		{
			GameSession game = GameSession.Saved(false, yesterday, "i\tdailyProgress\t" + progress);
			game.Run("wait 1", "click GiftClick", "wait 1");
			// A claim moves dailyProgress up by one and ticks both the first day and the newly
			// reached day.
			Assert.Equal(progress + 1, PlayerPrefs.GetInt("dailyProgress"));
			Assert.True(game.Child<Transform>("dailyButton1/check").gameObject.activeSelf);
			Assert.True(game.Child<Transform>("dailyButton" + (progress + 1) + "/check").gameObject.activeSelf);
			game.Run("click Continue", "wait 1");
			// Day 2 (progress 1 to 2) pays 400 coins. Day 5 (progress 4 to 5) pays no coins but
			// buys Skin4 and equips it.
			if (progress == 1)
			{
				Assert.Equal("400", game.Label("buttonLabel"));
				Assert.Equal(400, Purchases.GetMoney());
			}
			else
			{
				Assert.Equal("Free Skin!", game.Label("buttonLabel"));
				Assert.Equal(0, Purchases.GetMoney());
				Assert.True(Purchases.GetUpgrade(Purchases.Upgrades.Skin4).purchased);
				Assert.Equal(Purchases.Upgrades.Skin4, Purchases.selectedSkin);
			}
		}
	}

	[Fact]
	public void SettingsToggleSoundShowCreditsAndResetProgress()
	{
		GameSession game = GameSession.Saved(false, "i\tmoney\t500");
		// Each toggle writes 0 to its pref and silences its output: the music source volume and
		// NGUITools.soundVolume.
		game.Run("click Settings", "wait 0.5", "click ToggleMusic", "click ToggleSFX", "wait 1");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, BackgroundMusic.backgroundMusicSource.volume);
		Assert.True(game.Child<UISprite>("ToggleMusic/Off").enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.True(game.Child<UISprite>("ToggleSFX/Off").enabled);

		// The credits open at the top and scroll up until they have passed the clip height and their own height, then
		// start over.
		CreditsScroller scroller = game.Active("CreditsScroller").GetComponent<CreditsScroller>();
		Transform credits = scroller.transform;
		game.Run("click ShowCredits");
		Assert.Contains("button DismissCredits\n", game.Show());
		float top = credits.localPosition.y;
		float highest = top;
		// Steps 0.02 s at a time while the credits keep rising. The loop stops on the first step
		// where y falls, which is the wrap back to the start, or at 2000 as a guard.
		while (credits.localPosition.y >= highest && highest < 2000f)
		{
			highest = credits.localPosition.y;
			game.Run("wait 0.02");
		}
		// The peak lies within 2 units below the clip height plus the collider height, and after
		// the wrap y is within 2 units below the opening position.
		Assert.InRange(highest, scroller.panel.clipRange.w + scroller.contentsCollider.size.y - 2f, scroller.panel.clipRange.w + scroller.contentsCollider.size.y);
		Assert.InRange(credits.localPosition.y, top - 2f, top);
		game.Run("click DismissCredits", "wait 3");
		Assert.DoesNotContain("button DismissCredits\n", game.Show());
		// Reopening the credits puts them back exactly at the opening position, not where they
		// stopped.
		game.Run("click ShowCredits");
		Assert.Equal(top, credits.localPosition.y);
		game.Run("click DismissCredits", "wait 1");

		// The reset clears the 500 coins and sets music back to 1, although music was turned off
		// above.
		game.Run("click PerfResetConfirm", "wait 1", "click ResetPlayerPrefs", "wait 2");
		Assert.Equal(0, Purchases.GetMoney());
		Assert.Equal("0", game.Label("moneyLabelGO"));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
	}

	[Fact]
	public void EscapeGoesBackAScreenAndQuitsFromTheMain()
	{
		GameSession game = GameSession.Saved(false, "i\txp\t40");
		Menu menu = game.Active("Menu").GetComponent<Menu>();
		// At 40 XP the second city shows its price card; Escape from the popup it opens closes
		// that popup without quitting.
		game.Run("click urban2Price", "wait 0.5", "key Escape", "wait 0.5");
		Assert.False(Engine.quit);
		Assert.DoesNotContain("button GetCoins\n", game.Show());
		game.Run("click urban1", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal(Menu.Screens.Main, menu.currentScreen);
		// Escape from the shop returns to the City screen, not to Main, and a second Escape goes
		// on to Main.
		game.Run("click urban1", "wait 0.5", "click ShopButton", "wait 0.5", "key Escape", "wait 0.5");
		Assert.Equal(Menu.Screens.City, menu.currentScreen);
		Assert.Contains("button StartFutileDev\n", game.Show());
		game.Run("key Escape", "wait 0.5");
		Assert.Equal(Menu.Screens.Main, menu.currentScreen);
		Assert.False(Engine.quit);

		// The credits and the reset confirmation close like the other popups.
		game.Run("click Settings", "wait 0.5", "click ShowCredits", "wait 0.5", "key Escape", "wait 0.5");
		Assert.DoesNotContain("button DismissCredits\n", game.Show());
		game.Run("click PerfResetConfirm", "wait 0.5", "key Escape", "wait 0.5");
		Assert.DoesNotContain("button ResetPlayerPrefs\n", game.Show());
		Assert.False(Engine.quit);
		// With no popup open on the main screen, Escape is what quits.
		game.Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void FacebookPromptsOnFirstRunLogsInAndListsScores()
	{
		// A session with no saved prefs counts as a first run and shows the first-login prompt
		// after a second.
		GameSession game = GameSession.Saved(false);
		game.Run("wait 1");
		Assert.Contains("button firstLoginGO/CallFBLogin\n", game.Show());
		game.Run("click firstLoginGO/CallFBLogin", "wait 1");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("You have logged in successfully!", game.Child<UILabel>("popupGO/Label").text);
		game.Run("click ConfirmPopup", "wait 1");
		string shown = game.Show();
		Assert.DoesNotContain("firstLoginGO", shown);
		Assert.Contains("button CallFBLogout\n", shown);

		// The posted score of 1234 is listed under the name Player once the highscore panel opens.
		FacebookController.UpdateScore(1234);
		game.Run("click ShowHighscore", "wait 1");
		Assert.Equal("Player", game.Label("nameL"));
		Assert.Equal("1234", game.Label("scoreL"));
		game.Run("click HideScores", "click CallFBLogout", "wait 1");
		Assert.False(FB.IsLoggedIn);
		Assert.Contains("button CallFBLogin\n", game.Show());

		// A login from the highscore panel loads the scores; a later one from the menu only closes its popup.
		game.Run("click ShowHighscore", "wait 1", "click highscorePanel/CallFBLogin", "wait 1", "click ConfirmPopup", "wait 1",
			"click HideScores", "click CallFBLogout", "wait 1");
		// Split gives one more piece than there are "getting highscores" log lines, so equal
		// counts mean the menu login loaded no scores.
		int loads = game.log.ToString().Split("getting highscores").Length;
		game.Run("click CallFBLogin", "wait 1", "click ConfirmPopup", "wait 1");
		Assert.Equal(loads, game.log.ToString().Split("getting highscores").Length);
		// Once the login popup closes, its overlay is anchored at a relative y of 1.5.
		Assert.Equal(1.5f, game.Active("overlayGO").GetComponent<UIAnchor>().relativeOffset.y);

		// After the restart the prompt stays hidden, because the first run is already stored in
		// the saved prefs.
		game = new GameSession(false, GameSession.savedPrefs);
		game.Run("wait 1");
		Assert.DoesNotContain("firstLoginGO", game.Show());
	}

	[Fact]
	public void DebugPanelCheatsAndTheLevelPanel()
	{
		GameSession game = GameSession.Saved(true);
		// The cheats give 9001 coins and 35 XP and buy every city up to desert3. This lifts the
		// Speed rank limit to 23.
		game.Run("click Settings", "wait 0.5", "click DebugMoney", "click DebugAddXP", "click DebugBuyCities", "wait 1");
		Assert.Equal(9001, Purchases.GetMoney());
		Assert.Equal(35, CityInfo.xp);
		Assert.True(CityInfo.GetCity(Environment.Type.Desert, 3).purchased);
		Assert.Equal(23, Purchases.GetMaxRank(Purchases.Stat.Speed));
		Assert.Contains("button desert3\n", game.Show());

		// The debug gift button opens the gift popup even without a due date.
		game.Run("click ShowDailyGiftDebug", "wait 1");
		Assert.Contains("button GiftClick\n", game.Show());
		game.Run("click cancelPopup", "click Settings", "wait 0.5", "click urban1", "wait 0.5", "click StartFutileDev", "wait 1");
		// In this debug session, StartFutileDev opens a grid of startGame buttons. The label
		// marked #4 reads level4, and clicking the button marked #2 loads level2.
		Assert.Contains("label startGame(Clone)/Label#4: level4", game.Show());
		game.Run("click Grid/startGame(Clone)#2", "wait 2");
		Assert.Equal("level2", World.level);
		Assert.NotNull(ICDMain.instance);
	}

	[Fact]
	public void LogoButtonsBuyUpToACityAndStartTheTutorial()
	{
		GameSession game = GameSession.Saved(true);
		// BuyMin3 buys the urban cities up to the third but not the first forest city, and sets XP
		// to 220 and the Speed rank to 3.
		game.Run("click LogoClicked", "click BuyMin3", "wait 1");
		Assert.True(CityInfo.GetCity(Environment.Type.Urban, 3).purchased);
		Assert.False(CityInfo.GetCity(Environment.Type.Forest, 1).purchased);
		Assert.Equal(220, CityInfo.xp);
		Assert.Equal(3, Purchases.GetTruckRank(Purchases.Stat.Speed));
		Assert.Contains("button urban3\n", game.Show());

		// StartTutorial starts the first city's level1 in tutorial mode, as the Start Tutorial log
		// line shows.
		game.Run("click LogoClicked", "click StartTutorial", "wait 2");
		Assert.Contains(">>>Start Tutorial: urban1: level1", game.log.ToString());
		Assert.NotNull(ICDMain.instance);
	}
}
