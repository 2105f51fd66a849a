/*
 * Pushes an assigned mesh and material straight into a CanvasRenderer once at Start, so the UI
 * draws that mesh; Update does nothing.
 */
using Sirenix.Utilities;
using UnityEngine;

public class CanvasMesh : MonoBehaviour
{
    public CanvasRenderer CanvasRenderer;
    
    public Material Material;
    
    public Mesh mesh;
    
    void Start ()
    {
        CanvasRenderer.SetMaterial(Material, null);
        
        CanvasRenderer.SetMesh(mesh);
    }
    
    void Update () {

    }
}
