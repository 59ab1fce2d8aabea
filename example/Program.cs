// The start: builds the scenes in code, as the engine's scene files would hold them, loads "game",
// runs the frame loop and takes a player's commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Boot();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Boot()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(1);
		Screen.width = 1920;
		Screen.height = 1080;
		// PlayerInput reads the touches after Character and its gun have read the flags, so a bot's
		// flags, set between frames, reach them.
		Engine.executionOrder[typeof(PlayerInput)] = 1;
		Prefabs.Make();
		Engine.scenes["game"] = MenuScene.Build;
		foreach (Level level in Prefabs.levels) { Level l = level; Engine.scenes[l.lvlName] = () => LevelScene.Build(l); }
		Engine.LoadScene("game");
		Wait(1);
	}

	public static void Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "press": Press(w[1]); break;
			case "touch":
				UnityEngine.Input.AddTouch(new Vector2(Num(w[1]), Num(w[2])), w.Length > 3 ? Num(w[3]) : 0);
				Wait(w.Length > 3 ? Num(w[3]) : 0);
				Engine.Step();
				break;
			case "key": UnityEngine.Input.PressKey(w[1]); Engine.Step(); break;
			case "wait": Wait(Num(w[1])); break;
			case "show": Show(); break;
			default: Console.Error.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / Engine.frameStep) && !Engine.quit; i++) Engine.Step();
	}

	// The buttons a tap reaches now: active, and showing their image where they have one.
	static Button[] Pressable()
	{
		return Engine.Find<Button>().Where(b => b.enabled && b.gameObject.activeInHierarchy
			&& (b.GetComponent<Image>() == null || b.GetComponent<Image>().enabled)).ToArray();
	}

	static void Press(string name)
	{
		Button button = Pressable().FirstOrDefault(b => b.name == name);
		if (button == null) { Console.Error.WriteLine("no button to press: " + name); return; }
		button.onClick.Invoke();
		Engine.Step();
	}

	static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	static void Show()
	{
		foreach (Text text in Engine.Find<Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy && t.text != ""))
			Console.WriteLine(Path(text.transform) + ": " + text.text.Replace("\n", " "));
		foreach (Image image in Engine.Find<Image>().Where(i => i.enabled && i.gameObject.activeInHierarchy && i.sprite != null))
			Console.WriteLine(Path(image.transform) + ": [" + image.sprite.name + "]");
		Console.WriteLine("buttons: " + string.Join(" ", Pressable().Select(b => b.name)));
	}
}
