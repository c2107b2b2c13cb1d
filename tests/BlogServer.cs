/*
 * Runs a small HTTP file server on loopback for the tests. The constructor picks a free port,
 * starts an HttpListener on it and starts a background thread. That thread answers each request
 * from the Blog folder beside the test assembly and swaps "{base}" for the server's own address,
 * so links in the pages lead back to it. Dispose closes the listener, which makes the blocked
 * GetContext throw and the thread return.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BELROREN.Tests
{
    /// <summary>
    /// Serves the small blog of tests/Blog on 127.0.0.1; "{base}" in a file becomes the
    /// server's address.
    /// </summary>
    sealed class BlogServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Thread _thread;

        public BlogServer()
        {
            // Port 0 lets the system choose a free port, read back from LocalEndpoint; the probe
            // is stopped so that the HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Base = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Base);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Base { get; private set; }

        public static string Folder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(BlogServer).Assembly.Location), "Blog"); }
        }

        void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                // The URL path is taken as a file under Folder, so /feed.xml serves Blog/feed.xml;
                // a path that names no existing file gets a 404 with an empty body.
                var file = Path.Combine(Folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(file))
                {
                    var body = Encoding.UTF8.GetBytes(File.ReadAllText(file).Replace("{base}", Base));
                    // Files ending in .xml are served as an RSS feed and anything else as HTML,
                    // both as UTF-8 to match the bytes encoded above.
                    context.Response.ContentType = file.EndsWith(".xml") ? "application/rss+xml; charset=utf-8" : "text/html; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
