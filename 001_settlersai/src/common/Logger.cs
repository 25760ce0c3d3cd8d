using System;
using System.Collections.Generic;
using System.IO;

namespace settlers_ai.common
{
    /// <summary>
    /// Writes the debug log to Map/debug.log when Map/ENABLELOGFILEDEBUGGING exists, and nothing
    /// otherwise. CONSOLE lines also go to the console.
    /// </summary>
    public class Logger
    {
        bool _allowAllLogingFile;

        readonly HashSet<sbyte> _playerIdsFile = new HashSet<sbyte>();
        readonly HashSet<string> _allowedClassesFile = new HashSet<string>();
        private bool onlyLogConsole;
        private bool enableMapscriptLoggingToFile;
        private readonly string LOG_DEBUG_ENABLE_FILENAME = "Map/ENABLELOGFILEDEBUGGING";
        private readonly string LOG_DEBUG_OUTPUT_FILENAME = "Map/debug.log";

        private StreamWriter sw;
        public Logger()
        {
            if (File.Exists(LOG_DEBUG_ENABLE_FILENAME))
            {
                sw = new StreamWriter(LOG_DEBUG_OUTPUT_FILENAME, true) { AutoFlush = true };
                _allowAllLogingFile = true;
            }
        }
        
        public void Log(sbyte playerId, string className, string message)
        {
            if (sw == null || !(_allowAllLogingFile || _playerIdsFile.Contains(playerId) || _allowedClassesFile.Contains(className)))
            {
                return;
            }
            // Builders run in parallel and log from several threads.
            lock (sw)
            {
                sw.WriteLine(prepareLogLine(playerId, className, message));
            }
        }

        /// <summary>
        /// CONSOLE lines are also written to the console; every level goes on as a line of no player.
        /// </summary>
        public void Log(LogLevel level, string className, string message)
        {
            if (level == LogLevel.CONSOLE)
            {
                Console.WriteLine(prepareLogLine(-1, className, message));
            }
            Log(-1, className, message);
        }

        static string prepareLogLine(sbyte playerId, string className, string message)
        {
            // Game time is formatted with hh, so the hours wrap after 24.
            var time = TimeSpan.FromSeconds(GameData.Instance.playerFunctions.GetGameTimeSeconds());
            string t = time.ToString(@"hh\:mm\:ss");

            var line = $"Time: {t} Player {playerId}: [{className}] {message}";
            return line;
        }
    }
}
