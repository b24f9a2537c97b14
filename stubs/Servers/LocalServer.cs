// Stand-in base for the game's remote HTTP services: an HttpListener on 127.0.0.1 at a free port, answering each GET through Answer.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace StandInServers
{
    public abstract class LocalServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        // Base address with a trailing slash, e.g. "http://127.0.0.1:40123/".
        public string Url { get; private set; }

        protected LocalServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Requests are answered one at a time, in arrival order. An exception from Answer becomes
        /// status 500, and the loop ends once the listener stops.
        /// </summary>
        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(context.Request, context.Response); }
                catch (Exception) { context.Response.StatusCode = 500; }
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        protected abstract void Answer(HttpListenerRequest request, HttpListenerResponse response);

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }
    }
}
