// The parts: moving and landing (MoveController), sprite clips (SimpleAnimator), the screen flash
// (ColorScreen), the triangulator's winding, the "Create Quad" tools, the controls legend and the
// laser beam's mouse control. Each builds its few objects in code and steps frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every fact but the last skips the menu and builds its objects by hand. Fresh runs first so each
/// fact starts on an empty engine with fixed 0.02 s frames.
/// </summary>
public class PartsTests
{
	/// <summary>
	/// Setting frameStep and fixedDeltaTime to the same 0.02 s makes one Step one physics tick.
	/// </summary>
	static void Fresh() { Engine.Reset(); Engine.rethrow = true; Engine.frameStep = Time.fixedDeltaTime = 0.02f; }
	/// <summary>
	/// Frames are counted by rounding rather than truncating, so Steps(0.16f) runs 8 frames even if
	/// 0.16 / 0.02 comes out just under 8.
	/// </summary>
	static void Steps(float seconds) { for (int i = 0; i < Mathf.RoundToInt(seconds / Engine.frameStep); i++) Engine.Step(); }

	// Twice the signed area of each triangle in the xy-plane: negative when it runs clockwise.
	static float[] Areas(Vector3[] v, int[] t)
	{
		return Enumerable.Range(0, t.Length / 3).Select(i =>
		{
			// b and c are edges from the first corner, and the return value is the z of their
			// cross product. For example, (0,0), (1,0), (0,1) gives 1*1 - 0*0 = 1,
			// counterclockwise.
			Vector3 a = v[t[3 * i]], b = v[t[3 * i + 1]] - a, c = v[t[3 * i + 2]] - a;
			return b.x * c.y - b.y * c.x;
		}).ToArray();
	}

	static GameObject MeshObject(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static BrinelixQuad Rounded(GameObject go)
	{
		BrinelixQuad q = go.AddComponent<BrinelixQuad>();
		q.mf = go.GetComponent<MeshFilter>();
		q.mr = go.GetComponent<MeshRenderer>();
		return q;
	}

	[Fact]
	public void BodyFallsLandsStandsAndJumpsBack()
	{
		Fresh();
		BoxCollider2D ground = null;
		MoveController mc = null;
		Engine.Deferred(() =>
		{
			ground = new GameObject("ground") { layer = 8 }.AddComponent<BoxCollider2D>();
			ground.size = new Vector2(10, 1);
			GameObject body = new GameObject("body");
			body.transform.position = new Vector3(0, 3);
			body.AddComponent<BoxCollider2D>();
			mc = body.AddComponent<MoveController>();
			// The mask holds only layer 8, the ground's layer, so the body collides with the
			// ground and nothing else.
			mc.collisionMask = 1 << 8;
		});
		Vector3 v = Vector3.zero;
		float top = 0;
		Action run = () =>
		{
			// as Character does: move by the velocity, stop on ground, fall under gravity otherwise
			Engine.Step();
			mc.moveDeltaPosition(v * Time.deltaTime);
			// Gravity here is 20 units/s², and standing on ground zeroes the vertical speed so it
			// does not build up.
			v.y = mc.collisions.below ? 0 : v.y - 20 * Time.deltaTime;
			top = Math.Max(top, mc.transform.position.y);
		};
		for (int i = 0; i < 10; i++) run();
		Assert.False(mc.collisions.below);
		// Each 0.02 s frame adds -0.4 to the speed, so after 10 frames the drop is 0.02 × 0.4 ×
		// (0+1+…+9) = 0.36 and y is near 2.64.
		Assert.InRange(mc.transform.position.y, 1.5f, 2.8f);
		for (int i = 0; i < 40; i++) run();
		for (int i = 0; i < 10; i++)
		{
			run();
			Assert.True(mc.collisions.below);
			Assert.Same(ground, mc.collisions.hitInfo.collider);
			// The ground box is one unit tall and centred at 0, so its top is at 0.5 and the body
			// rests with its centre at 1.
			Assert.Equal(1, mc.transform.position.y, 3);
		}
		// A jump speed of 8 against gravity 20 peaks 8² / 40 = 1.6 above y 1, about 2.6, which the
		// frame-by-frame sum keeps within 2.4–2.7.
		v.y = 8;
		top = 0;
		run();
		Assert.False(mc.collisions.below);
		for (int i = 0; i < 60; i++) run();
		Assert.InRange(top, 2.4f, 2.7f);
		Assert.True(mc.collisions.below);
		Assert.Equal(1, mc.transform.position.y, 3);
	}

	[Fact]
	public void ClipEndsOnceAndAHandlerChainsTheNextLoopNeverEnds()
	{
		Fresh();
		Sprite[] f = Enumerable.Range(0, 5).Select(i => new Sprite()).ToArray();
		SimpleAnimator a = null;
		Engine.Deferred(() =>
		{
			GameObject go = new GameObject("anim");
			a = go.AddComponent<SimpleAnimator>();
			a.spriteRenderer = go.AddComponent<SpriteRenderer>();
			// At 10 frames a second each frame lasts 0.1 s, so "once" ends after 0.3 s.
			a.animations.Add(new SimpleAnimator.Anim { name = "once", framesPerSec = 10, frames = new[] { f[0], f[1], f[2] } });
			a.animations.Add(new SimpleAnimator.Anim { name = "loop", framesPerSec = 10, loop = true, frames = new[] { f[3], f[4] } });
		});
		int ends = 0;
		Action chain = null;
		// The chaining handler removes itself before playing "loop", so it acts only on the first
		// end; the counting handler stays.
		chain = () => { a.finishedAnim -= chain; a.Play("loop"); };
		a.finishedAnim += () => ends++;
		a.finishedAnim += chain;
		a.Play("once");
		Assert.True(a.IsCurrentAnim("once"));
		Assert.Same(f[0], a.spriteRenderer.sprite);
		// 0.16 s falls inside the second frame, and 0.28 s is still in the third with no end yet.
		// At 0.32 s, past 0.3, the end fires once and "loop" starts at f[3].
		Steps(0.16f);
		Assert.Same(f[1], a.spriteRenderer.sprite);
		Steps(0.12f);
		Assert.Equal(0, ends);
		Assert.Same(f[2], a.spriteRenderer.sprite);
		Steps(0.04f);
		Assert.Equal(1, ends);
		Assert.True(a.IsCurrentAnim("loop") && !a.IsCurrentAnim("once"));
		Assert.Same(f[3], a.spriteRenderer.sprite);
		HashSet<Sprite> shown = new HashSet<Sprite>();
		for (int i = 0; i < 100; i++) { Engine.Step(); shown.Add(a.spriteRenderer.sprite); }
		Assert.Equal(new[] { f[3], f[4] }, shown.OrderBy(s => Array.IndexOf(f, s)));
		Assert.Equal(1, ends);
		a.Play("once");
		// Played again without the chain, "once" ends a second time and holds its last sprite.
		Steps(1);
		Assert.Equal(2, ends);
		Assert.Same(f[2], a.spriteRenderer.sprite);
		a.Stop();
		Assert.False(a.IsCurrentAnim("once"));
	}

	[Fact]
	public void FlashShowsTheColourThenClears()
	{
		Fresh();
		Image img = null;
		Engine.Deferred(() =>
		{
			GameObject go = new GameObject("flash");
			img = go.AddComponent<ColorScreen>().image = go.AddComponent<Image>();
		});
		Color c = new Color(1, 1, 1, 0.05f);
		// With fading, alpha falls from 0.05 to 0 over 0.15 s. At 0.08 s a linear fade gives about
		// 0.023, inside the checked range, and the clear keeps the rgb.
		ColorScreen.inst.MakeColor(c, 0.15f, true);
		Assert.Equal(c, img.color);
		Steps(0.08f);
		Assert.InRange(img.color.a, 0.005f, 0.04f);
		Steps(0.1f);
		Assert.Equal(new Color(1, 1, 1, 0), img.color);
		// without fading the colour holds until the time is up
		ColorScreen.inst.MakeColor(Color.red, 0.15f, false);
		Steps(0.1f);
		Assert.Equal(Color.red, img.color);
		Steps(0.1f);
		Assert.Equal(new Color(1, 0, 0, 0), img.color);
	}

	[Fact]
	public async Task OutlinesComeOutAsClockwiseTriangles()
	{
		Fresh();
		// The outline runs counterclockwise around a parallelogram of base 1 and height 2. The two
		// triangles' doubled areas add to -4 only if both come out clockwise.
		Vector3[] outline = { new Vector3(0, 0), new Vector3(1, 0), new Vector3(3, 2), new Vector3(2, 2) };
		Triangulator tr = new Triangulator();
		tr.AddVertices(outline);
		Task<int[]> job = Task.Run(() => tr.Triangulate());
		// The triangulation runs on a task raced against a 5 s delay. If it hangs, WhenAny returns
		// the delay and Assert.Same fails instead of blocking.
		Assert.Same(job, await Task.WhenAny(job, Task.Delay(5000)));
		float[] areas = Areas(outline, await job);
		Assert.Equal(2, areas.Length);
		Assert.All(areas, x => Assert.True(x < 0));
		Assert.Equal(-4, areas.Sum(), 3);

		// BrinelixQuad: the rounded rectangle of its size, 9 points a corner, uv across the size
		BrinelixQuad q = null;
		Engine.Deferred(() => q = Rounded(MeshObject("rounded")));
		q.size = new Vector2(2, 1);
		q.cornerRadius = 0.25f;
		q.CreateQuad();
		Mesh m = q.mf.mesh;
		areas = Areas(m.vertices, m.triangles);
		// Four corners of 9 points give 36 vertices, and a polygon of 36 vertices splits into 34
		// triangles.
		Assert.Equal(36 - 2, areas.Length);
		Assert.All(areas, x => Assert.True(x < 0));
		// With r at 0.25, the exact rounded rectangle has area 2 − (4 − π)r², about 1.946. Points
		// on the arcs cut a little more off each corner, but no more than a square's r², about
		// 0.0625, so the area lands between 1.9375 and 1.946.
		Assert.InRange(-areas.Sum() / 2, 2 - 0.25f * 0.25f, 2 - (4 - Mathf.PI) * 0.25f * 0.25f);
		m.RecalculateBounds();
		Assert.True(m.bounds.size == new Vector3(2, 1) && m.bounds.center == Vector3.zero);
		// The uv is each vertex shifted by half the size, (1, 0.5), so it runs from 0 to 2 across
		// and 0 to 1 up.
		Assert.All(Enumerable.Range(0, 36), i => Assert.True((Vector3)m.uv[i] == m.vertices[i] + new Vector3(1, 0.5f)));
	}

	[Fact]
	public void CreateQuadToolsBuildMeshesFromSizeAndResolution()
	{
		Fresh();
		Material mat = new Material();
		CreateQuad plain = null;
		QuadPixelDensity dense = null;
		CreateSlicedQuad sliced = null;
		Engine.Deferred(() =>
		{
			plain = MeshObject("quad").AddComponent<CreateQuad>();
			dense = MeshObject("density").AddComponent<QuadPixelDensity>();
			sliced = MeshObject("sliced").AddComponent<CreateSlicedQuad>();
		});
		foreach (CreateQuad q in new[] { plain, dense })
		{
			q.mf = q.GetComponent<MeshFilter>();
			q.mr = q.GetComponent<MeshRenderer>();
			q.mat = mat;
			q.size = new Vector3(2, 3);
			q.create();
			// Both tools make the same centred quad, with corners going clockwise from bottom
			// left, split into two triangles along the diagonal 0–2.
			Assert.Equal(new[] { new Vector3(-1, -1.5f), new Vector3(-1, 1.5f), new Vector3(1, 1.5f), new Vector3(1, -1.5f) }, q.mf.mesh.vertices);
			Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, q.mf.mesh.triangles);
			Assert.Same(mat, q.mr.sharedMaterial);
		}
		// uv: one per unit for CreateQuad; one per 64 pixels at 32 pixels a unit for QuadPixelDensity
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 3), new Vector2(2, 3), new Vector2(2, 0) }, plain.mf.mesh.uv);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1.5f), new Vector2(1, 1.5f), new Vector2(1, 0) }, dense.mf.mesh.uv);

		// CreateSlicedQuad: a resX by resY grid over the unit square, rebuilt in its shared mesh
		sliced.mf = sliced.GetComponent<MeshFilter>();
		sliced.mr = sliced.GetComponent<MeshRenderer>();
		// create rebuilds the mesh already held in sharedMesh rather than replacing it, as the
		// Assert.Same below checks.
		Mesh shared = sliced.mf.sharedMesh = new Mesh();
		sliced.resX = 3;
		sliced.create();
		Assert.Same(shared, sliced.mf.sharedMesh);
		// With resX at 3 and resY left as it is, the grid has 3 points a row in 2 rows. Each cell
		// becomes two triangles, such as (3,1,0) and (3,4,1) for the left cell.
		Assert.Equal(new[] { new Vector3(-0.5f, -0.5f), new Vector3(0, -0.5f), new Vector3(0.5f, -0.5f), new Vector3(-0.5f, 0.5f), new Vector3(0, 0.5f), new Vector3(0.5f, 0.5f) }, shared.vertices);
		Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(1, 1) }, shared.uv);
		Assert.Equal(new[] { 3, 1, 0, 3, 4, 1, 4, 2, 1, 4, 5, 2 }, shared.triangles);
	}

	[Fact]
	public void LegendShowsItsHintThenShrinksAway()
	{
		Fresh();
		ControlsLegend l = null;
		Engine.Deferred(() =>
		{
			l = new GameObject("legend").AddComponent<ControlsLegend>();
			l.quad = Rounded(MeshObject("quad"));
			l.quad.cornerRadius = 0.1f;
			l.sprRend = new GameObject("hint").AddComponent<SpriteRenderer>();
			l.quad.transform.SetParent(l.transform);
			l.sprRend.transform.SetParent(l.transform);
			l.hideCurve = AnimationCurve.Linear(0, 1, 1, 0);
		});
		Engine.Step();
		Sprite hint = new Sprite();
		// init places the legend at its position, builds the quad at the given size of 3 by 1, and
		// shows the hint sprite.
		l.init(new Vector3(1, 2), new Vector3(3, 1), hint);
		Assert.Same(hint, l.sprRend.sprite);
		Assert.True(l.transform.position == new Vector3(1, 2));
		Mesh m = l.quad.mf.mesh;
		m.RecalculateBounds();
		Assert.True(m.bounds.size == new Vector3(3, 1));
		l.hide();
		Steps(0.1f);
		// At 0.1 s after hide the scale is still 1, so shrinking begins after a pause. By 0.6 s it
		// is between 0.3 and 0.8, and by 1.2 s the legend and its hint are destroyed.
		Assert.Equal(1, l.transform.localScale.x, 3);
		Steps(0.5f);
		Assert.InRange(l.transform.localScale.x, 0.3f, 0.8f);
		Steps(0.6f);
		// Both comparisons use the engine's destroyed-object equality, so a destroyed component
		// equals null though the variable still holds it.
		Assert.True(l == null && l.sprRend == null);
	}

	[Fact]
	public void MouseDownWakesTheBeamMouseUpEndsIt()
	{
		Play.Boot();
		// This follows the same menu path as Enter in LevelTests and ends 3.5 s after both players
		// join, so the countdown is over.
		Play.Do("press Play", "wait 0.5", "press Pvp", "press ModeNext", "wait 0.5", "press CharNext", "wait 0.5", "press LevelNext",
			"wait 0.5", "key Jump01", "key Jump02", "wait 3.5");
		LaserBeam beam = UnityEngine.Object.Instantiate(UltraEventCreator.inst.useUltraInst.laserBeamInst);
		new GameObject("control").AddComponent<LaserBeamControl>().beam = beam;
		beam.init(GameRound.inst.rightSpawner, 2, true);
		Material mat = beam.GetComponent<MeshRenderer>().material;
		Play.Do("wait 0.5");
		// The material's _OffsetValue follows Time.time, and the beam starts wide, above 0.2.
		Assert.Equal(Time.time, mat.GetFloat("_OffsetValue"));
		Assert.True(mat.GetFloat("_Width") > 0.2f);
		Input.AddTouch(new Vector2(960, 540), 0.3f);
		Play.Do("wait 0.1");
		// Within 0.1 s of the touch the width is down to 0.01–0.1. The beam still exists at 0.2 s
		// and is destroyed by 0.4 s.
		Assert.InRange(mat.GetFloat("_Width"), 0.01f, 0.1f);
		Play.Do("wait 0.1");
		Assert.False(beam == null);
		Play.Do("wait 0.2");
		Assert.True(beam == null);
	}
}
