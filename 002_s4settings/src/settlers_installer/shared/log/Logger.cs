/*
 * Static log4net wrapper. The static constructor configures the root logger once to write to
 * log.txt in the current directory, replacing the file's earlier content on each start. The
 * methods forward messages at their levels. LogError also breaks into an attached debugger and
 * remembers the exception it was given.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace settlers_installer.shared.log
{
    static class Logger
    {

        /// <summary>
        /// Stays null only if the static constructor has not run, which is why callers use
        /// null-conditional access.
        /// </summary>
        static log4net.ILog? log = null;

        static readonly List<int> seenIds = new List<int>();

        /// <summary>
        /// Each LogError call overwrites this, including with null, so it holds only the most
        /// recent exception.
        /// </summary>
        static Exception? lastException = null;

        static Logger()
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository();

            var patternLayout = new PatternLayout { ConversionPattern = "%date %level %message%newline" };
            patternLayout.ActivateOptions();

            var fileAppender = new FileAppender { File = "log.txt", Layout = patternLayout, AppendToFile = false };
            fileAppender.ActivateOptions();

            hierarchy.Root.AddAppender(fileAppender);
            hierarchy.Root.Level = log4net.Core.Level.All;

            hierarchy.Configured = true;
            // The log instance is fetched only after the appender and level are set, so the first
            // message already goes to log.txt.
            BasicConfigurator.Configure(hierarchy);
            log = LogManager.GetLogger(hierarchy.Name);

            log.Info("Started logging");
        }

        public static void LogInfo(string msg)
        {
            log?.Info(msg);
        }

        /// <summary>
        /// Calls are removed from builds without the DEBUG symbol, including evaluation of their
        /// arguments.
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogDebug(string msg)
        {
            log?.Debug(msg);
        }

        public static void LogError(string msg, Exception? e = null)
        {
            // While debugging, every logged error stops execution at this point.
            if (Debugger.IsAttached)
                Debugger.Break();
            if (log != null)
            {
                log.Error(msg, e);
                lastException = e;
            }
        }

        public static Exception? GetLastException()
        {
            return lastException;
        }

        [Conditional("DEBUG")]
        public static void LogDebugOnce(string msg, int id)
        {
            if (seenIds.Contains(id))
                return;

            seenIds.Add(id);
        }
    }

}
