// Stands in for the CS2N site's API: starts the loopback server and waits.
using System;
using System.Threading;

namespace CS2NServer
{
    /// <summary>
    /// Usage: CS2NServer PORT [DATAFILE].
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start(int.Parse(args[0]), args.Length > 1 ? args[1] : null);
            Console.WriteLine("CS2N stand-in listening on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
