// Stand-in for the hot-update CDN and version endpoint (hotdata/res-cdn/version-api.example): serves a folder's files over GET, honouring "Range: bytes=N-".
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace StandInServers
{
    public class FileServer : LocalServer
    {
        readonly string root;

        // Each Range header received, e.g. "bytes=5-".
        public readonly List<string> Ranges = new List<string>();

        public FileServer(string root) { this.root = Path.GetFullPath(root); }

        protected override void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string file = Path.GetFullPath(Path.Combine(root, request.Url.AbsolutePath.TrimStart('/')));
            if (!file.StartsWith(root) || !File.Exists(file))
            {
                response.StatusCode = 404;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            int from = 0;
            string range = request.Headers["Range"];
            // Only the open-ended "bytes=N-" form is honoured; any other Range header is not
            // recorded, and the whole file is sent with status 200.
            if (range != null && range.StartsWith("bytes=") && range.EndsWith("-"))
            {
                lock (Ranges) Ranges.Add(range);
                from = int.Parse(range.Substring(6, range.Length - 7));
                response.StatusCode = 206;
                response.AddHeader("Content-Range", "bytes " + from + "-" + (data.Length - 1) + "/" + data.Length);
            }
            response.ContentLength64 = data.Length - from;
            response.OutputStream.Write(data, from, data.Length - from);
        }
    }
}
