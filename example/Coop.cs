// Coop in a level's scene: the money bank on its platform in the middle, with its coin
// count, and the thief manager; thieves hang over the bank, above a standing player's shot, so a
// player jumps to hit one. The thief and the bank's coin are prefabs, built once as assets.
using UnityEngine;
using static Build;

public static class Coop
{
	static Thief thief;
	static Coin coin;

	public static void Build()
	{
		MoneyBankPlatform platform = Obj("MoneyBankPlatform", null, 0, -3.5f).Add<MoneyBankPlatform>();
		platform.centerPos = new Vector3(0, -1.5f);
		platform.thiefZoneSize = new Vector3(2, 0.6f);
		MoneyBank bank = Obj("MoneyBank", platform.transform, 0, 0.5f).Add<MoneyBank>();
		bank.gameObject.Add<SpriteRenderer>().sprite = Sprite("MoneyBank");
		bank.coinInst = coin;
		bank.textCoinAmount = Text("Coins", bank.transform);
		bank.gameOverField = Text("GameOver", bank.transform);
		ThiefManager manager = Obj("ThiefManager", platform.transform).Add<ThiefManager>();
		manager.thiefInst = thief;
		manager.difficultyCurve = AnimationCurve.Linear(0, 0.1f, 1, 1);
	}

	internal static void MakePrefabs()
	{
		GameObject go = Prefabs.Asset("Thief", 19, 0.8f, 1);
		Prefabs.Box(go, 0.8f, 1);
		thief = go.Add<Thief>();
		thief.myself = thief;
		thief.myDamage = Prefabs.Health(go, 1);
		thief.myRope = go.Add<LineRenderer>();
		thief.anim = Prefabs.Anim(go, "movedown*", "getcash*", "die");
		thief.moveDownCurve = thief.moveUpCurve = AnimationCurve.Linear(0, 0, 1, 1);
		coin = Prefabs.Asset("Coin", 0, 0.3f, 0.3f).Add<Coin>();
	}
}
