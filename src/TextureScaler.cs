/*
 * Resamples a Texture2D on the GPU. _gpu_scale draws the source into a temporary RenderTexture of
 * the target size. Scaled then reads that into a new texture, while Scale resizes and overwrites
 * the source.
 */
using UnityEngine;

public class TextureScaler
{
    public static Texture2D Scaled(Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        // Saved before _gpu_scale replaces the active render target, so it can be restored after
        // the read.
        RenderTexture prev = RenderTexture.active;
        _gpu_scale(src, width, height, mode);

        //Get rendered data back to a new texture
        Texture2D result = new Texture2D(width, height, TextureFormat.ARGB32, true);
        result.Resize(width, height);
        // ReadPixels copies from RenderTexture.active, which is still the temporary target here;
        // restoring prev before this line would read the wrong buffer.
        result.ReadPixels(texR, 0, 0, true);
        RenderTexture rtt = RenderTexture.active;
        RenderTexture.active = prev;
        rtt.Release();
        Object.DestroyImmediate(rtt);
        result.Apply(true);
        return result;
    }

    public static void Scale(Texture2D tex, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        RenderTexture prev = RenderTexture.active;
        _gpu_scale(tex, width, height, mode);

        // Update new texture
        tex.Resize(width, height);
        tex.ReadPixels(texR, 0, 0, true);
        RenderTexture rtt = RenderTexture.active;
        RenderTexture.active = prev;
        rtt.Release();
        Object.DestroyImmediate(rtt);
        tex.Apply(true);
    }

    static void _gpu_scale(Texture2D src, int width, int height, FilterMode fmode)

    {
        //We need the source texture in VRAM because we render with it
        src.filterMode = fmode;
        src.Apply(true);

        //Using RTT for best quality and performance. Thanks, Unity 5
        RenderTexture rtt = new RenderTexture(width, height, 32);
        Graphics.SetRenderTarget(rtt);
        //Render

        GL.LoadPixelMatrix(0, 1, 1, 0);
        GL.Clear(true,true, new Color(0,0,0,0));
        Graphics.DrawTexture(new Rect(0, 0, 1, 1), src);
    }
}
