// The prefabs that the menu and the level scenes share: every character and every level, with their
// bullets, dust, explosion, coin and health crate, and the crates', ultras' and coop's own. They are
// assets: built once, kept across scenes and only cloned.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every field stays null until the body passed to Engine.Deferred has run, and scene builders read
/// these fields.
/// </summary>
public static class Prefabs
{
	public static List<Character> characters;
	public static List<Level> levels;
	public static DustAnimation dust;
	public static Explosion explosion;
	public static CrateCoin coin;
	public static Crate healthCrate;
	public static LineRenderer line;

	public static void Make()
	{
		// The order inside is required: dust comes before MakeChar, coin before any MakeCrate call
		// (including the one in Ultras.MakePrefabs), and explosion before Ultras reads it for the
		// balloon.
		Engine.Deferred(() =>
		{
			dust = Asset("Dust").Add<DustAnimation>();
			dust.anim = Anim(dust.gameObject, "jump", "land");
			explosion = Asset("Explosion").Add<Explosion>();
			explosion.gameObject.Add<MeshRenderer>().sharedMaterial = Build.Mat("Explosion");
			explosion.sizeCurve = explosion.rangeCurve = explosion.clipCurve = AnimationCurve.Linear(0, 0, 1, 1);
			line = Asset("Line").Add<LineRenderer>();
			coin = MakeCoin();
			healthCrate = MakeCrate("HealthCrate");
			// The HealthCrate shares the Crate's Damagable instead of getting its own.
			healthCrate.gameObject.Add<HealthCrate>().myDamage = healthCrate.myDamage;
			// The list's order matters, because the casts below pick the Teleporter at index 2 and
			// the Robot at index 3.
			characters = new List<Character> {
				MakeChar<Soldier, PlayerShoot>("Soldier", true, 0, Bullet<Projectile>("SoldierBullet")),
				MakeChar<CryingBaby, PlayerShoot>("CryingBaby", true, 0, Bullet<CryingBabyBullet>("BabyBullet", 3)),
				MakeChar<Teleporter, PlayerShoot>("Teleporter", true, 0, Bullet<Projectile>("TeleporterBullet"), "midair"),
				MakeChar<Character, RobotShoot>("Robot", true, 0, Bullet<Projectile>("RobotBullet")),
				MakeChar<Character, ButtmanShoot>("Buttman", true, 0, Bullet<ButtmanBullet>("ButtmanBullet")),
				MakeChar<Character, PlayerShoot>("RobinHood", false, 100, Bullet<RobinHoodBullet>("Arrow")),
				MakeChar<Character, PlayerShoot>("Ninja", false, 150, Bullet<NinjaBullet>("Shuriken")),
			};
			Teleporter tp = (Teleporter)characters[2];
			tp.myCol = tp.GetComponent<Collider2D>();
			// This cast holds because index 3 was built with RobotShoot as its gun type.
			RobotShoot robot = (RobotShoot)characters[3].myGun;
			robot.gameObject.Add<Robot>();
			robot.targetPosObj = Build.Obj("Marker", robot.transform).transform;
			// lvl1 is unlocked and free, while lvl2 starts locked at a price of 60.
			levels = new List<Level> { MakeLevel("lvl1", true, 0), MakeLevel("lvl2", false, 60) };
			Ultras.MakePrefabs();
			Coop.MakePrefabs();
		});
	}

	internal static GameObject Asset(string name, int layer = 0, float w = 1, float h = 1)
	{
		// The object is built in place first and then turned into a prefab. Its sprite bounds are
		// w by h.
		GameObject go = Engine.MakePrefab(Build.Obj(name, null, 0, 0, layer));
		go.Add<SpriteRenderer>().sprite = Build.Sprite(name, w, h);
		return go;
	}

	// A SimpleAnimator on the object's sprite with blank three-frame clips; a name ending in '*' loops.
	internal static SimpleAnimator Anim(GameObject go, params string[] clips)
	{
		// Reuses the object's renderer if it has one, so the clips animate the sprite the object
		// already shows.
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>() ?? go.Add<SpriteRenderer>();
		SimpleAnimator a = go.Add<SimpleAnimator>();
		a.spriteRenderer = sr;
		foreach (string c in clips)
			a.animations.Add(new SimpleAnimator.Anim { name = c.TrimEnd('*'), loop = c.EndsWith("*"), frames = new[] { sr.sprite, sr.sprite, sr.sprite } });
		return a;
	}

	internal static BoxCollider2D Box(GameObject go, float w, float h)
	{
		BoxCollider2D box = go.Add<BoxCollider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	internal static DisableOnPassCamera PassCam(GameObject go)
	{
		DisableOnPassCamera pass = go.Add<DisableOnPassCamera>();
		pass.top = pass.bottom = pass.left = pass.right = true;
		return pass;
	}

	internal static Damagable Health(GameObject go, float max)
	{
		Damagable d = go.Add<Damagable>();
		d.myself = d;
		d.maxHealth = max;
		return d;
	}

	internal static Projectile Bullet<B>(string name, int sequences = 1) where B : Projectile
	{
		// Bullets go on layer 10.
		GameObject go = Asset(name, 10, 0.3f, 0.2f);
		B b = go.Add<B>();
		b.col = Box(go, 0.3f, 0.2f);
		b.passCamComp = PassCam(go);
		b.view = Anim(go, "init", "shoot*", "destroy", "disapear");
		// Every projectile fires one sequence, except the CryingBaby's bullet, which passes 3.
		b.sequences = sequences;
		b.sequenceDelay = 0.1f;
		b.sound = Build.Clip(name + "Shot");
		b.hitSound = Build.Clip(name + "Hit");
		return b;
	}

	static Character MakeChar<T, S>(string name, bool open, int price, Projectile bullet, params string[] extraClips) where T : Character where S : PlayerShoot
	{
		GameObject go = Asset(name, 0, 0.8f, 1);
		BoxCollider2D box = Box(go, 0.8f, 1);
		Damagable dmg = Health(go, 3);
		PlayerInput input = go.Add<PlayerInput>();
		MoveController move = go.Add<MoveController>();
		move.col = box;
		// 1 << 8 equals 256, the mask for layer 8, where LevelScene's Block puts the ground and
		// the platform.
		move.collisionMask = 1 << 8;
		S gun = go.Add<S>();
		gun.myself = gun;
		gun.myDamage = dmg;
		gun.myInput = input;
		gun.bulletInst = bullet;
		// The barrel sits 0.5 to the right of the body's centre and 0.2 above it.
		gun.barrelOutPos = Build.Obj("Barrel", go.transform, 0.5f, 0.2f).transform;
		gun.canShootAnim = Anim(Build.Obj("Reload", go.transform, 0, 0.7f), "play");
		gun.defSpeed = 8;
		gun.defAccuracy = 0;
		gun.shootSound = Build.Clip("Shoot");
		gun.noBulletSound = Build.Clip("NoBullet");
		T ch = go.Add<T>();
		ch.myself = ch;
		ch.myDamage = dmg;
		ch.moveCtrl = move;
		ch.myGun = gun;
		ch.myInput = input;
		// The six base clips are always present, and extraClips are appended after them, as with
		// the Teleporter's "midair".
		ch.anim = Anim(go, new[] { "create", "idle", "jump", "fall*", "die", "win*" }.Concat(extraClips).ToArray());
		ch.jumpAmountText = Build.Text("JumpCount", go.transform);
		ch.dustAnimInst = dust;
		ch.defAmountOfJumps = 2;
		// One clip, named after the character, serves all four sounds.
		ch.landSound = ch.hitSound = ch.jumpSound = ch.wonSound = Build.Clip(name + "Sound");
		ch.charName = name;
		ch.defUnlock = open;
		ch.price = price;
		ch.portrait = Build.Sprite(name + "Portrait");
		return ch;
	}

	// The crate coin: its "collect" clip ends with the event that destroys it.
	static CrateCoin MakeCoin()
	{
		CrateCoin c = Asset("CrateCoin", 0, 0.5f, 0.5f).Add<CrateCoin>();
		c.myAnim = c.gameObject.Add<Animator>();
		// The event fires at 0.5 s, the clip's full length.
		c.myAnim.clips["collect"] = new AnimationClip { name = "collect", length = 0.5f }.Event(0.5f, "destroyme");
		c.myAmountText = Build.Text("Amount", c.transform);
		c.collectSound = Build.Clip("Coin");
		return c;
	}

	// A crate drifting across the view; it breaks into debris, each piece falling off the screen.
	internal static Crate MakeCrate(string name)
	{
		GameObject go = Asset(name, 12, 0.6f, 0.6f);
		Crate c = go.Add<Crate>();
		c.myRend = go.GetComponent<SpriteRenderer>();
		c.myDamage = Health(go, 1);
		c.anim = Anim(go, "stable*", "destroy");
		c.col = Box(go, 0.6f, 0.6f);
		c.camPassComp = PassCam(go);
		// The debris is a separate prefab named after its crate, for example "HealthCrateDebri".
		Debri d = c.debriInst = Asset(name + "Debri", 0, 0.2f, 0.2f).Add<Debri>();
		d.sr = d.GetComponent<SpriteRenderer>();
		d.col = d.gameObject.Add<CircleCollider2D>();
		d.rb = d.gameObject.Add<Rigidbody2D>();
		d.camPassComp = PassCam(d.gameObject);
		// All three entries are the same debris sprite.
		c.debriSprites = new[] { d.sr.sprite, d.sr.sprite, d.sr.sprite };
		c.destroySound = Build.Clip("CrateBreak");
		// This reads the current value of coin, so MakeCoin must already have run.
		c.crateCoinInst = coin;
		return c;
	}

	static Level MakeLevel(string name, bool open, int price)
	{
		// Built without Asset, so a level prefab has no SpriteRenderer.
		Level lvl = Engine.MakePrefab(Build.Obj(name)).Add<Level>();
		lvl.lvlName = name;
		lvl.defUnlock = open;
		lvl.price = price;
		// LevelScene.View reads this size to set the camera's target width.
		lvl.size = new Vector3(16, 9);
		lvl.obstacleHolder = Build.Obj("Obstacles", lvl.transform).transform;
		return lvl;
	}
}
