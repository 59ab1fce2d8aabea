// The prefabs that the menu and the level scenes share: every character and every level. They are
// assets: built once, kept across scenes and only cloned.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	public static List<Character> characters;
	public static List<Level> levels;

	public static void Make()
	{
		Engine.Deferred(() =>
		{
			characters = new List<Character> {
				MakeChar<Soldier>("Soldier", true, 0),
				MakeChar<CryingBaby>("CryingBaby", true, 0),
				MakeChar<Teleporter>("Teleporter", true, 0),
				MakeChar<Character>("Robot", true, 0),
				MakeChar<Character>("Buttman", true, 0),
				MakeChar<Character>("RobinHood", false, 100),
				MakeChar<Character>("Ninja", false, 150),
			};
			levels = new List<Level> { MakeLevel("lvl1", true, 0), MakeLevel("lvl2", false, 60) };
		});
	}

	static Character MakeChar<T>(string name, bool open, int price) where T : Character
	{
		GameObject go = Engine.MakePrefab(Build.Obj(name));
		T ch = go.Add<T>();
		ch.charName = name;
		ch.defUnlock = open;
		ch.price = price;
		ch.portrait = Build.Sprite(name + "Portrait");
		return ch;
	}

	static Level MakeLevel(string name, bool open, int price)
	{
		Level lvl = Engine.MakePrefab(Build.Obj(name)).Add<Level>();
		lvl.lvlName = name;
		lvl.defUnlock = open;
		lvl.price = price;
		lvl.size = new Vector3(16, 9);
		return lvl;
	}
}
