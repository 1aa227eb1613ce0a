/*
 * Serves one fixed JSON body at one path over loopback HTTP, so a test can point the app's NasaApi
 * setting at Url; any other path gets an empty 404. The constructor picks a free port, starts the
 * listener and a background answer loop, and Dispose ends it.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace NasaApi.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers one path of the NASA API with the test's JSON, and 404 to any other.
    /// </summary>
    public sealed class NasaServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Url { get; }

        public NasaServer(string path, string json)
        {
            // A TcpListener on port 0 gets a free port from the system; it is stopped so
            // HttpListener can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    // Each request is answered and closed before the next is awaited, so requests
                    // are served one at a time.
                    var context = await _listener.GetContextAsync();
                    if (context.Request.Url.AbsolutePath == path)
                    {
                        context.Response.ContentType = "application/json";
                        await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(json));
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Closing the listener makes IsListening false and cuts off the pending GetContextAsync,
        /// which ends the background loop.
        /// </summary>
        public void Dispose() => _listener.Close();
    }
}
