// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with Instantiate's cloning, deferred Destroy and the life-cycle
// messages the engine sends by name. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		public string name { get; set; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return (this is Component c ? c.name : name) + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
		}

		/// <summary>
		/// Unity ignores a GameObject that is not a scene root and only logs a warning. This stub
		/// instead marks the root of that object's tree as kept, so the whole tree is treated as
		/// kept.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool kept, isPrefab, awoken;
		bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			awoken = !Engine.deferring;
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !isPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			// Adding a second Transform replaces the one in slot 0 here. The replaced Transform
			// keeps the parent and child links, so the object loses them. Unity refuses to add a
			// second Transform and returns null.
			if (c is Transform && components.Count > 0) { components[0] = c; return c; }
			components.Add(c);
			if (c is Behaviour b) Engine.behaviours.Add(b);
			if (awoken && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy && !o.destroyed);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Engine.ActivationChanged(this, false);
			active = false;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			transform.SetParent(null);
			foreach (Component c in components.ToArray()) if (c is Behaviour b && b.awoken) Engine.Send(b, "OnDestroy");
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public new string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }

		internal override void DestroyNow()
		{
			if (this is Behaviour b && b.enabled && go.activeInHierarchy) Engine.Send(b, "OnDisable");
			destroyed = true;
			go.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool awoken, started;
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly MonoBehaviour owner;
		internal object waitFor;
		internal int yieldedAt;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Unity refuses to start a coroutine on a behaviour whose object is inactive and logs an
		/// error. This stub starts it whatever the object's state.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Engine.coroutines.Add(co);
			Engine.Resume(co);
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in Engine.coroutines) if (co.stack.Contains(routine)) co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => { if (this) Engine.Send(this, methodName); }));
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTr;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTr; } set { SetParent(value); } }
		public Transform root { get { return parentTr == null ? this : parentTr.root; } }

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.TransformPoint(localPosition); }
			set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRotation : parentTr.rotation * localRotation; }
			set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { return parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale); }
		}
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentTr) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentTr != null) parentTr.children.Remove(this);
			parentTr = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
		}
	}

	// Instantiate's copy, as the engine's serializer makes it: the whole tree of the original's
	// object, with public and [SerializeField] fields (all fields of the engine's own components)
	// copied, lists and arrays fresh, and references into the tree pointed at the copy.
	static class Cloner
	{
		public static Object Clone(Object original, Action<Transform> place)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			Engine.Deferred(() =>
			{
				copy = CopyTree(srcRoot, map);
				copy.name = srcRoot.name + "(Clone)";
				foreach (var pair in map.ToList()) CopyFields(pair.Key, pair.Value, map);
				place?.Invoke(copy.transform);
			});
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components.Skip(1)) map[c] = dst.AddComponent(c.GetType());
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(dst.transform, false);
			if (!src.activeSelf) dst.SetActive(false);
			return dst;
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
						yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object) return map.TryGetValue(v, out object mapped) ? mapped : v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			// Unity's serializer does not save dictionaries, so a Unity clone keeps whatever the
			// field's initializer made. This stub builds a new dictionary of the same type
			// instead: keys are shared and values pass through CopyValue.
			if (v is IDictionary dict)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (v.GetType().IsValueType) return v;
			if (v.GetType().IsSerializable || v.GetType().Assembly == typeof(Object).Assembly)
			{
				object copy = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}
	}
}
