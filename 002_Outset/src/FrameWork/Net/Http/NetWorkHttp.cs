using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FrameWork.Net.Http
{
    /// <summary>
    /// HTTP GET with a timeout. The request runs off the main thread; a coroutine on GameRoot
    /// waits for it, so the callbacks run on the main thread: onSuccess with the body of a 2xx
    /// reply, onFail with the reason otherwise.
    /// </summary>
    public class NetWorkHttp : Singleton<NetWorkHttp>
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        public void Get(string url, Action<string> onSuccess, Action<string> onFail, int timeoutSec, HttpArgs args = null)
        {
            StartCoroutine(Request(url + Query(url, args), onSuccess, onFail, timeoutSec));
        }

        private static string Query(string url, HttpArgs args)
        {
            if (args == null || args.Length == 0)
            {
                return string.Empty;
            }
            StringBuilder query = new StringBuilder(url.Contains("?") ? "&" : "?");
            foreach (var arg in args.Paramaters)
            {
                if (query.Length > 1)
                {
                    query.Append('&');
                }
                query.Append(Uri.EscapeDataString(arg.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(arg.Value)));
            }
            return query.ToString();
        }

        private IEnumerator Request(string url, Action<string> onSuccess, Action<string> onFail, int timeoutSec)
        {
            Task<string> task = Send(url, timeoutSec);
            while (!task.IsCompleted)
            {
                yield return null;
            }
            if (task.Status == TaskStatus.RanToCompletion)
            {
                if (onSuccess != null)
                {
                    onSuccess(task.Result);
                }
            }
            else if (onFail != null)
            {
                onFail(task.IsCanceled ? "timeout" : task.Exception.GetBaseException().Message);
            }
        }

        private static async Task<string> Send(string url, int timeoutSec)
        {
            using (CancellationTokenSource cts = new CancellationTokenSource())
            {
                if (timeoutSec > 0)
                {
                    cts.CancelAfter(TimeSpan.FromSeconds(timeoutSec));
                }
                using (HttpResponseMessage response = await _client.GetAsync(url, cts.Token).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync(cts.Token).ConfigureAwait(false);
                }
            }
        }
    }
}
