/*
 * Builds a per-chunk fog matrix from a list of map points and queues it on MapManager for applying
 * over time. ApplyFogData marks the chunk's points and rotates the grid, and FogData carries the
 * result together with a Progress value that grows through Apply.
 */
using System.Collections.Generic;
using JBooth.VertexPainterPro;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.Map
{
    public class FogChunkData
    {
        public VertexInstanceStream Stream;
        public Vector2Int Pos;
        public Vector2Int Size;
        public void ApplyFogData(List<Vector2Int> fogList, bool _visible)
        {
            int matrixSize = Size.x;
            // The grid has Size.x + 1 cells on each side. For example, with Size.x 8 it is 9x9,
            // and its cells start at 0f.
            float[,] fog = new float[matrixSize+1, matrixSize+1];
            
            foreach (var point in fogList)
            {
                // Points are turned into chunk-local coordinates. For example, with Pos (10,20),
                // the point (18,20) becomes (8,0) and is kept, while (19,20) becomes (9,0) and is
                // dropped because it is out of range.
                var p = new Vector2Int(point.x - Pos.x, point.y - Pos.y);
                if (p.x >= 0 && p.y >= 0 && p.x < matrixSize + 1 && p.y < matrixSize + 1)
                {
                    fog[point.x - Pos.x, point.y - Pos.y] = 1f;
                }
            }
            
            // The rotation runs before queueing, so the queued grid is the rotated one.
            fog = MapManager.RotateMatrixCounterClockwise(fog);
            
            ApplyFogEffect(fog);
        }
        
        private void ApplyFogEffect(float[,] fog)
        {
            GM.MapManager.AddToFogUpdateQueue(new FogData(this, fog));
        }
        
        public Rect Rect => new Rect(Pos, Size);
    }

    public class FogData
    {
        public FogChunkData ChunkData;
        public float[,] Fog;
        public float Progress;

        public FogData(FogChunkData fogChunkData, float[,] fog)
        {
            ChunkData = fogChunkData;
            Fog = fog;
        }

        /// <summary>
        /// Progress only accumulates here. It starts at 0 and is never reset or clamped in this
        /// class.
        /// </summary>
        public void Apply(float f)
        {
            Progress += f;
        }
    }
}
