/*
 * Holds a map chunk's grid offset, size, vertex stream and world-space bounds. Bounds are taken
 * from the attached Renderer in Awake, so a Renderer component is required.
 */
using JBooth.VertexPainterPro;
using UnityEngine;

public class MapChunk : MonoBehaviour
{
    [SerializeField] public int OffsetX;
    [SerializeField] public int OffsetY;
    [SerializeField] public int Size;

    [SerializeField] public Bounds Bounds;

    [SerializeField] public VertexInstanceStream VertexStream;

    void Awake()
    {
        Bounds = GetComponent<Renderer>().bounds;
    }
    
}
