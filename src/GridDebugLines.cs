/*
 * Draws a red debug grid of GL lines after the camera renders, but only when ShowDebugGrid is set.
 * It runs in edit mode as well. The grid has GridSizeX + 1 vertical and GridSizeY + 1 horizontal
 * lines, spaced TileSize apart.
 */
using LogicEngine;
using VALSAFEN;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GridDebugLines : MonoBehaviour
{
    public bool ShowDebugGrid;
    public float TileSize = 0.25f;

    public int GridSizeX = 100;
    public int GridSizeY = 100;

    public Material LineMaterial;
    
    /// <summary>
    /// OnPostRender runs only for a component on a Camera's GameObject.
    /// </summary>
    void OnPostRender()
    {
        if (ShowDebugGrid)
            DrawGrid();
    }

    // Draw straight line using OpenGL, this is called every frame
    protected void DrawGrid()
    {
        // With the defaults, 100 × 0.5 × 0.25 gives a half-extent of 12.5 world units on each
        // axis.
        var halfSizeX = GridSizeX * 0.5f * TileSize;
        var halfSizeY = GridSizeY * 0.5f * TileSize;

        GL.PushMatrix();

        // The material pass has to be set before GL.Begin so the lines use LineMaterial's shader.
        LineMaterial.SetPass(0);
        GL.Begin(GL.LINES);

        GL.Color(Color.red);

        Vector3 lineA = new Vector3(-halfSizeX, -halfSizeY);
        Vector3 lineB = new Vector3(-halfSizeX, halfSizeY);

        // This offset moves the grid from being centred on the origin to spanning x 0..2·halfSizeX
        // and y −2·halfSizeY..0. It also places the grid at z = −100.
        Vector3 drawOffset = new Vector3(halfSizeX, -halfSizeY, -100);
        
        // Draw vertical lines
        for (int i = 0; i < GridSizeX + 1; i++)
        {
            GL.Vertex(lineA + drawOffset);
            GL.Vertex(lineB + drawOffset);

            // Both endpoints move right together, so each vertical line keeps its full height.
            lineA.x = lineB.x += TileSize;
        }

        // The endpoints are reset so horizontal lines span the full width, starting from the
        // bottom edge.
        lineA.x = -halfSizeX;
        lineB.x = halfSizeX;
        // Draw horizontal lines
        lineA.y = lineB.y = -halfSizeY;
        for (int i = 0; i < GridSizeY + 1; i++)
        {
            GL.Vertex(lineA + drawOffset);
            GL.Vertex(lineB + drawOffset);

            lineA.y = lineB.y += TileSize;
        }

        GL.End();
        GL.PopMatrix();
    }
}
