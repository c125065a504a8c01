// Plain stand-in of the game's server (www.gameserver.example): command line entry.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // dotnet run --project stubs/GameServer -- [port]
        public static int Main(string[] args)
        {
            int port = 0;
            Server server = new Server();
            for (int i = 0; i < args.Length; i++)
            {
                if (!int.TryParse(args[i], out port) || port < 0 || port > 65535)
                {
                    Console.Error.WriteLine("usage: GameServer [port]");
                    return 2;
                }
            }
            server.Start(port);
            Console.WriteLine("GameServer listening on " + server.Url + " (identifier " + server.Identifier + ")");
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; quit.Set(); }))
            {
                quit.WaitOne();
            }
            server.Stop();
            return 0;
        }
    }
}
