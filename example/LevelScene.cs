// A level's scene, as its scene file would hold it: the view is the level's size (16x9 units on a
// 1920x1080 screen), ground and a moving platform, each side's spawner and effects, the managers
// of the round and the match, and the screen's UI.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;
using Object = UnityEngine.Object;

/// <summary>
/// Build is the only public entry point, and its steps must run in the order Build calls them.
/// Sides and Hud look up components that Managers added to the returned object, Ultras.Build reads
/// the spawners that Sides stored on GameRound, and it adds keys to the clips of the GameScreen
/// that Hud made.
/// </summary>
public static class LevelScene
{
	public static void Build(Level level)
	{
		// The clone is what Ultras.Build receives, so the obstacle it hangs under obstacleHolder
		// goes on this scene's copy, while View only reads the shared asset's size.
		Level lvl = Object.Instantiate(level);
		View(level.size);
		Ground();
		GameObject game = Managers();
		Sides(game);
		Hud(game);
		Coop.Build();
		// Ultras.Build must come after Hud, because it finds the GameScreen with
		// Engine.Find<GameScreen>()[0] and edits that screen's "pause", "unpause" and "gameover"
		// clips.
		Ultras.Build(lvl, game.GetComponent<GameRound>());
	}

	static void View(Vector3 size)
	{
		GameObject go = Obj("Cam", null, 0, 0, 0, "MainCamera");
		// Obj places everything at z 0, so z -10 puts the camera in front of the scene's plane.
		go.transform.position = new Vector3(0, 0, -10);
		Camera c = go.Add<Camera>();
		ScaleWidthCamera scaler = go.Add<ScaleWidthCamera>();
		scaler.cam = c;
		// For a level 16 units wide, this is 16 × pixelsToUnits, and the int cast drops any
		// fraction.
		scaler.targetWidth = (int)(size.x * scaler.pixelsToUnits);
		Cam cam = go.Add<Cam>();
		cam.cam = c;
		cam.myScaler = scaler;
	}

	/// <summary>
	/// Layer 8 is the one that MakeChar's collisionMask (1 &lt;&lt; 8) tests, so blocks are what
	/// characters stand on. The sprite and the collider share w and h, so the solid area matches
	/// the drawn one.
	/// </summary>
	static GameObject Block(string name, float x, float y, float w, float h, int layer = 8)
	{
		GameObject go = Obj(name, null, x, y, layer);
		go.Add<SpriteRenderer>().sprite = Sprite(name, w, h);
		go.Add<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	// The ground's top and the platform's are both at y -3.5; the platform carries the left player.
	static void Ground()
	{
		Block("Ground", 2, -4, 12, 1);
		GameObject go = Block("Platform", -6, -3.75f, 3, 0.5f);
		go.Add<Platform>().sprRend = go.GetComponent<SpriteRenderer>();
		MoveAlongPath path = go.Add<MoveAlongPath>();
		path.lineInst = Prefabs.line;
		path.lineMat = Mat("Path");
		// The platform's centre swings between x -6.5 and -5.5. Being 3 wide, its right edge
		// reaches -4 at the far point, which is exactly the ground's left edge (2 − 12/2).
		path.pathPoints = new List<Vector3> { new Vector3(-6.5f, -3.75f), new Vector3(-5.5f, -3.75f) };
	}

	static GameObject Managers()
	{
		// All round and match managers share this one object, because Sides and Hud fetch them
		// with GetComponent on it.
		GameObject go = Obj("Game");
		go.Add<Pause>();
		go.Add<PlayerTouch>();
		go.Add<EscapeButton>();
		go.Add<Instruction>();
		GameRound round = go.Add<GameRound>();
		round.countDownSound = Clip("CountDown");
		round.startRoundSound = Clip("StartRound");
		go.Add<Match>().explosionInst = Prefabs.explosion;
		go.Add<CoinDropper>().crateCoinInst = Prefabs.coin;
		Obj("Crown").Add<SpriteRenderer>().gameObject.Add<Crown>();
		WinnerLight light = Obj("WinnerLight").Add<WinnerLight>();
		light.lr = light.gameObject.Add<LineRenderer>();
		light.animCurve = AnimationCurve.Linear(0, 0, 1, 1);
		return go;
	}

	// Both sides, each the other's otherSpawner, sharing the health crates, known to the round and the match.
	static void Sides(GameObject game)
	{
		CrateManager health = Obj("HealthCrates").Add<CrateManager>();
		health.crateInst = Prefabs.healthCrate;
		health.crateSpawnDefDelay = 10000;
		// The prefix and the sign must agree: "01" with -1 is the left side, and "02" with 1 is
		// the right.
		Spawner left = Side("01", -1, health), right = Side("02", 1, health);
		left.otherSpawner = right;
		right.otherSpawner = left;
		Match match = game.GetComponent<Match>();
		// The chained assignment gives Match and GameRound the same Spawner instance.
		match.leftSpawner = game.GetComponent<GameRound>().leftSpawner = left;
		match.rightSpawner = game.GetComponent<GameRound>().rightSpawner = right;
	}

	static T Rend<T>(GameObject go, string mat) where T : Renderer
	{
		T r = go.Add<T>();
		// Each call creates a new Material, so renderers built with the same name still hold
		// separate materials.
		r.sharedMaterial = Mat(mat);
		return r;
	}

	// One side: spawn point, shield, low-health glow, health bar, reload bar and the spawner.
	static Spawner Side(string p, int s, CrateManager health)
	{
		// The spawn point is at x -6 for the left side (s -1) and +6 for the right side.
		Obj("Spawn" + p, null, 6 * s, 0, 0, "Spawn" + p);
		GameObject shield = Obj("Shield" + p, null, 0, 0, 0, "Shield" + p);
		SetupShield setup = shield.Add<SetupShield>();
		// Only the right side (s 1) gets true.
		setup.rightSide = s > 0;
		ShieldVisual visual = shield.Add<ShieldVisual>();
		visual.beepSource = shield.Add<AudioSource>();
		// One clip serves all four fields and is also preloaded on the beep source.
		visual.damagedClip = visual.beepClip = visual.healedClip = visual.beepSource.clip = Clip("Shield");
		GameObject quad = Obj("Quad", shield.transform);
		CreateQuad creator = setup.myQuadCreator = quad.Add<CreateQuad>();
		creator.mf = quad.Add<MeshFilter>();
		creator.mr = visual.myRend = Rend<MeshRenderer>(quad, "Shield");
		// mat is the very material the mesh renderer draws with, not a copy.
		creator.mat = creator.mr.sharedMaterial;
		GameObject low = Obj("LowHealth" + p, null, 0, 0, 0, "LowHealth" + p);
		low.Add<LowHealth>().myRend = Rend<MeshRenderer>(low, "LowHealth");

		HealthBar bar = Obj("HealthBar" + p).Add<HealthBar>();
		bar.barImg = Image("Bar", bar.transform);
		bar.nobodySpr = Sprite("Nobody");
		bar.ultraCratesHolder = Obj("UltraCrates", bar.transform).transform;

		// The reload bar shares its side's x with the spawn point (±6). refCharTag becomes "PL01"
		// or "PL02".
		TimeLeft time = Obj("TimeLeft" + p, null, 6 * s).Add<TimeLeft>();
		time.refCharTag = "PL" + p;
		time.sprRend = time.gameObject.Add<SpriteRenderer>();
		time.sprRend.sprite = Sprite("Reload", 1, 0.2f);
		time.slider = Obj("Slider", time.transform).transform;

		string name = s < 0 ? "LeftSpawner" : "RightSpawner";
		// The spawner is placed at x ±7, y 6, and its name and tag come from the side's sign, not
		// from p.
		Spawner sp = Obj(name, null, 7 * s, 6, 0, name).Add<Spawner>();
		sp.playerPrefix = p;
		sp.plInitPos = Obj("InitPos", sp.transform).transform;
		sp.handStartPos = Obj("HandStart", sp.transform).transform;
		sp.handFinishPos = Obj("HandFinish", sp.transform).transform;
		sp.healthCrater = health;
		sp.spawnSound = Clip("Spawn");
		sp.myHealthBar = bar;
		// Each spawner gets its own list, but the entries are the shared character prefabs.
		sp.charInstances = new List<Character>(Prefabs.characters);
		return sp;
	}

	static GameObject Panel(string name, Transform parent, string title = null)
	{
		GameObject go = Obj(name, parent);
		if (title != null) Text("Title", go.transform, title);
		// Panels start hidden; only the animator's clips switch them on.
		go.SetActive(false);
		return go;
	}

	static Transform Double(Transform panel, bool pvp)
	{
		DoubleScoreForAd d = Btn<DoubleScoreForAd>("DoubleGoldBtn", panel, b => b.click());
		// The flag tells apart the PvP panel's button and the coop panel's, which are otherwise
		// built the same way.
		d.pvp = pvp;
		return d.transform;
	}

	static AnimationClip Key(string name, Action set)
	{
		// A clip whose only key fires at time 0, so the state changes as soon as the clip plays.
		return new AnimationClip { name = name }.Key(0, set);
	}

	// The screen: scores, countdown, join hints, pause and game-over panels with their buttons and
	// the flash; its animator's clips show and hide the panels as the scene's animations do.
	static void Hud(GameObject game)
	{
		GameObject ui = Obj("GameScreen");
		Transform t = ui.transform;
		Match match = game.GetComponent<Match>();
		match.matchScoreHolder = Obj("Score", t).transform;
		match.matchPlayerScoresText = Text("Text", match.matchScoreHolder);
		game.GetComponent<GameRound>().countDownText = Text("CountDown", t);
		Instruction ins = game.GetComponent<Instruction>();
		ins.leftInstruction = Text("LeftInstruction", t);
		ins.rightInstruction = Text("RightInstruction", t);
		// The pause button's object is kept so that the "gameover" clip can hide it.
		GameObject pauseBtn = Btn<PauseBtn>("PauseBtn", t, b => b.pushStuff()).gameObject;
		GameObject pause = Panel("PausePanel", t, "PAUSED");
		Btn<BackPauseBtn>("BackPauseBtn", pause.transform, b => b.pushStuff());

		GameOverStuff over = Obj("GameOver", t).Add<GameOverStuff>();
		over.pvpHandler = Obj("PvpPanel", over.transform);
		Transform pvp = over.pvpHandler.transform;
		over.whoWonText = Text("WhoWon", pvp);
		over.whoWonName = Text("Name", pvp);
		over.whoWonPortrait = Image("Portrait", pvp);
		over.cratesAmountPvpText = Text("Gold", pvp);
		over.doubleCratesPvpTr = Double(pvp, true);
		over.coopHandler = Obj("CoopPanel", over.transform);
		Transform coop = over.coopHandler.transform;
		over.timeSurvivedText = Text("TimeSurvived", coop);
		over.thievesKilledText = Text("ThievesKilled", coop);
		over.cratesAmountCoopText = Text("Gold", coop);
		over.doubleCratesCoopTr = Double(coop, false);
		GameObject end = Panel("GameOverButtons", t);
		Btn<BackGameBtn>("BackGameBtn", end.transform, b => b.pushStuff());
		Btn<ReplayBtn>("ReplayBtn", end.transform, b => b.pushStuff());

		var flash = Image("ColorScreen", t);
		// Alpha 0 makes the flash invisible until ColorScreen changes the colour.
		flash.color = new Color(1, 1, 1, 0);
		flash.gameObject.Add<ColorScreen>().image = flash;

		Animator anim = ui.Add<Animator>();
		ui.Add<GameScreen>().myAnim = anim;
		anim.clips["fadein"] = new AnimationClip { name = "fadein", length = 0.5f }.Event(0.5f, "readyToUse");
		anim.clips["pause"] = Key("pause", () => pause.SetActive(true));
		anim.clips["unpause"] = Key("unpause", () => pause.SetActive(false));
		// These trigger names are also looked up by key in Ultras.Build, so renaming one here
		// breaks that lookup.
		anim.clips["gameover"] = Key("gameover", () => { pauseBtn.SetActive(false); end.SetActive(true); });
	}
}
