// Stand-in for the Unity engine's player loop, Time and SceneManager. The host (the start
// program or a test) registers scenes by name, builds objects in code and calls Engine.Step to
// advance one frame of a fixed step: FixedUpdate and physics, Start, Update, coroutines and
// Invoke, animators, LateUpdate, then the frame's Destroy calls and scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameTime, fixedTimeNow;
		internal static bool inFixed;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return inFixed ? fixedTimeNow : frameTime; } }
		public static float fixedTime { get { return fixedTimeNow; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : Engine.frameStep; } }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	public static class Engine
	{
		// Host settings: the frame's step, the scenes by name, the update order of scripts by type
		// (the engine's script execution order; lower first) and whether script exceptions stop the host.
		public static float frameStep = 0.02f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		public static bool rethrow;
		public static bool quit;
		public static string loadedScene;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string sceneToLoad;
		internal static bool deferring;
		static int frameCount;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// Forgets every object and the time: a fresh start for the next run or test.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) go.DestroyNow();
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			scenes.Clear(); executionOrder.Clear();
			sceneToLoad = null; quit = false;
			Time.frameTime = Time.fixedTimeNow = 0;
			Input.Clear();
			loadedScene = null;
			// As a new run of the program: the scripts' static fields (instances, flags) start at their defaults.
			foreach (Type t in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
				.SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}

		// Marks an object tree as an asset (a prefab): not in the scene, never updated, only cloned.
		public static GameObject MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			go.kept = true;
			return go;
		}

		// The live scene's components of a type, as the host looks them up.
		public static T[] Find<T>()
		{
			return objects.Where(o => !o.destroyed && !o.transform.root.gameObject.isPrefab).SelectMany(o => o.components.OfType<T>()).ToArray();
		}

		// Builds objects as a scene load does: Awake and OnEnable run once all are built and wired.
		public static void Deferred(Action build)
		{
			if (deferring) { build(); return; }
			int first = objects.Count;
			deferring = true;
			try { build(); }
			finally { deferring = false; }
			List<GameObject> built = objects.Skip(first).ToList();
			foreach (GameObject go in built) go.awoken = true;
			foreach (GameObject go in built)
				if (!go.destroyed && go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Awaken(c);
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) if (!go.transform.root.gameObject.kept) go.DestroyNow();
			coroutines.RemoveAll(co => co.owner.destroyed);
			loadedScene = name;
			Deferred(scenes[name]);
			FlushDestroyed();
		}

		public static void Step()
		{
			frameCount++;
			Time.frameTime += frameStep;
			foreach (Behaviour b in Live())
				if (!b.started && b.enabled) { b.started = true; Send(b, "Start"); }
			while (Time.fixedTimeNow + Time.fixedDeltaTime <= Time.frameTime + 1e-4f)
			{
				Time.fixedTimeNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				Call("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				ResumeAll(w => w is WaitForFixedUpdate);
				Time.inFixed = false;
			}
			Call("Update");
			ResumeAll(w => w == null || w is WWW || (w is float at && at <= Time.time + 1e-4f) || (w is Coroutine c && c.done));
			foreach (var inv in invokes.Where(i => i.Key <= Time.time + 1e-4f).ToList()) { invokes.Remove(inv); Run(inv.Value); }
			Animator.StepAll(frameStep);
			Call("LateUpdate");
			Input.EndFrame();
			FlushDestroyed();
			if (sceneToLoad != null) { string s = sceneToLoad; sceneToLoad = null; LoadScene(s); }
		}

		static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (!o.destroyed) o.DestroyNow();
			}
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(co => co.done || co.owner.destroyed);
		}

		static IEnumerable<Behaviour> Live()
		{
			var order = behaviours.Where(b => b.awoken && !b.destroyed && b is MonoBehaviour)
				.OrderBy(b => executionOrder.TryGetValue(b.GetType(), out int o) ? o : 0).ToList();
			foreach (Behaviour b in order)
				if (!b.destroyed && b.gameObject.activeInHierarchy) yield return b;
		}

		static void Call(string method)
		{
			foreach (Behaviour b in Live()) if (b.enabled && b.started) Send(b, method);
		}

		static void ResumeAll(Func<object, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.yieldedAt < frameCount && ready(co.waitFor)) Resume(co);
		}

		internal static void Resume(Coroutine co)
		{
			co.waitFor = null;
			while (!co.done)
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
				IEnumerator top = co.stack.Peek();
				bool more = false;
				Run(() => more = top.MoveNext());
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitFor = cur is WaitForSeconds w ? (object)(Time.time + w.seconds) : cur;
				co.yieldedAt = frameCount;
				return;
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (!go.awoken) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour b)
				{
					if (nowActive && !b.awoken) Awaken(b);
					else if (b.awoken && b.enabled) Send(b, nowActive ? "OnEnable" : "OnDisable");
				}
			if (!nowActive) foreach (Coroutine co in coroutines) if (co.owner.gameObject == go) co.done = true;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
		}

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		// Sends a message to every script on the object, as animation events and trigger messages go.
		internal static void SendAll(GameObject go, string method, object arg = null)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Send(c, method, arg);
		}

		// Calls a message by name, as the engine does: private or inherited, with no or one argument.
		internal static void Send(Component target, string method, object arg = null)
		{
			string key = target.GetType().FullName + "." + method;
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(Object); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m != null) Run(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }));
		}

		static void Run(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				if (rethrow) throw new Exception(e.Message, e);
				Console.Error.WriteLine(e);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
	}
}
