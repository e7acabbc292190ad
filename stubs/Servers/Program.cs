// Stand-in for the game's remote servers, run as a program:
//   dotnet run --project stubs/Servers -- [--port 8750] [--data <dir>]
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace StubServers
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8750;
            string data = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: Servers [--port 8750] [--data <dir>]");
                    return 2;
                }
            }
            var host = ServerHost.Start(port, data);
            host.Log = Console.WriteLine;
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            Console.WriteLine("listening on " + host.BaseUrl);
            done.Wait();
            host.Stop();
            return 0;
        }
    }
}
