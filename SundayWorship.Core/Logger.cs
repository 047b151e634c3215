using System;
using log4net;
using log4net.Config;
using log4net.Core;

namespace SundayWorship
{
    /// <summary>
    /// The program's log, written through log4net as the application's configuration file sets it
    /// up.
    /// </summary>
    public static class Logger
    {
        private static readonly ILog s_log = CreateLog();

        private static ILog CreateLog()
        {
            XmlConfigurator.Configure();
            return LogManager.GetLogger(typeof(Logger));
        }

        /// <summary>
        /// Returns false when no log is configured, so the message could not be written.
        /// </summary>
        public static bool Log(string message)
        {
            if (!s_log.Logger.Repository.Configured || !s_log.IsInfoEnabled)
                return false;

            s_log.Info(message);
            return true;
        }

        public static void Log(string format, params object[] args)
        {
            Log(Level.Info, format, args);
        }

        public static void Log(Level level, string format, params object[] args)
        {
            s_log.Logger.Log(typeof(Logger), level, args.Length == 0 ? format : string.Format(format, args), null);
        }

        public static void Log(Level level, string message, Exception ex)
        {
            s_log.Logger.Log(typeof(Logger), level, message, ex);
        }
    }
}
