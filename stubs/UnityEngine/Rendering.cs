// Stand-in for the Unity engine's rendering parts, drawn nowhere: renderers know their bounds and
// whether they meet the main camera's view; materials, meshes, line renderers and sprites hold the
// values set on them; particle systems play for their duration; Screen's size is set by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Material : Object
	{
		public readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; foreach (var v in source.values) values[v.Key] = v.Value; }
		public void SetFloat(string key, float value) { values[key] = value; }
		public float GetFloat(string key) { return values.TryGetValue(key, out object v) ? (float)v : 0; }
		public void SetVector(string key, Vector4 value) { values[key] = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Bounds bounds;
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
		/// <summary>
		/// Each normal is set to Vector3.back whatever the triangles are. Unity works normals out
		/// from the faces of the triangles that touch each vertex.
		/// </summary>
		public void RecalculateNormals() { normals = vertices.Select(v => Vector3.back).ToArray(); }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = vertices[0], max = vertices[0];
			foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) / 2, max - min);
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity's getter gives this filter its own copy of the shared mesh on first read. This
		/// stub returns the shared mesh itself, so changes reach every filter that shares it.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool ownMaterial;

		// As in the engine, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}

		protected virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }

		public Bounds bounds
		{
			get
			{
				Bounds l = localBounds;
				Vector3 s = transform.lossyScale;
				Vector3 size = new Vector3(Mathf.Abs(l.size.x * s.x), Mathf.Abs(l.size.y * s.y), Mathf.Abs(l.size.z * s.z));
				return new Bounds(transform.TransformPoint(l.center), size);
			}
		}

		public bool isVisible
		{
			get
			{
				Camera cam = Camera.main;
				if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
				Bounds b = bounds;
				Vector3 c = cam.transform.position;
				float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
				return b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		protected override Bounds localBounds { get { return sprite == null ? new Bounds() : sprite.bounds; } }
	}

	public class MeshRenderer : Renderer
	{
		protected override Bounds localBounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf == null || mf.sharedMesh == null) return base.localBounds;
				// The mesh's bounds are recalculated from its vertices on every read, where Unity
				// uses the bounds stored on the mesh.
				mf.sharedMesh.RecalculateBounds();
				return mf.sharedMesh.bounds;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
		Vector3[] positions = new Vector3[2];

		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetPositions(Vector3[] newPositions) { newPositions.CopyTo(positions, 0); }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		float playStart = -1;
		public bool isPlaying { get { return playStart >= 0 && Time.time < playStart + duration; } }
		public void Play() { playStart = Time.time; }
		public void Stop() { playStart = -1; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x - w + 2 * w * position.x / Screen.width, c.y - h + 2 * h * position.y / Screen.height, c.z + position.z);
		}
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static bool fullScreen = true;
	}

	// Gizmos draw nothing here.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
