// Stand-in for the time API (time-api.example/ServerTime): answers {"data":{"currentTime":"<UTC now>"}} on /ServerTime.
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace StandInServers
{
    public class TimeServer : LocalServer
    {
        protected override void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.Url.AbsolutePath != "/ServerTime")
            {
                response.StatusCode = 404;
                return;
            }
            // The host's current UTC clock, to the second, with no zone suffix in the text.
            string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            byte[] body = Encoding.UTF8.GetBytes("{\"data\":{\"currentTime\":\"" + now + "\"}}");
            response.ContentType = "application/json";
            response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
