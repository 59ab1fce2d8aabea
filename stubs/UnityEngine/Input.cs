// Stand-in for the Unity engine's Input, fed by the host: fingers put on the screen (a touch also
// counts as mouse button 0, as on a phone) and keys or input buttons that go down for one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Finger { public Touch touch; public float liftAt; }
		static readonly List<Finger> fingers = new List<Finger>();
		static readonly HashSet<string> down = new HashSet<string>();

		public static Touch[] touches { get { return fingers.Select(f => f.touch).ToArray(); } }

		// Host: a finger goes down at a screen pixel this frame and lifts after holdSeconds.
		public static void AddTouch(Vector2 position, float holdSeconds)
		{
			fingers.Add(new Finger { touch = new Touch { position = position, phase = TouchPhase.Began }, liftAt = Time.time + holdSeconds });
		}

		// Host: a key (its KeyCode name) or an input button goes down for this frame.
		public static void PressKey(string name) { down.Add(name); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && fingers.Any(f => f.touch.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && fingers.Any(f => f.touch.phase == TouchPhase.Ended); }

		internal static void EndFrame()
		{
			down.Clear();
			fingers.RemoveAll(f => f.touch.phase == TouchPhase.Ended);
			foreach (Finger f in fingers)
				f.touch.phase = Time.time + 1e-4f >= f.liftAt ? TouchPhase.Ended : TouchPhase.Stationary;
		}

		internal static void Clear() { fingers.Clear(); down.Clear(); }
	}
}
