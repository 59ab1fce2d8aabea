// The menu scene "game", played from the start as a player types it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Every fact starts at boot on the Welcome screen and reads state from PlayerPrefs, from the
/// "show" dump and from the menu objects' static instances.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Each string is the exact "buttons:" list a screen shows, in that order, and Buttons compares
	/// it whole.
	/// </summary>
	const string Welcome = "Play Options Credits GameCenter GooglePlay", Modes = "Single Pvp Coop Online ModeBack ModeNext",
		Chars = "LeftNext RightNext CharShop CharBack CharNext", Levels = "Level1 Level2 LevelShop LevelBack LevelNext",
		Shop = "BuyLow BuyMid BuyAll NoAds Restore AdCrates ShopBack";

	// Presses each button (or types each "key ...") and lets the screens fade; returns what was printed.
	static string Go(params string[] steps)
	{
		// Every step becomes a press unless it already starts with "key ", and each step is
		// followed by a one-second wait. For example, Go("Play", "key Escape") plays "press Play",
		// "wait 1", "key Escape", "wait 1".
		return Play.Do(steps.SelectMany(s => new[] { s.StartsWith("key ") ? s : "press " + s, "wait 1" }).ToArray());
	}

	static string Show() { return Play.Do("show"); }

	// The buttons a press reaches after these steps.
	static string Buttons(params string[] steps)
	{
		Go(steps);
		// The 9 characters cut off are the "buttons: " prefix. First throws when the dump has no
		// such line.
		return Show().Split('\n').First(l => l.StartsWith("buttons: ")).Substring(9);
	}

	static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	[Fact]
	public void ScreensGoForwardAndBackEscapeGoesBackAndQuitsOnWelcome()
	{
		Play.Boot();
		Assert.Equal(Welcome, Buttons());
		Assert.Equal(Modes, Buttons("Play"));
		Assert.Equal(Chars, Buttons("ModeNext"));
		Assert.Equal(Levels, Buttons("CharNext"));
		Assert.Equal(Chars, Buttons("LevelBack"));
		Assert.Equal(Modes, Buttons("key Escape"));
		Assert.Equal(Welcome, Buttons("ModeBack"));
		Assert.Equal("Sounds FullScreen OptionsBack", Buttons("Options"));
		Assert.Equal(Welcome, Buttons("OptionsBack"));
		Assert.Equal("Link CreditsBack", Buttons("Credits"));
		Assert.Equal(Welcome, Buttons("key Escape"));
		// Credits has been left and Welcome is ready, so the next Escape quits the game instead of
		// changing screens.
		Assert.True(WelcomeScreen.ready && !CreditsScreen.ready && !Engine.quit);
		Play.Do("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ModeIsChosenStoredAndKeptIntoTheLevel()
	{
		// The seeded coop is not what the mode reports after boot: it reads single.
		Play.Boot(() => PlayerPrefs.SetInt("mode", (int)modeType.coop));
		Assert.Equal(modeType.single, Mode.inst.getCurrModeType());
		Go("Play");
		foreach (modeType m in Enum.GetValues(typeof(modeType)))
		{
			// Button names are the enum names with a capital first letter, so single gives
			// "Single".
			Go(char.ToUpper(m.ToString()[0]) + m.ToString().Substring(1));
			Assert.Equal((int)m, Pref("mode"));
		}
		Go("Pvp", "ModeNext", "CharNext", "LevelNext");
		Assert.Equal("lvl1", Engine.loadedScene);
		Assert.Equal(modeType.pvp, Mode.inst.getCurrModeType());
	}

	[Fact]
	public void EachSideStepsThroughAllCharactersAndALockedOneKeepsNextOff()
	{
		Play.Boot();
		Go("Play", "ModeNext");
		Assert.Contains("CharScreen/UI/LeftPortrait: [SoldierPortrait]", Show());
		// Index 0 is the Soldier already shown, so the loop starts at 1. CharNext is offered only
		// while the picked character is unlocked.
		for (int i = 1; i < Prefabs.characters.Count; i++)
		{
			string shown = Play.Do("press LeftNext", "show");
			Assert.Contains("LeftPortrait: [" + Prefabs.characters[i].charName + "Portrait]", shown);
			Assert.Equal(Prefabs.characters[i].charName, PlayerPrefs.GetString("leftCharName"));
			Assert.Equal(Prefabs.characters[i].unlocked, shown.Contains("CharNext"));
		}
		string last = Show();
		Assert.Contains("LeftUnlock/Text: TAP TO UNLOCK FOR 150 CRATES", last);
		// On the last character, LeftNext gives way to LeftPrev and the unlock button, and
		// CharNext is gone.
		Assert.Contains("buttons: LeftPrev LeftUnlock RightNext CharShop CharBack\n", last);
		Play.Do("press RightNext");
		// The right side keeps its own pick: one RightNext moves it to CryingBaby while the left
		// stays on Ninja.
		Assert.Equal("CryingBaby", PlayerPrefs.GetString("rightCharName"));
		Assert.Equal("Ninja", PlayerPrefs.GetString("leftCharName"));
	}

	[Fact]
	public void LockedCharacterOrLevelIsBoughtWithCratesOrThePricePops()
	{
		Play.Boot(() => PlayerPrefs.SetInt("cratesnow", 120));
		Go("Play", "ModeNext");
		// Six presses reach Ninja, priced at 150 crates, which is more than the 120 held. Nothing
		// is spent, and the character shop's sign grows to scale 1.2.
		Play.Do("press LeftNext", "press LeftNext", "press LeftNext", "press LeftNext", "press LeftNext", "press LeftNext", "press LeftUnlock");
		Assert.Contains("Message/Text: NOT ENOUGH COINS", Show());
		Assert.Equal(1.2f, ShowShopChars.inst.transform.localScale.x);
		Assert.Equal(new[] { 120, 0 }, new[] { Pref("cratesnow"), Pref("unlockedNinja") });
		// One step back is RobinHood, which costs 100 here: 120 crates become 20 and CharNext
		// returns.
		Play.Do("press LeftPrev", "press LeftUnlock");
		string shown = Show();
		Assert.DoesNotContain("TAP TO UNLOCK", shown);
		Assert.Contains("CharShop/Crates: 20", shown);
		Assert.Contains("CharNext", shown);
		Assert.Equal(new[] { 20, 1 }, new[] { Pref("cratesnow"), Pref("unlockedRobinHood") });
		Play.Do("press RightNext", "press RightNext", "press RightNext", "press RightNext", "press RightNext");
		Assert.DoesNotContain("TAP TO UNLOCK", Show());
		Play.Do("press CharNext", "wait 2");
		// Level2 costs 60, more than the 20 crates left, so the level shop's sign pops instead.
		Assert.Contains("Message/Text: NOT ENOUGH COINS", Play.Do("press Level2", "show"));
		Assert.Equal(1.2f, ShowShopLevels.inst.transform.localScale.x);
		Assert.Equal(new[] { 20, 0 }, new[] { Pref("cratesnow"), Pref("unlockedlvl2") });
	}

	[Fact]
	public void LevelIsChosenOnceOpenAndNextLoadsIt()
	{
		Play.Boot(() => PlayerPrefs.SetInt("cratesnow", 60));
		Go("Play", "ModeNext", "CharNext");
		// With exactly 60 crates, the first Level2 press buys the level but keeps lvl1 chosen.
		// Only the second press moves the border and the choice to Level2.
		Assert.Contains("LevelSelScreen/UI/Level2/Lock/Text: TAP TO UNLOCK FOR 60 CRATES", Show());
		Assert.Equal("Level1", PlayLevelStuff.inst.lvlBorder.parent.name);
		Go("Level2");
		Assert.Equal("lvl1", PlayLevelStuff.inst.levelToPlayName);
		Assert.DoesNotContain("TAP TO UNLOCK", Show());
		Go("Level2");
		Assert.Equal("Level2", PlayLevelStuff.inst.lvlBorder.parent.name);
		Go("LevelNext");
		Assert.Equal("lvl2", Engine.loadedScene);
		// The menu's level chooser is gone after the load, while the level's own GameStarter and
		// MoneyCrates are up.
		Assert.Empty(Engine.Find<PlayLevelStuff>());
		Assert.True(GameStarter.inst && MoneyCrates.inst);
	}

	[Fact]
	public void ShopOpensFromCharactersOrLevelsGoesBackThereAndShowsTheCrates()
	{
		Play.Boot(() => PlayerPrefs.SetInt("cratesnow", 7));
		Go("Play", "ModeNext");
		Assert.Contains("CharShop/Crates: 7", Show());
		Assert.Equal(Shop, Buttons("CharShop"));
		Assert.Contains("ShopScreen/UI/Crates: 7", Show());
		Assert.Equal(Chars, Buttons("ShopBack"));
		Assert.Equal(Shop, Buttons("CharNext", "LevelShop"));
		// Escape from the shop goes back to the screen it was opened from, here the levels.
		Assert.Equal(Levels, Buttons("key Escape"));
	}

	// Unpaid nothing is granted; with billing answering paid each product is.
	[Fact]
	public void StoreShowsPricesGrantsNothingUnpaidAndEachProductWhenPaid()
	{
		Play.Boot();
		Go("Play", "ModeNext", "CharShop");
		string shown = Show();
		foreach (string price in new[] { "BuyLow/Price: $0.99", "BuyMid/Price: $2.99", "NoAds/Price: $1.99" }) Assert.Contains(price, shown);
		Play.Do("press BuyLow", "press BuyMid", "press BuyAll", "press NoAds", "press Restore");
		// Unpaid, every purchase leaves crates and buyall at 0 and hasads at 1, and the shop keeps
		// all its buttons.
		Assert.Equal(new[] { 0, 0, 1 }, new[] { Pref("cratesnow"), Pref("buyall"), Pref("hasads") });
		Assert.Equal(Shop, Buttons());
		// Billing.answerPaid is static, so the finally below puts it back for the facts that
		// follow.
		Billing.answerPaid = true;
		try
		{
			Play.Do("press BuyLow", "press BuyMid");
			// Paid, BuyLow and BuyMid together come to 600 crates.
			Assert.Contains("ShopScreen/UI/Crates: 600", Show());
			Play.Do("press BuyAll", "press NoAds");
			// BuyAll unlocks every character and level and NoAds sets hasads to 0, and both
			// buttons then leave the shop.
			Assert.Equal(new[] { 600, 1, 0 }, new[] { Pref("cratesnow"), Pref("buyall"), Pref("hasads") });
			Assert.Equal("BuyLow BuyMid Restore AdCrates ShopBack", Buttons());
			Assert.True(Prefabs.characters.All(c => c.unlocked) && Prefabs.levels.All(l => l.unlocked));
		}
		finally { Billing.answerPaid = false; }
	}

	[Fact]
	public void RewardedAdAdds50CratesEachTime()
	{
		Play.Boot();
		Go("Play", "ModeNext", "CharShop");
		Assert.Contains("The ad was successfully shown.", Play.Do("press AdCrates"));
		Play.Do("press AdCrates");
		// Each rewarded ad adds 50, so two presses from 0 give 100.
		Assert.Contains("ShopScreen/UI/Crates: 100", Show());
		Assert.Equal(100, Pref("cratesnow"));
	}

	[Fact]
	public void SoundAndFullScreenSwitchAreStoredAndIconsFollow()
	{
		Play.Boot();
		Go("Options");
		// Sound starts on and full screen off. Each press flips one setting and stores it as 0 or
		// 1, and sound off mutes both music and effects until Sounds is pressed again.
		Assert.Contains("Sounds: [SoundOn]\nOptionsScreen/UI/FullScreen: [FullScreenOff]", Show());
		Play.Do("press Sounds", "press FullScreen");
		Assert.Contains("Sounds: [SoundOff]\nOptionsScreen/UI/FullScreen: [FullScreenOn]", Show());
		Assert.Equal(new[] { 0, 1 }, new[] { Pref("sounds"), Pref("fullscreen") });
		Assert.True(Screen.fullScreen && SoundManager.inst.musicSource.volume == 0 && SoundManager.inst.sfxSource.volume == 0);
		Play.Do("press Sounds");
		Assert.Equal(1, SoundManager.inst.musicSource.volume);
	}

	[Fact]
	public void CreditsLinkOpensItsAddressGameCenterAndStoreOnlyClick()
	{
		Play.Boot();
		Go("Credits");
		// The Link button prints its address and a newline. The two platform buttons on Welcome
		// print nothing and leave the screen as it was.
		Assert.Equal("https://google.com\n", Play.Do("press Link"));
		Go("CreditsBack");
		Assert.Equal("", Play.Do("press GameCenter", "press GooglePlay"));
		Assert.Equal(Welcome, Buttons());
	}
}
