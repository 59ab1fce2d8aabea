/*
 * Splits a polygon outline of xy points into mesh triangle indices by ear clipping. AddVertices
 * must run first, because it rebuilds the point list and the index ring. MakeTriangles shrinks
 * that ring one ear at a time, appending three indices per ear. TriangulationProcess runs the same
 * loop as a coroutine that draws each step, and sortVerticesCW orders points by angle around a
 * pivot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class Triangulator{
	private List<Vector3> vertices;
	private List<int> indices;
	private List<int> triangles;

	public Triangulator(){}

	public void AddVertices( Vector3[] verts){
		vertices = new List<Vector3>();
		indices = new List<int>();
		triangles = new List<int>();
		for (int i = 0; i<verts.Length; i++){
			vertices.Add(verts[i]);
			indices.Add(i);
		}
	}
	public int[] Triangulate(){
		// Exactly three points are returned in input order, without the winding adjustment
		// MakeTriangles applies.
		if (indices.Count==3) {return new int[3] {indices[0], indices[1], indices[2]};}
		MakeTriangles();
		return triangles.ToArray();
	}

		/// <summary>
		/// Consecutive ring entries A, B, C form an ear when no polygon point lies inside them and
		/// their turn matches the orientation flag; B then leaves the ring. When ccw is true each
		/// ear is written as C, B, A, otherwise as A, B, C, so every triangle comes out clockwise
		/// in the xy-plane with y up.
		/// </summary>
		private void MakeTriangles(){
			bool ccw = IsPolygonCCW();
			int i = 0;
			while(indices.Count > 2) {
				int vertA = indices[i % indices.Count];
				int vertB = indices[(i+1) % indices.Count];
				int vertC = indices[(i+2) % indices.Count];
				if (indices.Count == 3){
					triangles.Add(ccw?vertC:vertA); triangles.Add(vertB); triangles.Add(ccw?vertA:vertC);
					break;
				}
				if (!ContainVertices(vertices[vertA], vertices[vertB], vertices[vertC])&&IsTriangleCW(vertices[vertA], vertices[vertB], vertices[vertC])==ccw){
					triangles.Add(ccw?vertC:vertA); triangles.Add(vertB); triangles.Add(ccw?vertA:vertC);
					indices.RemoveAt((i+1) % indices.Count);
				}
				i++;
			}
		}
		/// <summary>
		/// Runs the MakeTriangles loop one step per delayTime seconds and edits the passed list
		/// directly. It draws the ring scaled 0.9 toward the origin and the candidate's edges, and
		/// at the end draws consecutive triangle entries in magenta for 10 s.
		/// </summary>
		IEnumerator TriangulationProcess(List<int> inds, List<Vector3> verts){
			bool ccwDir = IsPolygonCCW();
			float delayTime = 1f;
			for (int i = 0; inds.Count>2; i++){
				int vertA = inds[i % inds.Count];
				int vertB = inds[(i+1) % inds.Count];
				int vertC = inds[(i+2) % inds.Count];
				if (inds.Count == 3){
					triangles.Add(ccwDir?vertC:vertA); triangles.Add(vertB); triangles.Add(ccwDir?vertA:vertC);
					break;
				}
				for (int a = 0; a<inds.Count; a++){
					Debug.DrawLine(verts[inds[a]]*0.9f, verts[inds[(a+1)%inds.Count]]*0.9f, Color.green, delayTime);
				}
				Debug.DrawLine(verts[vertA], verts[vertB], Color.red, delayTime);
				Debug.DrawLine(verts[vertB], verts[vertC], Color.blue, delayTime);
				Debug.DrawLine(verts[vertC], verts[vertA], Color.yellow, delayTime);
				if (!ContainVertices(verts[vertA], verts[vertB], verts[vertC])&&IsTriangleCW(verts[vertA], verts[vertB], verts[vertC])==ccwDir){
					triangles.Add(ccwDir?vertC:vertA); triangles.Add(vertB); triangles.Add(ccwDir?vertA:vertC);
					inds.RemoveAt((i+1)%inds.Count);
				}
				yield return new WaitForSeconds(delayTime);
			}
			for (int i = 0; i<triangles.Count; i++){
				Debug.DrawLine(vertices[triangles[i]], vertices[triangles[(i+1) % triangles.Count]], Color.magenta, 10f);
			}
		yield return null;
		}

		/// <summary>
		/// Two points are on the same side of line v1v2 when the cross products of the edge with
		/// their offsets point the same way; a point on the line counts as the same side.
		/// </summary>
		private bool PointsOnSameSide(Vector3 p1, Vector3 p2, Vector3 v1, Vector3 v2){
			Vector3 cp1 = Vector3.Cross(v2-v1, p1-v1);
			Vector3 cp2 = Vector3.Cross(v2-v1, p2-v1);
			return Vector3.Dot(cp1, cp2) >= 0;
		}

		/// <summary>
		/// A point is inside when it sits on the same side of every edge as the opposite corner, so
		/// points on an edge count as inside.
		/// </summary>
		private bool PointInTriangle(Vector3 pt, Vector3 v1, Vector3 v2, Vector3 v3){
			return PointsOnSameSide(pt, v1, v2, v3) && PointsOnSameSide(pt, v2, v1, v3) && PointsOnSameSide(pt, v3, v1, v2);
		}

		/// <summary>
		/// Returns twice the signed xy area of p1, p2, p3, which is positive when they run
		/// counterclockwise.
		/// </summary>
		private float PointInTriangleSign(Vector3 p1, Vector3 p2, Vector3 p3){
		    return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
		}

	/// <summary>
	/// Every original point is tested, clipped ones included. Points equal to a corner under
	/// Vector3's approximate equality are skipped.
	/// </summary>
	private bool ContainVertices(Vector3 a, Vector3 b, Vector3 c){
		for (int i = 0; i<vertices.Count; i++){
			if (vertices[i] != a && vertices[i] != b && vertices[i] != c){
				if (PointInTriangle(vertices[i], a, b, c)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Takes the z of (b-a)×(b-c). It returns true when the turn is counterclockwise with y up,
	/// false otherwise: (0,0),(1,0),(1,1) gives -1 and true, and collinear points give false.
	/// </summary>
	private bool IsTriangleCW(Vector3 a, Vector3 b, Vector3 c){
		Vector3 BA = b-a;
		Vector3 BC = b-c;
		float pr = (BA.x*BC.y-BA.y*BC.x);
		if (pr>0) return false;
		if (pr<0) return true;
		if (pr==0) return false;
		return false;
	}

	/// <summary>
	/// Sums (x2-x1)·(y2+y1) over every outline edge and returns true when the total is negative.
	/// </summary>
	private bool IsPolygonCCW(){
		float sum = 0;
		for (int i = 0; i<vertices.Count; i++){
			Vector3 v1 = vertices[i];
			Vector3 v2 = vertices[(i+1)%vertices.Count];
			sum += (v2.x-v1.x)*(v2.y+v1.y);
		}
		return sum<0;
	}

	public void Clear(){
		vertices.Clear();
		triangles.Clear();
		indices.Clear();
	}

	/// <summary>
	/// Bubble-sorts by descending angle around the getBottomLeftIndex pivot, swapping points and
	/// angles together and stopping after a pass with no swaps. newVerts is the same array, so the
	/// caller's array is reordered.
	/// </summary>
	Vector3[] sortVerticesCW(Vector3[] unsortedVerts){
		Vector3[] newVerts = unsortedVerts;
		int blIndex = getBottomLeftIndex(newVerts);
		List<float> angleFromBL = new List<float>();
		for (int i = 0; i<unsortedVerts.Length; i++){
			Vector3 centeredVec = unsortedVerts[i] - unsortedVerts[blIndex];
			float curAngle = Mathf.Atan2(centeredVec.normalized.y, centeredVec.normalized.x) * Mathf.Rad2Deg;
			angleFromBL.Add(curAngle);
		}
		for (int i = 0; i<angleFromBL.Count-1; i++){
			bool swapped = false;
			for (int j = 0; j<angleFromBL.Count-i-1; j++){
				if (angleFromBL[j]<angleFromBL[j+1]){
					float tmp = angleFromBL[j]; angleFromBL[j] = angleFromBL[j+1]; angleFromBL[j+1] = tmp;
					Vector3 tmp2 = newVerts[j]; newVerts[j] = newVerts[j+1]; newVerts[j+1] = tmp2;
					swapped = true;
				}
			}
			if (!swapped) break;
		}
		return newVerts;
	}
	int getBottomLeftIndex(Vector3[] vs){
		int curIdx = 0;
		for (int i = 0; i<vs.Length; i++){
			if (vs[i].x < vs[curIdx].x || vs[i].y < vs[curIdx].y) curIdx = i;
		}
		return curIdx;
	}
}
