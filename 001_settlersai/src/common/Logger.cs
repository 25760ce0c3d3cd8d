using System;
using System.Collections.Generic;
using System.IO;

namespace settlers_ai.common
{
    /// <summary>
    /// Log is empty, so every call is a no-op, and the filter fields and file names are not used by
    /// the code shown.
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
            
        }
        
        public void Log(sbyte playerId, string className, string message)
        {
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
