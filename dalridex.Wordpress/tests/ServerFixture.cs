/*
 * Runs the blog server from the site.json beside the test binaries, on a port the OS just reported
 * free. It exposes that base URL plus a second free port with no listener. xUnit builds one
 * fixture per test class and calls Dispose after its last test, which stops the server.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using WordpressJsonApi;

namespace dalridex.Wordpress.Tests
{
    /// <summary>
    /// The stand-in blog server on a free loopback port, and a free port that nothing listens on.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly JsonApiServer server = new JsonApiServer(Path.Combine(AppContext.BaseDirectory, "site.json"));

        public string Location { get; private set; }
        public string ClosedLocation { get; private set; }

        public ServerFixture()
        {
            int port = FreePort();
            server.Start(port);
            Location = "http://localhost:" + port + "/";
            // Nothing listens here, so connections to it fail; the failure test uses it to reach
            // the placeholder answers.
            ClosedLocation = "http://127.0.0.1:" + FreePort();
        }

        private static int FreePort()
        {
            // Port 0 makes the OS pick a free loopback port, and stopping the listener at once
            // releases it for the server.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            server.Stop();
        }
    }
}
