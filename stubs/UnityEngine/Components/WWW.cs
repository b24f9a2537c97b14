// Stand-in for Unity's WWW: serves file:// and http:// on loopback, finishing inside the constructor; any other address fails at once with an error.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        byte[] data = new byte[0];

        public WWW(string url)
        {
            this.url = url;
            try { Fetch(); }
            catch (Exception e) { error = e.Message; }
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        /// <summary>
        /// Always null, while Unity builds a bundle from the downloaded bytes.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }
        public override bool keepWaiting { get { return false; } }

        /// <summary>
        /// No cache is kept and the version is ignored, so every call fetches again, while Unity
        /// reuses a cached copy of that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public void Dispose() { }

        void Fetch()
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Malformed URL: " + url;
                return;
            }
            if (uri.IsFile)
            {
                if (File.Exists(uri.LocalPath)) data = File.ReadAllBytes(uri.LocalPath);
                else error = "Couldn't open file " + uri.LocalPath;
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp || !uri.IsLoopback)
            {
                error = "Cannot resolve destination host";
                return;
            }
            HttpResponseMessage response = Task.Run(() => http.GetAsync(uri)).GetAwaiter().GetResult();
            data = Task.Run(() => response.Content.ReadAsByteArrayAsync()).GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
        }
    }
}
