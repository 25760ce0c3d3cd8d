// Stand-in for the S3 game (see GameHost.cs): starts settlers_ai on the demo map the way the game
// does, runs it for the given number of ticks, saves and restores its state, and prints each game
// call the AI made with a short summary after staying open for 3 s, as the game does.
//   dotnet run --project stubs/S3GameHost -- <ticks> [map script .json]
using System;
using System.IO;
using System.Linq;
using System.Threading;
using settlers_ai;
using settlers_ai.s3.api;

namespace S3GameHost
{
    public static unsafe class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int ticks) || ticks < 0)
            {
                Console.Error.WriteLine("usage: S3GameHost <ticks> [map script .json]");
                return 2;
            }
            using var host = GameHost.CreateDemoMap();
            if (args.Length > 1)
            {
                Directory.CreateDirectory("Map");
                File.Copy(args[1], Path.Combine("Map", "demo.json"), true);
            }
            host.Echo = true;

            Console.WriteLine("== init (new game)");
            S3Ai.init(host.Api, host.Data, IntPtr.Zero, 0);
            for (int i = 0; i < ticks; i++)
            {
                host.Data->gameTick++;
                host.AdvanceConstruction();
                S3Ai.run(host.Api, host.Data);
            }

            Console.WriteLine("== getState");
            uint size = 0;
            S3Ai.getState(IntPtr.Zero, (UIntPtr)(&size));
            byte[] state = new byte[size];
            fixed (byte* buffer = state)
            {
                S3Ai.getState((IntPtr)buffer, (UIntPtr)size);
                Console.WriteLine("== init (restored state of " + size + " bytes)");
                S3Ai.init(host.Api, host.Data, (IntPtr)buffer, size);
            }
            host.Data->gameTick++;
            S3Ai.run(host.Api, host.Data);
            // The game stays open after the AI's last tick; the build-order recorder writes its
            // file once runs have stopped for 2 s.
            Thread.Sleep(3000);

            Console.WriteLine("== summary");
            for (int p = 0; p < 20; p++)
            {
                if (host.Data->players[p].type == PlayerType.NONE) continue;
                var sites = host.Sites.Where(s => s.player == p).ToList();
                Console.WriteLine($"player {p} ({host.Data->players[p].type}): {sites.Count} construction sites placed"
                    + (sites.Count > 0 ? ": " + string.Join(", ", sites.Select(s => $"{s.type}@{s.x},{s.y}")) : ""));
            }
            Console.WriteLine($"chat lines: {host.ChatLines.Count}");
            foreach (var (player, text) in host.ChatLines) Console.WriteLine($"  player {player}: {text}");
            Console.WriteLine($"game calls: {host.Calls.Count} commands; queries: " + string.Join(", ", host.Queries.Select(q => $"{q.Key} x{q.Value}")));
            Console.WriteLine($"saved state size: {size} bytes");
            return 0;
        }
    }
}
