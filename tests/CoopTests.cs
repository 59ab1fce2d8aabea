// Coop, played from the start as two players type it: touches at screen pixels (left
// low jumps, left high shoots; the same on the right) and the join keys.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CoopTests
{
	const string LeftJump = "touch 100 100", LeftShoot = "touch 100 1000", RightShoot = "touch 1800 1000";

	// From the menu into level 1 in the mode given, both players joined, past the countdown.
	static void Start(string mode = "Coop")
	{
		Play.Boot();
		Play.Do("press Play", "wait 1", "press " + mode, "wait 1", "press ModeNext", "wait 1", "press CharNext", "wait 1",
			"press LevelNext", "wait 2", "key Jump01", "key Jump02", "wait 4");
	}

	// Plays the commands again and again, at most n times, until done.
	[Fact]
	public void ThievesEmptyTheBankThePanelShowsTimeKillsAndGoldADeadPlayerStaysOut()
	{
		Start();
		Spawner left = GameRound.inst.leftSpawner;
		Assert.True(left.IsPlayerReady && GameRound.inst.rightSpawner.IsPlayerReady);
		Assert.Contains("MoneyBank/Coins: $25", Play.Do("show"));
		// A thief hangs above a standing shot: the left player jumps to hit it.
		Play.Until(() => ThiefManager.inst.killedThiefsAmount > 0, 10, LeftJump, "wait 0.3", LeftShoot, "wait 1.3");
		Assert.Equal(1, ThiefManager.inst.killedThiefsAmount);
		// The right player's shots pass under the thieves and kill the left player, who can't come back.
		Play.Until(() => !left.myPlayer.myDamage.alive, 10, "wait 0.5", RightShoot, "wait 1.1");
		Play.Until(() => !left.IsPlayerReady, 10, "wait 1");
		string shown = Play.Do("key Jump01", LeftJump, "wait 1", "show");
		Assert.False(left.IsPlayerReady);
		Assert.Contains("LeftInstruction: CAN'T REJOIN IN COOP", shown);

		int crates = PlayerPrefs.GetInt("cratesnow");
		Play.Until(() => Match.inst.IsOver, 60, "wait 5");
		shown = Play.Do("wait 3", "show");
		var m = Regex.Match(shown, @"CoopPanel/TimeSurvived: Survived for (\d+) sec => (\d+) COINS\n");
		Assert.True(m.Success, shown);
		int seconds = int.Parse(m.Groups[1].Value), coins = int.Parse(m.Groups[2].Value);
		Assert.True(seconds > 30 && Math.Abs(2 * coins - seconds) <= 1);
		Assert.Contains("CoopPanel/ThievesKilled: Killed 1 thieves\n", shown);
		Assert.Contains("CoopPanel/Gold: +" + MoneyCrates.inst.latestGain + " GOLD\n", shown);
		Assert.Contains("MoneyBank/Coins: $0\n", shown);
		Assert.Contains("MoneyBank/GameOver: Killed Thieves : 1 Play Time: " + seconds + " sec\n", shown);
		Assert.Contains("buttons: DoubleGoldBtn BackGameBtn ReplayBtn", shown);
		Assert.DoesNotContain("PvpPanel", shown);
		Assert.Equal(crates + coins, PlayerPrefs.GetInt("cratesnow"));
	}

	// A coin on its way to a thief that is shot turns back, and the bank keeps it.
	[Fact]
	public void ACoinOnItsWayToAShotThiefGoesBackToTheBank()
	{
		Start();
		Coin coin = null;
		Play.Until(() => (coin = Engine.Find<Coin>().FirstOrDefault(c => c.transform.position.y > -2.5f)) != null, 500, "wait 0.02");
		Engine.Find<Thief>().Single().myDamage.Damage(1);
		Play.Until(() => !coin, 100, "wait 0.02");
		Assert.False(coin);
		Assert.Contains("MoneyBank/Coins: $25", Play.Do("wait 0.1", "show"));
	}

	// Outside coop the bank's platform turns itself off: no bank, no thieves.
	[Fact]
	public void PvpHasNoBankAndNoThieves()
	{
		Start("Pvp");
		Play.Do("wait 20");
		Assert.Empty(Engine.Find<Thief>());
		Assert.DoesNotContain("MoneyBank", Play.Do("show"));
	}
}
