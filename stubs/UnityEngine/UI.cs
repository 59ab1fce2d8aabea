// Stand-in for the Unity engine's UI: RectTransform, Text, Image and Button, drawn nowhere; a
// Button's onClick is what a tap on it calls (the host's "press").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RectTransform : Transform { }
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		List<Action> calls = new List<Action>();
		public void AddListener(Action call) { calls.Add(call); }
		public void Invoke() { foreach (Action call in calls.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
