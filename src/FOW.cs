/*
 * FOWMapObject has empty Start and Update methods. Grid.Generate builds a flat procedural mesh in
 * the XZ plane with sizeX × sizeY square cells of side cellSize. It fills the vertices, UVs
 * spanning 0..1, and one shared tangent, then the triangle indices, and finally recalculates
 * normals.
 */
using UnityEngine;

public class FOWMapObject : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}

public class Grid
{
    public static Mesh Generate(int sizeX = 2, int sizeY = 2, float cellSize = 1f)
    {
        Mesh m = new Mesh();
        m.name = "Procedural Grid";

        // Vertices are stored row by row, with sizeX + 1 per row. For the default 2 × 2 grid that
        // makes 9 vertices, where index i = y × 3 + x.
        Vector3[] vertices = new Vector3[(sizeX + 1) * (sizeY + 1)];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        // Every vertex gets this same tangent pointing along +X.
        Vector4 tangent = new Vector4(1f, 0f, 0f, -1f);
        for (int i = 0, y = 0; y <= sizeY; y++)
        {
            for (int x = 0; x <= sizeX; x++, i++)
            {
                vertices[i] = new Vector3(x * cellSize, 0, y * cellSize);
                uv[i] = new Vector2((float)x / sizeX, (float)y / sizeY);
                tangents[i] = tangent;
            }
        }

        m.vertices = vertices;
        m.uv = uv;
        m.tangents = tangents;

        // Each cell takes two triangles of three indices each, so the 2 × 2 default needs 24
        // indices.
        int[] faces = new int[sizeX * sizeY * 6];

        // vi is the cell's lower-left vertex. The extra vi++ at the end of each row skips that
        // row's last vertex, which starts no cell. For sizeX = 2, cell (0,0) gives the triangles
        // (0,3,1) and (1,3,4).
        for (int i = 0, vi = 0, y = 0; y < sizeY; y++, vi++)
        {
            for (int x = 0; x < sizeX; x++, i += 6, vi++)
            {
                faces[i] = vi;
                faces[i + 3] = faces[i + 2] = vi + 1;
                faces[i + 4] = faces[i + 1] = vi + sizeX + 1;
                faces[i + 5] = vi + sizeX + 2;
            }
        }

        m.triangles = faces;

        // Normals are computed from the triangles, so the indices must be assigned first.
        m.RecalculateNormals();

        return m;
    }
}
