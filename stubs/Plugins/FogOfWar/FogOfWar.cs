// Stand-in for the FoW (fog of war) package's FogOfWar component: keeps the fog values set on it; nothing is rendered.
using UnityEngine;

namespace FoW
{
    public class FogOfWar : MonoBehaviour
    {
        public Vector2Int mapResolution = new Vector2Int(128, 128);
        public float mapSize = 128;
        public Texture _finalFogTexture;

        byte[] fogValuesTotal;

        /// <summary>Sets every texel's fog (one byte per texel, row after row).</summary>
        public void SetTotalFogValues(byte[] values)
        {
            fogValuesTotal = values;
        }

        /// <summary>Would redraw the fog texture from the values; nothing is drawn here.</summary>
        public void ManualUpdate()
        {
        }
    }
}
