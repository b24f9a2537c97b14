// Stand-in for Unity's UnityWebRequest: a real HTTP GET with System.Net.Http on a background task, yielded as an AsyncOperation until it finishes.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data { get { return bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;

        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return task == null || task.IsCompleted; } }
        public override float progress { get { return isDone ? 1f : 0f; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        // Seconds; 0 waits for ever.
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        // The 2017 name of isNetworkError.
        public bool isError { get { return isNetworkError; } }
        public bool isDone { get { return operation != null && operation.isDone; } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send returns the first operation here; Unity throws
            // InvalidOperationException instead, as a request can be sent only once.
            if (operation == null)
            {
                operation = new UnityWebRequestAsyncOperation { webRequest = this };
                operation.task = Task.Run(Run);
            }
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        async Task Run()
        {
            using (CancellationTokenSource cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
            {
                try
                {
                    using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                    using (HttpResponseMessage response = await http.SendAsync(request, cts.Token).ConfigureAwait(false))
                    {
                        byte[] body = await response.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                        if (downloadHandler != null) downloadHandler.bytes = body;
                        responseCode = (long)response.StatusCode;
                        if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException)
                {
                    isNetworkError = true;
                    error = "Request timeout";
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e is HttpRequestException && e.InnerException != null ? e.InnerException.Message : e.Message;
                }
            }
        }

        /// <summary>
        /// Empty here; Unity's Dispose frees the request's native memory and, by default, its
        /// download handler.
        /// </summary>
        public void Dispose() { }
    }
}
