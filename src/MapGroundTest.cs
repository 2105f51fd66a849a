/*
 * Builds a copy of a mesh on a new GameObject and rewrites its vertex colors and fourth UV channel
 * through MegaSplat's TextureCluster.AutoColor.
 */
using System.Collections.Generic;
using JBooth.MegaSplat;
using UnityEngine;

public class MapGroundTest : MonoBehaviour
{
    public Mesh MeshAsset;
    
    void Start()
    {
        // Instantiate copies the asset, so the edits below do not change the shared mesh.
        var mesh = Instantiate(MeshAsset);
        var go = new GameObject();
        var meshFilter = go.AddComponent<MeshFilter>();
        var meshRenderer= go.AddComponent<MeshRenderer>();
        meshFilter.mesh = mesh;
        SetMeshData(go, mesh);
    }

    void SetMeshData(GameObject gameObject, Mesh mesh)
    {
        var colors = new List<Color>(mesh.vertexCount);
        var uvs = new List<Vector4>(mesh.vertexCount);
        mesh.GetColors(colors);
        mesh.GetUVs(3, uvs);
        
        for (int i = 0; i < mesh.vertexCount; i++)
        {
            var pos = mesh.vertices[i];
            var uv2 = uvs[i];
            var color = colors[i];
            // The vertex index is passed as biomeNum with amount 100, so each vertex gets a
            // different biome number.
            color = ApplyBiome(color, i, 100, ref uv2);
            uvs[i] = uv2;
            colors[i] = color;
        }
        
        mesh.SetColors(colors);
        mesh.SetUVs(3, uvs);
    }
    
    static Color ApplyBiome(Color c, int biomeNum, float amount, ref Vector4 uv)
    {
        // Packs the color's alpha, uv.w and uv.x into one color's r, g and b, runs AutoColor, then
        // unpacks the result into the same three slots.
        Color n = new Color(c.a, uv.w, uv.x);
        n = TextureCluster.AutoColor(n, biomeNum, amount, null);
        c.a = n.r;
        uv.w = n.g;
        uv.x = n.b;
        return c;
    }
}
