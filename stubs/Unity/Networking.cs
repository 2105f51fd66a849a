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
        internal const string NoNetwork = "Cannot connect to destination host";

        // The bytes of a file:// URL, or null with an error for anything needing the network.
        internal static byte[] Fetch(string url, out string error)
        {
            error = null;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var path = Uri.UnescapeDataString(url.Substring("file://".Length));
                if (File.Exists(path)) return File.ReadAllBytes(path);
                error = "Cannot connect to destination host";
                return null;
            }
            error = NoNetwork;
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

    public class WWWForm
    {
        readonly List<(string name, string value)> m_Fields = new List<(string, string)>();

        public void AddField(string fieldName, string value) => m_Fields.Add((fieldName, value ?? ""));

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var (n, v) in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(n)).Append('=').Append(Uri.EscapeDataString(v));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] m_Bytes;

        public WWW(string url)
        {
            this.url = url;
            m_Bytes = Web.Fetch(url, out var e);
            error = e;
        }

        public string url { get; }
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
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public UploadHandler uploadHandler { get; set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET);

        public static UnityWebRequest Post(string uri, WWWForm formData)
            => new UnityWebRequest(uri, kHttpVerbPOST) { uploadHandler = new UploadHandlerRaw(formData?.data) { contentType = "application/x-www-form-urlencoded" } };

        // Completes on the next frame.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Player.AtFrameStart(() =>
            {
                var bytes = Web.Fetch(url, out var e);
                if (bytes != null)
                {
                    if (downloadHandler != null) downloadHandler.m_Data = bytes;
                    responseCode = 200;
                    result = Result.Success;
                }
                else
                {
                    error = e;
                    result = Result.ConnectionError;
                }
                isDone = true;
                op.Complete();
            });
            return op;
        }
        public void Dispose() { }
    }
}
