/*
 * Builds a flat rectangular mesh centred on the object's origin from size, either through create
 * or through the inspector context menu, and assigns the chosen material. Its UVs run from 0 to
 * size, so a repeating texture tiles once per world unit. setSize only stores the size, so create
 * must be called again to rebuild.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CreateQuad : MonoBehaviour
{
    public Vector3 size = Vector2.one;
    public Material mat;

    public MeshFilter mf;
    public MeshRenderer mr;

    public bool drawGizmos;

    [ContextMenu("Create Quad")]
    public virtual void create()
    {
        Mesh mesh = new Mesh();
        mf.mesh = mesh;

        Vector3[] verts = new Vector3[4];
        // For size (4, 2) the corners are (-2,-1), (-2,1), (2,1) and (2,-1), and triangles 0-1-2
        // and 0-2-3 cover them.
        verts[0] = Vector3.right * -size.x / 2 + Vector3.up * -size.y / 2;
        verts[1] = Vector3.right * -size.x / 2 + Vector3.up * size.y / 2;
        verts[2] = Vector3.right * size.x / 2 + Vector3.up * size.y / 2;
        verts[3] = Vector3.right * size.x / 2 + Vector3.up * -size.y / 2;

        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(0, 0);
        uv[1] = new Vector2(0, size.y);
        uv[2] = new Vector2(size.x, size.y);
        uv[3] = new Vector2(size.x, 0);
        int[] triangles = new int[6] { 0, 1, 2, 0, 2, 3 };

        mesh.vertices = verts;
        mesh.triangles = triangles;
        mesh.uv = uv;
        mesh.RecalculateNormals();

        this.mr.material = mat;
    }

    public void setSize(Vector3 size)
    {
        this.size = size;
    }

    void OnDrawGizmos()
    {
        if (drawGizmos)
        {
            Gizmos.color = Color.grey;
            Gizmos.DrawWireCube(transform.position, size);
        }
    }

    public void setPosition(Vector3 pos)
    {
        transform.position = pos;
    }
}
