using UnityEngine;

public class QuadPixelDensity : CreateQuad {
	public int pixelsPerUnit = 32;
	public int textureSizePixels = 64;

	[ContextMenu("Create Quad")]
	public override void create()
	{ 
		//Mesh meshes to be attached to the GameObject
		Mesh m = new Mesh();	
		mf.mesh = m;

	    //Creates a new array for storing vertex locations
	    Vector3[] Verts = new Vector3[4];
	 
	    //These are the points indicating the position of our vertices from the positionOffset of the GameObject
	    Verts[0] = Vector3.right * -size.x / 2 + Vector3.up * -size.y / 2;
	    Verts[1] = Vector3.right * -size.x / 2 + Vector3.up * size.y / 2;
	    Verts[2] = Vector3.right * size.x / 2 + Vector3.up * size.y / 2;
	    Verts[3] = Vector3.right * size.x / 2 + Vector3.up * -size.y / 2;

	    float myDesiredSizeInUnityUnits = (float)textureSizePixels/ pixelsPerUnit;

	    Vector2[] UVs = new Vector2[4];
    	//This dictates how much of the texture gets laid onto the mesh
	    UVs[0] = new Vector2(0, 0);
	    UVs[1] = new Vector2(0, size.y/myDesiredSizeInUnityUnits);
	    UVs[2] = new Vector2(size.x/myDesiredSizeInUnityUnits, size.y/myDesiredSizeInUnityUnits);
	    UVs[3] = new Vector2(size.x/myDesiredSizeInUnityUnits, 0);
	 
	    int[] tris = new int[6]
	    {   
	        // lower left 0,1,2
	        0, 1, 2,
	        // upper right 0,2,3
	        0, 2, 3
	    };

	    m.vertices = Verts;
	    m.triangles = tris;
	    m.uv = UVs;
	    m.RecalculateNormals();

		mr.material = mat;
	}
}
