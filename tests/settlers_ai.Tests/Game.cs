using System;
using System.IO;
using S3GameHost;
using settlers_ai;
using settlers_ai.s3.api;
using Xunit;

// The library keeps its game in static state, as the one game that loads it does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace settlers_ai.Tests
{
    /// <summary>
    /// The demo map of the game's stand-in, with an optional map script, started the way the game
    /// starts settlers_ai.
    /// </summary>
    public sealed unsafe class Game : IDisposable
    {
        public const string ScriptPath = "Map/demo.json";
        public readonly GameHost Host;

        public Game(string script = null, Language language = Language.ENGLISH, Action<GameHost> layout = null)
        {
            Directory.CreateDirectory("Map");
            File.Delete(ScriptPath);
            if (script != null)
            {
                File.WriteAllText(ScriptPath, script);
            }
            Host = GameHost.CreateDemoMap();
            Host.Language = language;
            layout?.Invoke(Host);
            S3Ai.init(Host.Api, Host.Data, IntPtr.Zero, 0);
        }

        public void Run(int ticks)
        {
            for (int i = 0; i < ticks; i++)
            {
                Host.Data->gameTick++;
                Host.AdvanceConstruction();
                S3Ai.run(Host.Api, Host.Data);
            }
        }

        public void Dispose()
        {
            File.Delete(ScriptPath);
            Host.Dispose();
        }

        /// <summary>A map script with the given polygons, triggers and conditions (JSON arrays).</summary>
        public static string Script(string polygons, string triggers, string conditions, int version = 1) =>
            "{\"version\": " + version + ", \"credits\": \"test\", \"polygons\": [" + polygons + "], \"triggers\": [" + triggers + "], \"conditions\": [" + conditions + "]}";
    }
}
