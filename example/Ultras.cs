// Crates, ultras and obstacles in a level's scene: the crate manager, each side's
// four ultra-crate icons, the ultra creator with its seven ultras, the ceiling and clouds they
// bring in, the debug button that offers an ultra, and a destructible obstacle hanging mid-air,
// over a standing player's shot. The crate and the ultras are prefabs, built once as assets.
using UnityEngine;
using static Build;

public static class Ultras
{
	static Crate crate;
	static UltraEvent[] ultras;
	static UseUltra useUltra;

	public static void Build(Level level, GameRound round)
	{
		Obj("Crates").Add<CrateManager>().crateInst = crate;
		Icons(round.leftSpawner);
		Icons(round.rightSpawner);
		UltraEventCreator creator = Obj("UltraEventCreator").Add<UltraEventCreator>();
		creator.bulletHellInst = ultras[0]; creator.fallsteroidInst = ultras[1]; creator.jetpackUltraInst = ultras[2];
		creator.shieldUltraIns = ultras[3]; creator.ceilingUltraIns = ultras[4]; creator.cloudsUltraIns = ultras[5];
		creator.balloonUltraIns = ultras[6];
		creator.useUltraInst = useUltra;
		// The debug button sits in the screen's UI, hidden with it while paused and after the match.
		DebugUltraShot debug = null;
		GameScreen screen = Engine.Find<GameScreen>()[0];
		debug = Button("DebugUltraShot", screen.transform, () => debug.doShot()).gameObject.Add<DebugUltraShot>();
		screen.myAnim.clips["pause"].Key(0, () => debug.gameObject.SetActive(false));
		screen.myAnim.clips["unpause"].Key(0, () => debug.gameObject.SetActive(true));
		screen.myAnim.clips["gameover"].Key(0, () => debug.gameObject.SetActive(false));

		// The ceiling waits above the view; down at y 0, its lower edge is over a standing player's head.
		Ceiling ceiling = Obj("Ceiling", null, 0, 7).Add<Ceiling>();
		ceiling.myViewRend = Obj("View", ceiling.transform).Add<MeshRenderer>();
		ceiling.myViewRend.sharedMaterial = Mat("Ceiling");
		ceiling.goInCurve = ceiling.goAwayCurve = Curve();
		ceiling.sfxSrc = Sound(ceiling.gameObject, "Ceiling");
		Prefabs.Box(ceiling.gameObject, 16, 4).isTrigger = true;

		Clouds clouds = Obj("Clouds").Add<Clouds>();
		clouds.myViewRends = new[] { Cloud(clouds, -4), Cloud(clouds, 4) };
		clouds.mySfxSrc = clouds.gameObject.Add<AudioSource>();
		clouds.inSfx = Clip("CloudsIn");
		clouds.outSfx = Clip("CloudsOut");

		GameObject wall = Obj("DestObstacle", level.obstacleHolder, 0, 0, 14);
		wall.Add<SpriteRenderer>().sprite = Sprite("DestObstacle", 0.6f, 1.5f);
		Prefabs.Box(wall, 0.6f, 1.5f);
		DestObstacle obstacle = wall.Add<DestObstacle>();
		obstacle.myDamage = Prefabs.Health(wall, 3);
		obstacle.myDamage.health = 3;
	}

	// A side's icons sit in its health bar's ultra-crates holder; an animator's "active" marks one.
	static void Icons(Spawner sp)
	{
		UltraCratesUI ui = sp.myHealthBar.gameObject.Add<UltraCratesUI>();
		ui.myCharSpawner = sp;
		ui.crates = new UltraCrateIcon[4];
		for (int i = 0; i < 4; i++)
		{
			ui.crates[i] = Obj("Crate" + (i + 1), sp.myHealthBar.ultraCratesHolder, 0, 0.3f * i).Add<UltraCrateIcon>();
			ui.crates[i].animCtrl = ui.crates[i].gameObject.Add<Animator>();
		}
	}

	static SpriteRenderer Cloud(Clouds clouds, float x)
	{
		SpriteRenderer r = Obj("Cloud", clouds.transform, x, 2).Add<SpriteRenderer>();
		r.sprite = Sprite("Cloud", 8, 4);
		r.sharedMaterial = Mat("Cloud");
		return r;
	}

	static AnimationCurve Curve() { return AnimationCurve.Linear(0, 0, 1, 1); }

	static AudioSource Sound(GameObject go, string clip)
	{
		AudioSource s = go.Add<AudioSource>();
		s.clip = Clip(clip);
		return s;
	}

	static GameObject Asset(string name) { return Engine.MakePrefab(Obj(name)); }

	static T Ultra<T>(string title, WarningSign sign) where T : UltraEvent
	{
		T u = Asset(typeof(T).Name).Add<T>();
		u.myName = title;
		u.warningSignInst = sign;
		return u;
	}

	internal static void MakePrefabs()
	{
		crate = Prefabs.MakeCrate("Crate");
		WarningSign sign = Asset("WarningSign").Add<WarningSign>();
		sign.ultraText = Text("Text", sign.transform);

		BulletHell hell = Ultra<BulletHell>("BULLET HELL", sign);
		hell.bulletInst = (UltraBullet)Prefabs.Bullet<UltraBullet>("UltraBullet");

		// Asteroids fly straight at the enemy along the line they draw first.
		Fallsteroid fall = Ultra<Fallsteroid>("FALLSTEROIDS", sign);
		GameObject go = Prefabs.Asset("Asteroid", 0, 0.6f, 0.6f);
		Asteroid ast = fall.asteroidInst = go.Add<Asteroid>();
		ast.myRend = go.GetComponent<SpriteRenderer>();
		ast.asteroidVisuals.Add(ast.myRend.sprite);
		ast.myRigidBody = go.Add<Rigidbody2D>();
		ast.myRigidBody.gravityScale = 0;
		CircleCollider2D round = go.Add<CircleCollider2D>();
		round.radius = 0.3f;
		round.isTrigger = true;
		ast.camPassComp = Prefabs.PassCam(go);
		ast.myWhereGoLine = Obj("Line", go.transform).Add<LineRenderer>();
		ast.sfxSrc = Sound(go, "Asteroid");

		// The jetpack lifts its owner, held jump after the last jump, for three seconds of burst.
		JetpackUltra jet = Ultra<JetpackUltra>("JETPACK", sign);
		Jetpack pack = jet.jetpackInst = Prefabs.Asset("Jetpack", 0, 0.4f, 0.6f).Add<Jetpack>();
		pack.maxBurstAmount = 3;
		pack.ownerPushUpForce = 20;
		pack.exhust = Obj("Exhaust", pack.transform).Add<ParticleSystem>();
		pack.jetpackSfxSrc = Sound(pack.gameObject, "Jetpack");

		// The shield stands where its owner stood, as wide as the platform's ride, and takes one hit.
		ShieldUltra shield = Ultra<ShieldUltra>("SHIELD", sign);
		go = Prefabs.Asset("ShieldUltraObj", 0, 3.2f, 2);
		ShieldUltraObj obj = shield.shieldUltraObjInst = go.Add<ShieldUltraObj>();
		obj.myRend = go.GetComponent<SpriteRenderer>();
		obj.myCol = Prefabs.Box(go, 3.2f, 2);
		obj.myDamage = Prefabs.Health(go, 1);
		obj.damageParticles = Obj("Sparks", go.transform).Add<ParticleSystem>();
		obj.damageParticles.duration = 0.5f;
		obj.breakSound = Clip("ShieldBreak");

		// The balloon drifts to the enemy's side, sinking, and its bomb goes off by the enemy's head.
		BalloonUltra balloon = Ultra<BalloonUltra>("BALLOON", sign);
		go = Prefabs.Asset("Balloon", 0, 0.6f, 0.8f);
		Balloon b = balloon.balloonInst = go.Add<Balloon>();
		b.initSpeed = 0.6f;
		b.rigBody = go.Add<Rigidbody2D>();
		b.rigBody.gravityScale = 0.01f;
		b.collisionMask = 1 << 9 | 1 << 11 | 1 << 12 | 1 << 14;
		b.camPassComp = Prefabs.PassCam(go);
		b.explSfx = Clip("Boom");
		b.bomb = Obj("Bomb", go.transform, 0, -1).transform;
		b.bomb.gameObject.Add<SpriteRenderer>().sprite = Sprite("Bomb", 0.4f, 0.4f);
		b.bombText = Text("Text", b.bomb);
		b.expInst = Prefabs.explosion;
		b.line = Obj("Line", go.transform).Add<LineRenderer>();
		b.lineObj1 = Obj("LineTop", go.transform, 0, -0.4f).transform;
		b.lineObj2 = Obj("LineBottom", b.bomb, 0, 0.2f).transform;

		ultras = new UltraEvent[] { hell, fall, jet, shield, Ultra<CeilingUltra>("CEILING", sign), Ultra<CloudUltra>("CLOUDS", sign), balloon };

		// The offer follows its owner under a laser beam until the owner's next shot uses it.
		useUltra = Asset("UseUltra").Add<UseUltra>();
		useUltra.mr = useUltra.gameObject.Add<MeshRenderer>();
		useUltra.mr.sharedMaterial = Mat("UseUltra");
		useUltra.sizeCurve = useUltra.rangeCurve = useUltra.clipCurve = Curve();
		useUltra.mySoundSource = useUltra.gameObject.Add<AudioSource>();
		useUltra.mySoundClip = Clip("UseUltra");
		LaserBeam beam = useUltra.laserBeamInst = Asset("LaserBeam").Add<LaserBeam>();
		beam.gameObject.Add<MeshRenderer>().sharedMaterial = Mat("LaserBeam");
		beam.rangeCurve = beam.clipCurve = beam.wakeUpCurve = beam.loopingCurve = beam.fallAsleepCurve = Curve();
		beam.endParticlesInst = Asset("LaserEnd").Add<ParticleSystem>();
		beam.mySoundFx = Clip("Laser");
	}
}
