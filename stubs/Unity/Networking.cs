// Stands in for Unity's web access (WWW, WWWForm, UnityEngine.Networking.UnityWebRequest): no network here, so http(s) requests fail; file:// URLs are read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    internal static class Web
    {
        // The bytes of a file:// URL, or null with an error for anything needing the network.
        internal static byte[] Fetch(string url, out string error)
        {
            error = null;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) return File.ReadAllBytes(path);
                error = "no file at " + path;
                return null;
            }
            error = "no network here for " + url;
            return null;
        }

        // The size in a PNG header, so a texture filled from an image gets its dimensions.
        internal static bool PngSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    // Nothing is ever sent, so the fields are not kept.
    public class WWWForm
    {
        public void AddField(string fieldName, string value) { }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] m_Bytes;

        public WWW(string url)
        {
            m_Bytes = Web.Fetch(url, out var e);
            error = e;
        }

        public string error { get; }
        public override bool keepWaiting => false;

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        // No image decoder here: the texture takes the image's size, its pixels stay clear.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (Web.PngSize(m_Bytes, out int w, out int h)) texture.Resize(w, h);
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    /// <summary>A request that reaches no server: on the next frame it ends with the error Fetch gives (a file:// URL is read).</summary>
    public class UnityWebRequest : IDisposable
    {
        readonly string m_Url;

        UnityWebRequest(string url) { m_Url = url; }

        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        // No server answers, so there is never an HTTP error status.
        public bool isHttpError => false;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Player.AtFrameStart(() =>
            {
                Web.Fetch(m_Url, out var e);
                error = e;
                isNetworkError = e != null;
                op.Complete();
            });
            return op;
        }

        public void Dispose() { }
    }
}
