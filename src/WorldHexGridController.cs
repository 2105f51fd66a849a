/*
 * Each frame sends the mouse's world position, projected through the UI map camera with z set to
 * 0, to the grid material's _WorldPos vector.
 */
using static VALSAFEN.GM;
using UnityEngine;

public class WorldHexGridController : MonoBehaviour
{
    public MeshRenderer MeshRenderer;

    private Material _material;
    
    void Start()
    {
        _material = MeshRenderer.material;
    }

    void Update()
    {
        var targetPos = MapManager.UIMapCamera.ScreenToWorldMatrix().MultiplyPoint(Input.mousePosition);
        targetPos.z = 0f;
        _material.SetVector("_WorldPos", targetPos); //Pass 'mousePos' to shader
    }
}
