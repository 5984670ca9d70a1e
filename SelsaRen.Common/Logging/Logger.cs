using System;
using System.Globalization;

namespace SelsaRen.Common.Logging
{
    /// <summary>Logging levels, from the most severe to the most verbose.</summary>
    public enum LoggingLevel
    {
        None,
        Critical,
        Failure,
        Error,
        Warning,
        Information,
        Debug
    }

    public delegate void MessageLoggedEventHandler(LoggingLevel level, string message);

    /// <summary>
    /// The common library's logger. It writes nothing itself: each message at or above Level is
    /// handed to the MessageLogged subscribers, which write it where the program configured.
    /// </summary>
    public static class Logger
    {
        private static LoggingLevel s_level = LoggingLevel.Information;

        public static event MessageLoggedEventHandler MessageLogged;

        public static LoggingLevel Level
        {
            get { return s_level; }
            set { s_level = value; }
        }

        /// <summary>The folder the program's log files are written to.</summary>
        public static string LogFolder { get; set; }

        public static void Debug(string format, params object[] args)
        {
            Write(LoggingLevel.Debug, format, args);
        }

        public static void Info(string format, params object[] args)
        {
            Write(LoggingLevel.Information, format, args);
        }

        public static void Warning(string format, params object[] args)
        {
            Write(LoggingLevel.Warning, format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Write(LoggingLevel.Error, format, args);
        }

        public static void Fatal(string format, params object[] args)
        {
            Write(LoggingLevel.Critical, format, args);
        }

        public static void Exception(Exception exception)
        {
            Write(LoggingLevel.Error, "{0}", new object[] { exception });
        }

        private static void Write(LoggingLevel level, string format, object[] args)
        {
            var handler = MessageLogged;
            if (handler == null || level > s_level)
            {
                return;
            }
            handler(level, args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args));
        }
    }
}
