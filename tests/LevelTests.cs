// A level, played from the start as players type it: from the menu into
// level 1, then touches at screen pixels (left low jumps, left high shoots; the same on the right),
// the join keys and the screen's buttons.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact boots the game afresh with Play.Boot, reaches level 1 through Enter, and then acts
/// only through the text commands Play.Do and Play.Until run. It checks objects found with
/// Engine.Find and the lines the "show" command prints.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// The x of a touch picks the side and the y picks jump or shoot. A tap at x 960, between the
	/// two sides, brings nobody in, as the first fact checks.
	/// </summary>
	const string LeftJump = "touch 300 200", LeftShoot = "touch 300 800", RightJump = "touch 1600 200", RightShoot = "touch 1600 800";

	// From Welcome into level 1 in the mode given, the left side stepped Next n times (0: Soldier, 1: CryingBaby).
	static void Enter(string mode = "Pvp", int left = 0)
	{
		// Enter does not boot, so callers boot first. Each "wait 0.5" lets a screen change settle
		// before the next press. The LeftNext presses sit between ModeNext and CharNext, so they
		// land on the character screen: left 1 gives one press and picks CryingBaby.
		Play.Do(new[] { "press Play", "wait 0.5", "press " + mode, "press ModeNext", "wait 0.5" }
			.Concat(Enumerable.Repeat("press LeftNext", left)).Concat(new[] { "press CharNext", "wait 0.5", "press LevelNext", "wait 0.5" }).ToArray());
	}

	static string Show() { return Play.Do("show"); }

	/// <summary>
	/// Dead characters are skipped, so after a rejoin this finds the new one. It returns null when
	/// no living character has the tag.
	/// </summary>
	static Character Player(string tag) { return Engine.Find<Character>().FirstOrDefault(c => c.tag == tag && c.myDamage.alive); }

	// Plays the commands again and again, at most n times, until done.
	// A pvp match: CryingBaby on the left kills the right player five times with a burst each round.
	// It returns as the match ends.
	static void WinMatch()
	{
		// Joining both sides starts the three-second countdown, and the 3.5 s wait lets it pass so
		// that shots count.
		Play.Do("key Jump01", "key Jump02", "wait 3.5");
		// Each pass shoots, waits for the burst to kill, brings the right side back with its jump
		// key and waits out the new countdown. It stops once the left spawner's Count reads 4, or
		// after 8 passes.
		Play.Until(() => GameRound.inst.leftSpawner.Count == 4, 8, LeftShoot, "wait 2.5", "key Jump02", "wait 3.5");
		// The right side is already back from the last pass above, so shooting every half second
		// gives the fifth kill that ends the match.
		Play.Until(() => Match.inst.IsOver, 20, LeftShoot, "wait 0.5");
	}

	[Fact]
	public void ATapOnASideOrItsJumpKeyBringsThatSidesCharacterIn()
	{
		Play.Boot();
		Enter();
		Assert.Contains("GameScreen/LeftInstruction: TAP TO JOIN\nGameScreen/RightInstruction: TAP TO JOIN", Show());
		Play.Do("touch 960 500", "wait 1");
		Assert.Empty(Engine.Find<Character>());
		Play.Do(LeftShoot, "wait 1");
		Character left = Player("PL01");
		Assert.True((left.transform.position - new Vector3(-6, -3)).magnitude < 0.01f);
		Assert.Equal(9, left.gameObject.layer);
		Assert.DoesNotContain("LeftInstruction", Show());
		Play.Do("key Jump02", "wait 1");
		Character right = Player("PL02");
		// The left player appears at (-6, -3) on layer 9. The right one is on layer 11, mirrored
		// by a localScale.x of -1.
		Assert.True(right.name == "Soldier(Clone)" && right.gameObject.layer == 11 && right.transform.localScale.x == -1);
		Assert.DoesNotContain("TAP TO JOIN", Show());
	}

	[Fact]
	public void BothInCountsDownThenShootingStarts()
	{
		Play.Boot();
		Enter();
		Play.Do("key Jump01", "key Jump02", "wait 0.1");
		Assert.Contains("GameScreen/CountDown: 3", Show());
		Assert.Contains("GameScreen/CountDown: 2", Play.Do("wait 1", "show"));
		Assert.Contains("GameScreen/CountDown: 1", Play.Do("wait 1", "show"));
		// A shot during the countdown makes no projectile; after GO the same tap makes exactly
		// one.
		Play.Do(LeftShoot, "wait 0.5");
		Assert.Empty(Engine.Find<Projectile>());
		Assert.Contains("GameScreen/CountDown: GO!", Play.Do("wait 0.5", "show"));
		Play.Do(LeftShoot, "wait 0.1");
		Assert.Single(Engine.Find<Projectile>());
		Assert.DoesNotContain("CountDown", Play.Do("wait 0.6", "show"));
	}

	[Fact]
	public void ATapLowJumpsAgainInTheAirLandsWithDustAndRidesThePlatform()
	{
		Play.Boot();
		Enter();
		Play.Do("key Jump01", "wait 1.5");
		Character left = Player("PL01");
		Transform platform = left.transform.parent;
		Assert.Equal("Platform", platform.name);
		Play.Do("touch 300 200 0.2", "wait 0.1");
		// Jumping takes the player off the platform (its parent becomes null) and the HUD shows
		// one jump used. A second jump in the air clears the JumpCount line.
		Assert.True(left.transform.position.y > -2.5f && left.transform.parent == null);
		Assert.Contains("Soldier(Clone)/JumpCount: 1", Show());
		Play.Do(LeftJump, "wait 0.1");
		Assert.DoesNotContain("JumpCount", Show());
		Play.Do("wait 1.5");
		DustAnimation dust = Engine.Find<DustAnimation>().Single();
		// On landing the player is parented to the platform again and idles, and a single dust
		// object plays "land" at y -3.5.
		Assert.True(left.moveCtrl.collisions.below && left.transform.parent == platform && left.anim.IsCurrentAnim("idle"));
		Assert.True(dust.anim.IsCurrentAnim("land") && Mathf.Abs(dust.transform.position.y + 3.5f) < 0.01f);
		// Once the round is on, the platform moves and carries the player.
		Play.Do("key Jump02", "wait 4.5");
		// Once the countdown after Jump02 is over, the platform has left x -6. The player's x
		// matches the platform's to three places while the player stays at y -3.
		Assert.True(Mathf.Abs(platform.position.x + 6) > 0.1f);
		Assert.Equal(platform.position.x, left.transform.position.x, 3);
		Assert.Equal(-3, left.transform.position.y, 3);
	}

	[Fact]
	public void ThreeHitsShieldWarnKillScoreAndTheDeadSideJoinsAgain()
	{
		Play.Boot();
		Enter();
		Play.Do("key Jump01", "key Jump02", "wait 3.5");
		Character right = Player("PL02");
		ShieldVisual shield = GameObject.FindGameObjectWithTag("Shield02").GetComponent<ShieldVisual>();
		LowHealth low = GameObject.FindGameObjectWithTag("LowHealth02").GetComponent<LowHealth>();
		// Each shot gets 1.6 s to arrive. Health going from 3 to 2 marks the shield, 2 to 1 turns
		// on the low-health warning, and the third shot kills and scores 1 : 0.
		Play.Do(LeftShoot, "wait 1.6");
		Assert.True(right.myDamage.health == 2 && shield.damaged && !low.damaged);
		Play.Do(LeftShoot, "wait 1.6");
		Assert.True(right.myDamage.health == 1 && low.damaged);
		Play.Do(LeftShoot, "wait 1.6");
		Assert.False(right.alive);
		string shown = Show();
		Assert.Contains("GameScreen/Score/Text: 1 : 0", shown);
		Assert.Contains("GameScreen/RightInstruction: TAP TO JOIN", shown);
		// After 1.5 s a right tap rejoins. The old object now compares false, a new PL02 lives
		// with an undamaged shield, and the countdown restarts.
		Play.Do("wait 1.5", RightJump, "wait 0.1");
		Assert.False(right);
		Assert.True(Player("PL02") && !shield.damaged);
		Assert.Contains("GameScreen/CountDown: 3", Show());
	}

	[Fact]
	public void FirstToFiveWinsCrownLightBlastPanelAndCoins()
	{
		Play.Boot();
		Enter("Pvp", 1);
		WinMatch();
		Assert.True(Match.inst.IsOver);
		Character winner = Player("PL01");
		Assert.NotEmpty(Engine.Find<Explosion>());
		// The gain is read as the match ends, before the panel comes up during the 4 s wait. The
		// stored total ends 10 above this gain.
		int gain = PlayerPrefs.GetInt("cratesgain");
		string shown = Play.Do("wait 4", "show");
		Assert.Contains("GameScreen/Score/Text: 5 : 0", shown);
		Assert.Contains("PvpPanel/WhoWon: LEFT player WINS\nGameScreen/GameOver/PvpPanel/Name: 'CryingBaby'\nGameScreen/GameOver/PvpPanel/Gold: +" + gain + " GOLD", shown);
		Assert.Contains("PvpPanel/Portrait: [CryingBabyPortrait]", shown);
		Assert.EndsWith("buttons: BackGameBtn ReplayBtn\n", shown);
		Assert.True(winner.anim.IsCurrentAnim("win") && Engine.Find<Character>().Length == 1);
		Assert.True((Crown.inst.transform.position - winner.transform.position - Vector3.up).magnitude < 0.5f);
		Assert.True(WinnerLight.inst.lr.startWidth > 0 && Mathf.Abs(WinnerLight.inst.transform.position.x - winner.transform.position.x) < 1);
		Assert.Equal(gain + 10, PlayerPrefs.GetInt("cratesnow"));
	}

	[Fact]
	public void InSingleModeABotJoinsOnTheRightJumpsAndShoots()
	{
		Play.Boot();
		Enter("Single");
		Play.Do("key Jump01", "wait 1");
		Character bot = Player("PL02");
		Assert.NotNull(bot.GetComponent<BotAI>());
		Assert.DoesNotContain("RightInstruction", Show());
		Play.Do("wait 3");
		Character left = Player("PL01");
		float top = bot.transform.position.y;
		Play.Until(() => left.myDamage.health < 3, 100, "wait 0.1");
		// top keeps the highest y seen across the 0.05 s polls, so a short jump by the bot counts
		// even if it has landed by the time of the check.
		Play.Until(() => (top = Mathf.Max(top, bot.transform.position.y)) > -2.5f, 100, "wait 0.05");
		Assert.True(top > -2.5f && left.myDamage.health < 3 && left.myDamage.lastDamager == bot);
	}

	[Fact]
	public void PauseFreezesThePlayEscapeResumesBackGoesToTheMenu()
	{
		Play.Boot();
		Enter();
		Play.Do("key Jump01", "key Jump02", "wait 3.5", LeftShoot, "wait 0.2");
		Transform bullet = Engine.Find<Projectile>().Single().transform;
		string shown = Play.Do("press PauseBtn", "show");
		Assert.Contains("GameScreen/PausePanel/Title: PAUSED", shown);
		Assert.EndsWith("buttons: PauseBtn BackPauseBtn\n", shown);
		// While paused, the bullet's x stays put and a shooting tap adds no projectile. Escape
		// resumes play and the bullet moves on.
		float x = bullet.position.x;
		Play.Do(LeftShoot, "wait 1");
		Assert.True(Pause.inst.IsPaused && bullet.position.x == x && Engine.Find<Projectile>().Length == 1);
		Assert.DoesNotContain("PAUSED", Play.Do("key Escape", "wait 0.1", "show"));
		Assert.True(!Pause.inst.IsPaused && bullet.position.x > x);
		// Back on the pause panel loads the menu scene "game" and counts one menu visit in
		// gomenuamount.
		Play.Do("press PauseBtn", "press BackPauseBtn", "wait 1");
		Assert.Equal("game", Engine.loadedScene);
		Assert.Contains("buttons: Play Options", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("gomenuamount"));
	}

	[Fact]
	public void AfterTheMatchEscapeBackAndReplayLeaveWithASkippableAdEverySixthMove()
	{
		// Seeding gomenuamount with 3 makes 3 the count printed on the first leave. The second
		// leave shows no ad; the third shows one and resets the stored count to 0.
		Play.Boot(() => PlayerPrefs.SetInt("gomenuamount", 3));
		Enter("Pvp", 1);
		WinMatch();
		string printed = Play.Do("key Escape", "wait 1", "show");
		Assert.Contains("not showing yet: 3", printed);
		Assert.Contains("buttons: Play Options", printed);
		Enter("Pvp", 1);
		WinMatch();
		printed = Play.Do("press BackGameBtn", "wait 1", "show");
		Assert.DoesNotContain("ad was", printed);
		Assert.Equal("game", Engine.loadedScene);
		Enter("Pvp", 1);
		WinMatch();
		printed = Play.Do("press ReplayBtn", "wait 1", "show");
		Assert.Contains("gotta show ad now\n", printed);
		Assert.Contains("The ad was successfully shown.", printed);
		Assert.Equal("lvl1", Engine.loadedScene);
		Assert.Contains("GameScreen/Score/Text: 0 : 0\nGameScreen/LeftInstruction: TAP TO JOIN", printed);
		Assert.Equal(0, PlayerPrefs.GetInt("gomenuamount"));
	}

	[Fact]
	public void ARewardedAdOnThePanelInSingleModeDoublesTheGoldGained()
	{
		Play.Boot();
		Enter("Single");
		// The player shoots (a tap on the right) and jumps (on the left); a shot crate's coin is gold gained.
		Play.Until(() => Match.inst.IsOver, 60, "key Jump01", RightShoot, "touch 300 300 0.2", "wait 2");
		int gain = PlayerPrefs.GetInt("cratesgain");
		string shown = Play.Do("wait 2", "show");
		Assert.Contains("PvpPanel/Gold: +" + gain + " GOLD", shown);
		Assert.Contains("buttons: DoubleGoldBtn BackGameBtn ReplayBtn", shown);
		int crates = PlayerPrefs.GetInt("cratesnow");
		// The rewarded ad adds the gain once more to the stored crates. The panel then shows twice
		// the gain, and DoubleGoldBtn leaves the button list.
		shown = Play.Do("press DoubleGoldBtn", "show");
		Assert.Contains("The ad was successfully shown.", shown);
		Assert.Contains("PvpPanel/Gold: +" + 2 * gain + " GOLD", shown);
		Assert.Contains("buttons: BackGameBtn ReplayBtn", shown);
		Assert.Equal(crates + gain, PlayerPrefs.GetInt("cratesnow"));
	}
}
