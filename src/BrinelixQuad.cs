/*
 * Builds a rounded-rectangle mesh centered on the object's origin and gives it the chosen
 * material. CreateQuad works out the corners from size and sets one circle center inside each
 * corner. It collects arc points from CreateArc in clockwise order lb, lt, rt, rb and triangulates
 * that outline, and the gizmo code reuses the stored centers.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (MeshRenderer))]
[RequireComponent (typeof (MeshFilter))]
public class BrinelixQuad : MonoBehaviour {
	public Material material;
	public float cornerRadius;

	public Vector2 size = Vector2.one;

	public MeshFilter mf;
	public MeshRenderer mr;

	Corners corners;

 	/// <summary>
 	/// These centers stay at zero until CreateQuad runs.
 	/// </summary>
 	Vector3 lbCircleCenter;
 	Vector3 ltCircleCenter;
 	Vector3 rtCircleCenter;
 	Vector3 rbCircleCenter;

 	float cornerDeltaAngle = 10;

 	List<Vector3> vertices = new List<Vector3>();

 	public bool createFromStart;
 	public bool drawGizmos;
	// Use this for initialization
	void Start () {
	}
	
	[ContextMenu("Create Quad")]
	public void CreateQuad()
	{
		// Every call installs a fresh mesh and clears the list, so rebuilding never appends to an
		// old outline.
		Mesh m = new Mesh();
		mf.mesh = m;
		vertices.Clear();

		corners = new Corners(
			Vector3.right*-size.x/2f + Vector3.up*-size.y/2f,
			Vector3.right*-size.x/2f + Vector3.up*size.y/2f,
			Vector3.right*size.x/2f + Vector3.up*size.y/2f,
			Vector3.right*size.x/2f + Vector3.up*-size.y/2f
		);

		// Each center sits cornerRadius inward on both axes: size (2,1) with radius 0.25 puts lb
		// (-1,-0.5) at center (-0.75,-0.25).
		lbCircleCenter = new Vector3(corners.lb.x+cornerRadius, corners.lb.y+cornerRadius);
		ltCircleCenter = new Vector3(corners.lt.x+cornerRadius, corners.lt.y-cornerRadius);
		rtCircleCenter = new Vector3(corners.rt.x-cornerRadius, corners.rt.y-cornerRadius);
		rbCircleCenter = new Vector3(corners.rb.x-cornerRadius, corners.rb.y+cornerRadius);


		vertices.AddRange( CreateArc( lbCircleCenter, corners.lb - lbCircleCenter ) );
		vertices.AddRange( CreateArc( ltCircleCenter, corners.lt - ltCircleCenter ) );
		vertices.AddRange( CreateArc( rtCircleCenter, corners.rt - rtCircleCenter ) );
		vertices.AddRange( CreateArc( rbCircleCenter, corners.rb - rbCircleCenter ) );

		Vector2[] uvs = new Vector2[vertices.Count];
		for(int i = 0; i < vertices.Count; i ++)
		{
			// Adding half the size moves the outline's box to run from (0,0) to size, so the UVs
			// span 0 to 1 only when size is (1,1).
			uvs[i] = vertices[i]+(Vector3)this.size/2f;
		}

		//создаем треугольники
		Triangulator tr = new Triangulator();
		tr.AddVertices(vertices.ToArray());
		int[] indices = tr.Triangulate();



		
		m.vertices = vertices.ToArray();
		m.triangles = indices;
		m.uv = uvs;
		m.RecalculateNormals();
		mr.material = material;
	}

	List<Vector3> CreateArc(Vector3 circleCenter,Vector3 dir)
	{
		Vector3 currVec = Vector3.zero;
		float fAngle = 45f*Mathf.Deg2Rad;
		// Rotating the center-to-corner diagonal 45 degrees counterclockwise lines it up with an
		// axis; for lb, (-r,-r) ends up pointing straight down.
		currVec.x = dir.x * Mathf.Cos(fAngle) - dir.y * Mathf.Sin(fAngle);  
		currVec.y = dir.x * Mathf.Sin(fAngle) + dir.y * Mathf.Cos(fAngle);

		currVec = currVec.normalized*cornerRadius;
		currVec = circleCenter + currVec;

		List<Vector3> vec = new List<Vector3>();

		int vertices_count = (int)(90f/cornerDeltaAngle);

		Vector3 newVertex = currVec;

		dir = currVec - circleCenter;
		// The steps run clockwise; with the default 10 degrees, 9 points cover 0 to 80 degrees and
		// the next arc's first point closes the last gap.
		fAngle = -cornerDeltaAngle*Mathf.Deg2Rad;
		for(int i = 0; i < vertices_count; i ++)
		{
			newVertex.x = dir.x * Mathf.Cos(fAngle*i) - dir.y * Mathf.Sin(fAngle*i);  
			newVertex.y = dir.x * Mathf.Sin(fAngle*i) + dir.y * Mathf.Cos(fAngle*i);
			newVertex = newVertex.normalized*cornerRadius;
			newVertex = circleCenter + newVertex;

			vec.Add(newVertex);
		}

		return vec;
	}
	
	void OnDrawGizmos()
	{
		if(drawGizmos)
		{
			Gizmos.color = Color.grey;
			Gizmos.DrawWireCube(transform.position, size);
			Gizmos.color = new Color(0,0,1,0.1f);
			Gizmos.DrawWireSphere(transform.position+lbCircleCenter, cornerRadius);
			Gizmos.DrawWireSphere(transform.position+ltCircleCenter, cornerRadius);
			Gizmos.DrawWireSphere(transform.position+rtCircleCenter, cornerRadius);
			Gizmos.DrawWireSphere(transform.position+rbCircleCenter, cornerRadius);
		}
	}

	struct Corners
	{
		public Vector3 lb;
		public Vector3 lt;
		public Vector3 rt;
		public Vector3 rb;
		public Corners(Vector3 leftBottom, Vector3 leftTop, Vector3 rightTop, Vector3 rightBottom)
		{
			lb = leftBottom;
			lt = leftTop;
			rt = rightTop;
			rb = rightBottom;
		}
	}
}
