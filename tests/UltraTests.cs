// Crates, ultras, health crates, obstacles and the characters' own ways, played from the start:
// pvp in level 1, left against right.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UltraTests
{
	const string LeftJump = "touch 300 200", LeftShoot = "touch 300 800", RightShoot = "touch 1600 800";

	static Character left { get { return GameRound.inst.leftSpawner.myPlayer; } }
	static Character right { get { return GameRound.inst.rightSpawner.myPlayer; } }

	// From Welcome into level 1 in pvp, the left side stepped Next n times, the given sides in,
	// and the round on when both are.
	static string Enter(int next = 0, string join = "key Jump01,key Jump02")
	{
		return Play.Do(new[] { "press Play", "wait 0.5", "press Pvp", "press ModeNext", "wait 0.5" }
			.Concat(Enumerable.Repeat("press LeftNext", next)).Concat(new[] { "press CharNext", "wait 0.5", "press LevelNext", "wait 0.5" })
			.Concat(join.Split(',')).Concat(new[] { "wait 3.5", "show" }).ToArray());
	}

	static void Until(Func<bool> done, float seconds = 60)
	{
		bool ok = false;
		for (int i = 0; i < seconds / Engine.frameStep && !(ok = done()); i++) Play.Do("wait 0.02");
		Assert.True(ok);
	}

	// Waits for a crate of that name that the left side's shot, fired now, meets on screen (jumping
	// twice over and over if told, to shoot from every height), fires and lets it fly until it breaks.
	static Crate Aim(string name = "Crate", bool jump = false)
	{
		var last = new Dictionary<Crate, Vector3>();
		Crate target = null;
		Until(() =>
		{
			if (jump && left.moveCtrl.collisions.below)
			{
				Play.Do(LeftJump, "wait 0.3", LeftJump);
				last.Clear();
			}
			Vector3 b = left.myGun.barrelOutPos.position;
			foreach (Crate c in Engine.Find<Crate>().Where(c => c.name == name + "(Clone)" && c.col.enabled && c.gameObject.activeInHierarchy))
			{
				Vector3 p = c.transform.position, v = last.TryGetValue(c, out Vector3 q) ? (p - q) / Engine.frameStep : Vector3.zero;
				float t = (p.x - b.x) / (8 - v.x);
				last[c] = p;
				if (v != Vector3.zero && t > 0 && Mathf.Abs(p.x + v.x * t) < 7 && Mathf.Abs(p.y + v.y * t - b.y) < 0.15f && left.myGun.canShoot)
					target = c;
			}
			return target != null;
		}, 200);
		Play.Do(LeftShoot);
		Until(() => !target.col.enabled, 2);
		return target;
	}

	[Fact]
	public void AShotBreaksACrateFourOfferAnUltraAndTheNextShotFiresIt()
	{
		Play.Boot();
		Enter();
		UltraCrateIcon[] icons = GameRound.inst.leftSpawner.myHealthBar.GetComponent<UltraCratesUI>().crates;
		Crate crate = Aim();
		string shown = Play.Do("show");
		int gained = PlayerPrefs.GetInt("cratesnow");
		Assert.Contains("CrateCoin(Clone)/Amount: " + gained, shown);
		Assert.InRange(gained, 1, 4);
		Assert.Equal(3, Engine.Find<Debri>().Count(d => d.gameObject.activeInHierarchy && ((Vector3)d.rb.velocity).magnitude > 0));
		Assert.True(ColorScreen.inst.image.color.a > 0 && crate.anim.IsCurrentAnim("destroy"));
		Assert.Equal(new[] { true, false, false, false }, icons.Select(i => i.animCtrl.GetBool("active")));
		for (int i = 0; i < 3; i++) Aim();
		shown = Play.Do("show");
		Assert.Matches("LeftInstruction: shoot to use:  [A-Z ]+\n", shown);
		Assert.True(icons.All(i => i.animCtrl.GetBool("active")) && Engine.Find<UseUltra>().Length == 1);
		string name = shown.Split("shoot to use:  ")[1].Split('\n')[0];
		Until(() => left.myGun.canShoot, 2);
		shown = Play.Do(LeftShoot, "wait 0.1", "show");
		Assert.Contains("WarningSign(Clone)/Text: " + name, shown);
		Assert.DoesNotContain("LeftInstruction", shown);
		Assert.True(!icons.Any(i => i.animCtrl.GetBool("active")) && Engine.Find<UseUltra>().Length == 0);
	}

	[Fact]
	public void TheDebugButtonOffersAnUltraWhilePlaying()
	{
		Play.Boot();
		Assert.Contains("buttons: PauseBtn DebugUltraShot\n", Enter());
		Assert.Matches("Instruction: shoot to use:  [A-Z ]+\n", Play.Do("press DebugUltraShot", "show"));
		Assert.Single(Engine.Find<UseUltra>());
		// Its beam wakes up, lives and falls asleep: some six seconds in all.
		Play.Do("wait 5");
		Assert.Single(Engine.Find<LaserBeam>());
		Play.Do("wait 2");
		Assert.Empty(Engine.Find<LaserBeam>());
		Assert.EndsWith("buttons: PauseBtn BackPauseBtn\n", Play.Do("press PauseBtn", "show"));
	}

	// The left side's ultra, as its next shot fires it: the warning names it, then it comes.
	static void Ultra(UltraType type, string title)
	{
		UltraEventCreator.inst.createThisEventNow(GameRound.inst.leftSpawner, type);
		Assert.Contains("WarningSign(Clone)/Text: " + title, Play.Do("wait 0.1", "show"));
		Play.Do("wait 1.5");
	}

	[Fact]
	public void BulletHellKillsTheOtherPlayer()
	{
		Play.Boot();
		Enter();
		Character r = right;
		Ultra(UltraType.bullethell, "BULLET HELL");
		Assert.True(Engine.Find<UltraBullet>().Length > 3);
		Assert.Contains("GameScreen/Score/Text: 1 : 0", Play.Do("wait 2.5", "show"));
		Assert.True(r.myDamage.lastDamager == left && PlayerPrefs.GetInt("cratesnow") == 5);
	}

	[Fact]
	public void FallsteroidsFallOnTheOtherPlayerAlongTheirLines()
	{
		Play.Boot();
		Enter();
		Ultra(UltraType.fallsteroid, "FALLSTEROIDS");
		Asteroid first = Engine.Find<Asteroid>()[0];
		Assert.True((first.myWhereGoLine.GetPosition(1) - first.myWhereGoLine.GetPosition(0)).magnitude > 5);
		Until(() => right.myDamage.health < 3, 5);
		Assert.True(right.myDamage.lastDamager == left && left.myDamage.health == 3);
	}

	[Fact]
	public void JetpackLiftsItsOwnerWhileJumpIsHeld()
	{
		Play.Boot();
		Enter();
		Ultra(UltraType.jetpack, "JETPACK");
		Play.Do(LeftJump, "wait 0.3", LeftJump, "wait 0.2", "touch 300 200 1");
		Assert.True(left.transform.position.y > 2);
		Until(() => left.moveCtrl.collisions.below, 5);
		Assert.True(Jetpack.inst.hasThisOwner(left));
	}

	[Fact]
	public void ShieldTakesTheOtherPlayersShot()
	{
		Play.Boot();
		Enter();
		Ultra(UltraType.shield, "SHIELD");
		Play.Do(RightShoot, "wait 1.5");
		Assert.Equal(3, left.myDamage.health);
		Until(() => Engine.Find<ShieldUltraObj>().Length == 0, 1);
		Play.Do(RightShoot, "wait 1.5");
		Assert.Equal(2, left.myDamage.health);
	}

	[Fact]
	public void CeilingComesDownOnTheOtherPlayersJump()
	{
		Play.Boot();
		Enter();
		Ultra(UltraType.ceiling, "CEILING");
		Play.Do("wait 1");
		Assert.True(Ceiling.inst.alive && Ceiling.inst.myViewRend.gameObject.activeSelf);
		Assert.Contains("is the sky damagable", Play.Do("touch 1600 200", "wait 0.5"));
		Assert.True(right.myDamage.health == 2 && left.myDamage.health == 3);
		Play.Do("wait 6", "touch 1600 200", "wait 1");
		Assert.True(right.myDamage.health == 2 && !Ceiling.inst.myViewRend.gameObject.activeSelf);
		// Called again while it goes away, it comes back down and stays.
		Ultra(UltraType.ceiling, "CEILING");
		Play.Do("wait 4.9");
		UltraEventCreator.inst.createThisEventNow(GameRound.inst.leftSpawner, UltraType.ceiling);
		Play.Do("wait 2");
		Assert.True(Ceiling.inst.alive && Ceiling.inst.myViewRend.gameObject.activeSelf && Ceiling.inst.sfxSrc.isPlaying);
	}

	[Fact]
	public void CloudsCoverTheSkyThenGo()
	{
		Play.Boot();
		Enter();
		Ultra(UltraType.clouds, "CLOUDS");
		Play.Do("wait 1");
		Assert.True(Clouds.inst.alive && Clouds.inst.myViewRends.All(r => r.gameObject.activeSelf && r.sharedMaterial.GetFloat("_AppearAmount") == 1));
		Play.Do("wait 6.5");
		Assert.True(!Clouds.inst.alive && Clouds.inst.myViewRends.All(r => !r.gameObject.activeSelf));
	}

	// The bomb's blast kills a character next to it and reports the hit (five
	// coins drop); with nobody in range it reports none.
	[Fact]
	public void BalloonBombBlowsUpTheOtherPlayerNobodyInRangeNoHit()
	{
		Play.Boot();
		Enter(0, "key Jump01");
		Ultra(UltraType.balloon, "BALLOON");
		Assert.Contains("Balloon(Clone)/Bomb/Text: 9.", Play.Do("show"));
		Play.Do("wait 10");
		Assert.True(Engine.Find<Explosion>().Length == 1 && PlayerPrefs.GetInt("cratesnow") == 0);
		Play.Do("key Jump02", "wait 3.5");
		Character r = right;
		Ultra(UltraType.balloon, "BALLOON");
		Play.Do("wait 10");
		Assert.True(!r.alive && r.myDamage.health < 0);
		Assert.Contains("GameScreen/Score/Text: 1 : 0", Play.Do("wait 1", "show"));
		Assert.Equal(5, PlayerPrefs.GetInt("cratesnow"));
	}

	[Fact]
	public void ShootingAHealthCrateHealsTheShooter()
	{
		Play.Boot();
		Enter();
		// The right side hits the left (who joins again if it dies) until a hurt player brings one in.
		Until(() =>
		{
			if (right.myGun.canShoot) Play.Do(RightShoot, "key Jump01");
			return Engine.Find<HealthCrate>().Length > 0;
		});
		float health = left.myDamage.health;
		Assert.True(health < 3);
		Aim("HealthCrate", true);
		Assert.Equal(health + 1, left.myDamage.health);
		Assert.Contains("CrateCoin(Clone)/Amount: ", Play.Do("show"));
	}

	[Fact]
	public void AnObstacleTakesHitsAndGoesBulletsStopAtIt()
	{
		Play.Boot();
		Enter();
		DestObstacle wall = Engine.Find<DestObstacle>()[0];
		for (int i = 2; i >= 0; i--)
		{
			// A shot from the top of a double jump meets the obstacle hanging mid-air.
			Play.Do(LeftJump, "wait 0.35", LeftJump, "wait 0.3", LeftShoot, "wait 0.8");
			Assert.InRange(Engine.Find<Projectile>().Single().transform.position.x, -0.6f, -0.3f);
			Assert.Equal(i, wall.myDamage.health);
			Play.Do("wait 1");
		}
		Assert.True(!wall.gameObject.activeSelf && right.myDamage.health == 3);
	}

	[Fact]
	public void CryingBabyHoversWhileItsBurstFires()
	{
		Play.Boot();
		Enter(1);
		Play.Do(LeftJump, "wait 0.3", LeftShoot, "wait 0.02");
		float y = left.transform.position.y;
		Assert.True(y > -2.5f);
		Play.Do("wait 0.2");
		Assert.Equal(y, left.transform.position.y);
		Assert.Equal(3, Engine.Find<CryingBabyBullet>().Length);
		Play.Do("wait 0.2");
		Assert.True(left.transform.position.y < y);
	}

	// From the ground: it stays put while it vanishes, then shows up higher and comes back down.
	[Fact]
	public void TeleporterBlinksUp()
	{
		Play.Boot();
		Enter(2);
		float y = left.transform.position.y;
		Play.Do(LeftJump, "wait 0.2");
		Assert.Equal(y, left.transform.position.y);
		Until(() => left.anim.IsCurrentAnim("midair"), 1);
		Assert.Equal(y + 1.5f, left.transform.position.y, 3);
		Play.Do("wait 1.5");
		Assert.True(left.moveCtrl.collisions.below);
		Assert.Equal(y, left.transform.position.y, 2);
	}

	[Fact]
	public void RobotAimsAtItsSweepingMarker()
	{
		Play.Boot();
		Enter(3);
		Transform marker = ((RobotShoot)left.myGun).targetPosObj;
		float y = marker.position.y;
		Play.Do("wait 0.3", LeftShoot, "wait 0.02");
		Assert.NotEqual(y, marker.position.y);
		Vector3 aim = (marker.position - left.transform.position).normalized, v = Engine.Find<Projectile>().Single().velocity.normalized;
		Assert.True((aim - v).magnitude < 0.05f);
	}

	// The left side, its character stepped Next n times (bought before if locked), shoots once.
	static T Shot<T>(int next, string locked = null) where T : Projectile
	{
		Play.Boot(() => { if (locked != null) PlayerPrefs.SetInt("unlocked" + locked, 1); });
		Enter(next);
		Play.Do(LeftShoot, "wait 0.1");
		return Engine.Find<T>().Single();
	}

	[Fact]
	public void ButtmanShoots()
	{
		Shot<ButtmanBullet>(4);
		Play.Do("wait 1.5");
		Assert.True(right.myDamage.health == 2 && right.myDamage.lastDamager == left);
	}

	[Fact]
	public void RobinHoodsArrowsFall()
	{
		RobinHoodBullet arrow = Shot<RobinHoodBullet>(5, "RobinHood");
		float y = arrow.transform.position.y;
		Play.Do("wait 0.5");
		Assert.True(arrow.velocity.y < -3 && arrow.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void NinjasBulletsWave()
	{
		NinjaBullet star = Shot<NinjaBullet>(6, "Ninja");
		var ys = new List<float>();
		Until(() => { ys.Add(star.velocity.y); return ys.Count == 60; }, 2);
		Assert.True(ys.Max() - ys.Min() > 0.5f && star.velocity.x == 8);
	}
}
