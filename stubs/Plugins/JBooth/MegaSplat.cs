// Stand-in for JBooth's MegaSplat and VertexPainterPro: the vertex-colour texture-cluster helper and the component/asset types.
using UnityEngine;

namespace JBooth.MegaSplat
{
    /// <summary>List of the splat textures (an asset; nothing is read from it here).</summary>
    public class MegaSplatTextureList : ScriptableObject
    {
    }

    public static class TextureCluster
    {
        /// <summary>
        /// Writes a texture choice into a vertex colour: r gets the texture index (index / 255) and b the blend amount; g is kept.
        /// Only the map mesh's colours use it.
        /// </summary>
        public static Color AutoColor(Color c, int index, float amount, MegaSplatTextureList list = null)
        {
            c.r = index / 255f;
            c.b = amount;
            return c;
        }
    }
}

namespace JBooth.VertexPainterPro
{
    /// <summary>Per-instance vertex data painted on a mesh (kept by the component; nothing is drawn).</summary>
    public class VertexInstanceStream : MonoBehaviour
    {
    }
}
