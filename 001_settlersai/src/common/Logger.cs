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
