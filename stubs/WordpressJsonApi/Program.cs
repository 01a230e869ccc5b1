// Stand-in for a WordPress site with the JSON API plugin: serves the blog of a site file on
// loopback until stopped. Usage: WordpressJsonApi [port] [site file]
using System;
using System.IO;
using System.Threading;

namespace WordpressJsonApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string siteFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "site.json");
            JsonApiServer server = new JsonApiServer(siteFile);
            server.Start(port);
            Console.WriteLine("Serving " + siteFile + " on http://localhost:" + port + "/ and http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
