/*
 * Builds a flat grid mesh of resX by resY vertices in the MeshFilter's shared mesh, run from the
 * inspector context menu, and then puts the material on the renderer. The grid always spans a
 * one-by-one square centred on the object and faces negative z. In this class, size is used only
 * by the wireframe gizmo.
 */
using UnityEngine;

[RequireComponent( typeof(MeshRenderer))]    
[RequireComponent( typeof(MeshFilter   ))]
public class CreateSlicedQuad : MonoBehaviour {

	public Material mat;
	public MeshFilter mf;
	public MeshRenderer mr;

	public Vector3 size = Vector2.one;
	public int resX = 2;
	public int resY = 2;
	public bool drawGizmos;

	[ContextMenu("Create Quad")]
	public virtual void create() {
		// The mesh is cleared and rebuilt in place, so every object that shares this mesh asset
		// changes with it; an object with no mesh yet gets a new one.
		Mesh mesh = mf.sharedMesh;
		if ( mesh==null ) mf.sharedMesh = mesh = new Mesh();
		mesh.Clear();
		
		float _width = 1f;
		float _height = 1f;
		
		// With fewer than two columns or rows the divisions below would divide by zero, so both
		// are raised to two.
		if ( resX<2 ) resX = 2;
		if ( resY<2 ) resY = 2;
		
		Vector3[] vertices = new Vector3[ resX*resY ];
		for ( int y=0; y<resY; y++ ) {
			// [ -length / 2, length / 2 ]
			float yPos = ((float)y / (resY-1) - .5f) * _height;
			for ( int x=0; x<resX; x++ ) {
				// [ -length / 2, length / 2 ]
				float xPos = ((float)x / (resX-1) - .5f) * _width;
				vertices[x + y * resX] = new Vector3( xPos, yPos, 0f );
			}
		}
		
		Vector3[] normales = new Vector3[ vertices.Length ];
		for ( int n=0; n <normales.Length; n++ ) {
			normales[n] = -Vector3.forward;
		}

        Vector2[] uvs = new Vector2[ vertices.Length ];
		for ( int v=0; v<resY; v++ ) {
			for ( int u=0; u<resX; u++ ) {
				uvs[u + v * resX] = new Vector2( (float)u / (resX - 1), (float)v / (resY - 1) );
			}
		}
		
		int nbFaces = (resX-1) * (resY-1);
		int[] triangles = new int[ nbFaces * 6 ];
		int t = 0;
        for ( int f = 0; f<nbFaces; f++ ) {
			// Retrieve lower left corner from face ind
            int i = f % (resX-1) + (f/(resX-1)*resX);
			
			// Each cell becomes two triangles, wound clockwise as seen from negative z, the side
			// the normals face.
			triangles[t++] = i + resX;
			triangles[t++] = i + 1;
			triangles[t++] = i;
			
			triangles[t++] = i + resX;
			triangles[t++] = i + resX + 1;
			triangles[t++] = i + 1;
		}
		
		mesh.vertices = vertices;
		mesh.normals = normales;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		
		mesh.RecalculateBounds();
		
		mr.material = mat;
	}

	public void setSize( Vector3 size ) {
		this.size = size;
	}
	
	
	// debug
	private void OnDrawGizmos() {
		if ( drawGizmos ) {
			Gizmos.color = Color.grey;
			Gizmos.DrawWireCube( transform.position, size );
		}
	}

	public void setPosition( Vector3 pos ) {
		transform.position = pos;
	}
}
