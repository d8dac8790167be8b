// A small stand-in replacement of the cross-marketing server, written for this project's runs and tests.
using System;
using System.Threading;

namespace CrossMarketingServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5055;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            MarketingServer server = new MarketingServer();
            server.Start(port);
            Console.WriteLine("cross-marketing server listening on " + server.Host);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
