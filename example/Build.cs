// The start's building blocks: objects, components and blank placeholder art, as a scene holds them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, int layer = 0, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { layer = layer, tag = tag };
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static Sprite Sprite(string name, float w = 1, float h = 1) { return new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(w, h, 0)) }; }
	public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	public static Material Mat(string name) { return new Material { name = name }; }

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent).Add<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent)
	{
		return Obj(name, parent).Add<Image>();
	}

	// A UI button: its image and what a tap on it calls, as the inspector's onClick list holds it.
	public static Image Button(string name, Transform parent, Action onClick)
	{
		Image img = Image(name, parent);
		img.gameObject.Add<Button>().onClick.AddListener(() => onClick());
		return img;
	}

	// A button whose script sits on its own object, as the onClick list names it.
	public static T Btn<T>(string name, Transform parent, Action<T> click) where T : Component
	{
		T script = null;
		script = Button(name, parent, () => click(script)).gameObject.Add<T>();
		return script;
	}
}
