// Stand-in for the Unity engine's Animator. The scene gives it clips: a trigger (or a bool turned
// on) starts its clip, which sets its keyed values at their times and calls its animation events by
// name on the animator's object, as a clip does in the engine; speed scales the clip's time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public List<KeyValuePair<float, Action>> keys = new List<KeyValuePair<float, Action>>();
		public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

		public AnimationClip Key(float time, Action set) { keys.Add(new KeyValuePair<float, Action>(time, set)); return this; }
		public AnimationClip Event(float time, string functionName) { events.Add(new KeyValuePair<float, string>(time, functionName)); return this; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] AnimationClip current;
		[NonSerialized] float clipTime;

		public void SetTrigger(string name) { Play(name); }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			bools[name] = value;
			if (value && !was) Play(name);
		}

		void Play(string name)
		{
			if (!clips.TryGetValue(name, out current)) return;
			clipTime = 0;
			Advance(-1, 0);
		}

		void Advance(float from, float to)
		{
			AnimationClip clip = current;
			foreach (var k in clip.keys.Where(k => k.Key > from && k.Key <= to)) k.Value();
			foreach (var e in clip.events.Where(e => e.Key > from && e.Key <= to).ToList())
				Engine.SendAll(gameObject, e.Value);
		}

		internal static void StepAll(float dt)
		{
			foreach (GameObject go in Engine.objects.ToList())
				if (go.activeInHierarchy && !go.destroyed)
					foreach (Animator a in go.components.OfType<Animator>().ToList())
						if (a.enabled && a.current != null)
						{
							float from = a.clipTime;
							a.clipTime += dt * a.speed;
							a.Advance(from, a.clipTime);
							if (a.clipTime >= a.current.length) a.current = null;
						}
		}
	}
}
