// Stand-in for Unity's WWW: file:// URLs and plain paths are read from disk; http(s) reaches only this machine
// (127.0.0.1 / localhost), anything else fails with .error set. The request is read when constructed and is done,
// as in Unity, no sooner than the next frame: a coroutine that yields it resumes then.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        byte[] data = new byte[0];
        AssetBundle bundle;
        Texture2D tex;

        readonly int madeInFrame = Time.frameCount;
        public WWW(string url)
        {
            this.url = url;
            try { Fetch(url ?? ""); }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is HttpRequestException || e is OperationCanceledException)
            {
                data = new byte[0];
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
        }

        void Fetch(string u)
        {
            if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (!Uri.TryCreate(u, UriKind.Absolute, out Uri uri)) { error = "Malformed URL"; return; }
                if (!uri.IsLoopback) { error = "Cannot resolve destination host"; return; }
                using var resp = http.Send(new HttpRequestMessage(HttpMethod.Get, uri));
                var ms = new MemoryStream();
                resp.Content.ReadAsStream().CopyTo(ms);
                data = ms.ToArray();
                if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                return;
            }
            string path = u;
            if (u.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = u.Substring(7);
                if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
            }
            else if (u.Contains("://")) { error = "Unsupported URL"; return; }
            if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
            data = File.ReadAllBytes(path);
        }

        public string url { get; }
        public string error { get; private set; }
        public bool isDone => Time.frameCount > madeInFrame;
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => data;
        public string text => TextAsset.DecodeText(data);
        public AssetBundle assetBundle => bundle ??= AssetBundle.LoadFromMemory(data);

        // The image decoded (PNG); anything else gives an 8x8 texture, as Unity's "no image" one.
        public Texture2D texture
        {
            get
            {
                if (tex != null) return tex;
                tex = new Texture2D(8, 8);
                tex.LoadImage(data);
                return tex;
            }
        }

        public void Dispose() { }
    }
}
