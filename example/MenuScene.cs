// The menu scene "game", as its scene file would hold it: the managers kept across scenes, the
// screens with their animators and buttons, and what carries the player's choices into a level.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Kit = Build;

/// <summary>
/// Each screen's visible content hangs under a "UI" child that Fader creates, and its buttons are
/// attached to that child through the out parameter.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// This is the length in seconds of every screen's fadein and fadeout clip, and readyToUse
	/// fires at its end.
	/// </summary>
	const float fade = 0.25f;

	public static void Build()
	{
		// Root puts each manager on its own top-level object named after its type.
		Root<GameStarter>(); Root<Mode>(); Root<MoneyCrates>(); Root<UnlockForAd>();
		IAPShit iap = Root<IAPShit>();
		iap.lowPrice = "$0.99"; iap.midPrice = "$2.99"; iap.removeAdsPrice = "$1.99";
		iap.lowAmount = 100; iap.midAmount = 500;
		SoundManager sound = Root<SoundManager>();
		sound.sfxSource = Kit.Obj("Sfx", sound.transform).Add<AudioSource>();
		sound.musicSource = Kit.Obj("Music", sound.transform).Add<AudioSource>();
		sound.musicSource.clip = Kit.Clip("music");
		sound.musicSource.loop = true;
		sound.musicSource.gameObject.Add<ChangeVolOnSoundSwitch>();
		sound.btnSound = Kit.Clip("btn"); sound.nomoneySound = Kit.Clip("nomoney");
		sound.unlockedSound = Kit.Clip("unlocked"); sound.damageSound = Kit.Clip("damage");
		Root<EscapeButton>();
		Message msg = Root<Message>();
		msg.msgText = Label("Text", msg);
		msg.msgText.gameObject.SetActive(false);
		// The "show" clip activates the text at 0 s and hides it again at 2 s, so a message stays
		// up for two seconds.
		msg.myAnim = Anim(msg.gameObject, ("show", Clip(2).Key(0, () => msg.msgText.gameObject.SetActive(true)).Key(2, () => msg.msgText.gameObject.SetActive(false))));
		// PlayLevelStuff collects the defaults and the "next" buttons that the screens below
		// assign to it.
		PlayLevelStuff stuff = Root<PlayLevelStuff>();

		WelcomeScreen welcome = Root<WelcomeScreen>();
		// Welcome is the only screen built with first true, so it alone starts with fadein.
		welcome.myAnim = Fader(welcome, true, out Transform ui);
		// Method groups bind to this screen instance when Build runs.
		Button("Play", ui, welcome.goNext); Button("Options", ui, welcome.goOptions); Button("Credits", ui, welcome.goCredits);
		Button("GameCenter", ui, welcome.goGameCenter); Button("GooglePlay", ui, welcome.goGooglePlayThing);

		ModeScreen mode = Root<ModeScreen>();
		mode.myAnim = Fader(mode, false, out ui);
		foreach (modeType t in Enum.GetValues(typeof(modeType)))
		{
			string name = t.ToString();
			// The object name is the enum name with its first letter upper-cased, so
			// modeType.single becomes "Single".
			ModeCell cell = Kit.Btn<ModeCell>(char.ToUpper(name[0]) + name.Substring(1), ui, c => c.click());
			cell.myModeType = t; cell.myself = cell; cell.myAnimator = cell.gameObject.Add<Animator>();
			// The single mode's cell becomes the default selection.
			if (t == modeType.single) stuff.defModeCell = cell;
		}
		Button("ModeBack", ui, mode.goBack); Button("ModeNext", ui, mode.goNext);

		CharScreen chars = Root<CharScreen>();
		chars.myAnim = Fader(chars, false, out ui);
		Chooser("Left", ui, true); Chooser("Right", ui, false);
		ShowShopChars charShop = Kit.Btn<ShowShopChars>("CharShop", ui, s => s.click());
		charShop.currAmountText = Label("Crates", charShop);
		charShop.myAnim = Pop(charShop);
		Button("CharBack", ui, chars.goBack);
		stuff.charNextButton = Button("CharNext", ui, chars.goNext);

		LevelSelScreen levels = Root<LevelSelScreen>();
		levels.myAnim = Fader(levels, false, out ui);
		stuff.lvlBorder = Kit.Obj("Border").Add<RectTransform>();
		// The border is made at the top level and then moved under the UI, with false keeping its
		// local values.
		stuff.lvlBorder.SetParent(ui, false);
		for (int i = 0; i < Prefabs.levels.Count; i++)
		{
			// Cells are numbered from 1 in Prefabs.levels order, so the first level's cell is
			// "Level1" and becomes the default.
			LevelCell cell = Kit.Btn<LevelCell>("Level" + (i + 1), ui, c => c.push());
			cell.myLevel = Prefabs.levels[i];
			cell.myBlockImg = Kit.Image("Lock", cell.transform);
			cell.myBlockText = Label("Text", cell.myBlockImg);
			if (i == 0) stuff.defLevelCell = cell;
		}
		ShowShopLevels levelShop = Kit.Btn<ShowShopLevels>("LevelShop", ui, s => s.click());
		levelShop.currAmountText = Label("Crates", levelShop);
		levelShop.myAnim = Pop(levelShop);
		Button("LevelBack", ui, levels.goBack);
		stuff.levelNextButton = Button("LevelNext", ui, levels.goNext);

		ShopScreen shop = Root<ShopScreen>();
		shop.myAnim = Fader(shop, false, out ui);
		shop.shopkeeper = Kit.Obj("ShopKeeper", ui).Add<ShopKeeper>();
		shop.shopkeeper.myAnim = shop.shopkeeper.gameObject.Add<Animator>();
		// The script finds the Text on its own object, the one Kit.Text created.
		PrintCurrCratesAmount crates = Kit.Text("Crates", ui).gameObject.Add<PrintCurrCratesAmount>();
		crates.myText = crates.GetComponent<Text>();
		BuyLowAmountBtn low = Kit.Btn<BuyLowAmountBtn>("BuyLow", ui, b => b.pushStuff());
		low.priceText = Label("Price", low);
		BuyMidAmountBtn mid = Kit.Btn<BuyMidAmountBtn>("BuyMid", ui, b => b.pushStuff());
		mid.priceText = Label("Price", mid);
		Kit.Btn<IAPBtn>("BuyAll", ui, b => b.pushStuff());
		RemoveAdsBtn noAds = Kit.Btn<RemoveAdsBtn>("NoAds", ui, b => b.click());
		noAds.owner = noAds.transform;
		noAds.priceText = Label("Price", noAds);
		Kit.Btn<RestorePurchases>("Restore", ui, b => b.clickme());
		Kit.Btn<GetCoinsForAd>("AdCrates", ui, b => b.click());
		Button("ShopBack", ui, shop.goBack);

		OptionsScreen options = Root<OptionsScreen>();
		options.myAnim = Fader(options, false, out ui);
		SoundsBtn sounds = Kit.Btn<SoundsBtn>("Sounds", ui, b => b.push());
		sounds.onSprite = Kit.Sprite("SoundOn"); sounds.offSprite = Kit.Sprite("SoundOff");
		FullScreenBtn full = Kit.Btn<FullScreenBtn>("FullScreen", ui, b => b.push());
		full.onSprite = Kit.Sprite("FullScreenOn"); full.offSprite = Kit.Sprite("FullScreenOff");
		Button("OptionsBack", ui, options.goBack);

		CreditsScreen credits = Root<CreditsScreen>();
		credits.myAnim = Fader(credits, false, out ui);
		Kit.Btn<GoLink>("Link", ui, g => g.click());
		Button("CreditsBack", ui, credits.goBack);
	}

	// A side's character chooser: portrait, prev/next, and the lock that a tap buys.
	static void Chooser(string side, Transform ui, bool left)
	{
		ChooseChar c = Kit.Image(side + "Portrait", ui).gameObject.Add<ChooseChar>();
		c.isLeft = left;
		c.chars = new List<Character>(Prefabs.characters);
		c.portraitImg = c.GetComponent<Image>();
		// Both lambdas capture c. Prev steps the chooser by -1 and Next by +1.
		c.prevBtn = Button(side + "Prev", ui, () => c.switchChar(-1));
		c.nextBtn = Button(side + "Next", ui, () => c.switchChar(1));
		// The unlock button's image doubles as the lock overlay, and the label goes on top of it.
		c.myBlockImg = Button(side + "Unlock", ui, c.unlockCurrChar);
		c.myBlockText = Label("Text", c.myBlockImg);
	}

	// A screen's animator on its always active object; "fadein" shows its UI and then makes it
	// ready, "fadeout" hides it at its first step, once the UI's scripts have started. Welcome's
	// default state is fadein; the others start fading out.
	static Animator Fader(MonoBehaviour screen, bool first, out Transform ui)
	{
		GameObject content = Kit.Obj("UI", screen.transform).gameObject;
		Animator a = Anim(screen.gameObject,
			("fadein", Clip(fade).Key(0, () => content.SetActive(true)).Event(fade, "readyToUse")),
			("fadeout", Clip(fade).Key(0.01f, () => content.SetActive(false))));
		// Firing the trigger right at build time sets each screen's starting clip.
		a.SetTrigger(first ? "fadein" : "fadeout");
		ui = content.transform;
		return a;
	}

	static Animator Pop(Component c)
	{
		// The element grows to 1.2 times its size at 0 s and returns to normal scale at 0.2 s, the
		// clip's end.
		return Anim(c.gameObject, ("pop", Clip(0.2f).Key(0, () => c.transform.localScale = Vector3.one * 1.2f).Key(0.2f, () => c.transform.localScale = Vector3.one)));
	}

	static Animator Anim(GameObject go, params (string trigger, AnimationClip clip)[] clips)
	{
		Animator a = go.Add<Animator>();
		// Each tuple's trigger name becomes the key its clip is stored under.
		foreach (var c in clips) a.clips[c.trigger] = c.clip;
		return a;
	}

	static AnimationClip Clip(float length) { return new AnimationClip { length = length }; }

	/// <summary>
	/// Each call creates a new object, so calling Root twice with the same T would make two of
	/// them.
	/// </summary>
	static T Root<T>() where T : Component { return Kit.Obj(typeof(T).Name).Add<T>(); }

	static Text Label(string name, Component parent) { return Kit.Text(name, parent.transform); }

	static Image Button(string name, Transform parent, Action click) { return Kit.Button(name, parent, click); }
}
