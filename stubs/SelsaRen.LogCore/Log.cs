// Stand-in for the core engine's managed surface, namespace SelsaRen.Log: the engine entry points
// (CoreEngineer), its logging configuration and log file (CoreConfig), and the types that
// SelsaRen.LogCore/Module1.cs hands to the user interface. Log messages and job progress go through
// Module1's bridge functions, as they do from the native engine.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using SelsaRen.Engine;

namespace SelsaRen.Log
{
    /// <summary>Logging levels; the values equal those of SelsaRen.Common.Logging.LoggingLevel.</summary>
    public enum LogMessageLevel
    {
        None,
        Critical,
        Failure,
        Error,
        Warning,
        Information,
        Debug
    }

    /// <summary>The kinds of work the engine reports progress for.</summary>
    public enum EngineJob
    {
        None,
        ReadBackup,
        Restore,
        Remove
    }

    /// <summary>A log sequence number.</summary>
    public struct Lsn
    {
        public Lsn(uint file, uint offset, ushort slot)
        {
            File = file;
            Offset = offset;
            Slot = slot;
        }

        public uint File { get; private set; }
        public uint Offset { get; private set; }
        public ushort Slot { get; private set; }
    }

    /// <summary>Receives the engine's job progress; the engine's caller hands one in through CoreEngineer.UserInterfaceObject.</summary>
    public interface IEngineUserInterface
    {
        void StartingJob(EngineJob job, Lsn startLsn, Lsn endLsn);
        void StartingJob(EngineJob job, ulong maxSteps);
        void IncrementStep(EngineJob job);
        void UpdateProgress(EngineJob job, Lsn lsn);
        void UpdateProgress(EngineJob job, ulong progressDatum);
        void FinishedJob(EngineJob job);
        bool IsJobCancelled(EngineJob job);
    }

    /// <summary>Makes the engine's field readers; the native engine keeps one per read.</summary>
    internal class FieldFactoryWorker
    {
    }

    public class LogException : Exception
    {
        public LogException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The engine's logger: every message goes to the engine log through Module1.</summary>
    public class CoreLogger
    {
        internal CoreLogger()
        {
        }

        public unsafe void Message(LogMessageLevel level, string message)
        {
            fixed (char* text = message ?? string.Empty)
            {
                Module1.RaiseLogMessage(null, null, (SelsaRen.Common._LoggingLevel)level, text);
            }
        }
    }

    /// <summary>A database known only from its backups.</summary>
    public class OfflineDatabase
    {
        internal OfflineDatabase(IList<IBackup> backups)
        {
            Backups = backups;
        }

        internal IList<IBackup> Backups { get; private set; }
    }

    public static class CoreEngineer
    {
        private static readonly CoreLogger s_log = new CoreLogger();

        public static string Version
        {
            get { return typeof(CoreEngineer).Assembly.GetName().Version.ToString(); }
        }

        public static CoreLogger Log
        {
            get { return s_log; }
        }

        /// <summary>Gets or sets the receiver of job progress; null runs the engine headless.</summary>
        public static IEngineUserInterface UserInterfaceObject { get; set; }

        public static unsafe void Initialize()
        {
            Module1.GetEngineInstance();
        }

        public static void ReleaseMemory()
        {
            Module1.CollectGarbage();
            Module1.WaitForFinalizers();
        }

        public static IBackupSource CreateBackupSource(IEnumerable<string> backupFiles)
        {
            if (backupFiles == null)
            {
                throw new ArgumentNullException("backupFiles");
            }

            var backups = new List<IBackup>();
            var source = new BackupSource(backups);
            foreach (var file in backupFiles)
            {
                backups.AddRange(BackupFileReader.Read(file, source));
            }

            if (backups.Count == 0)
            {
                throw new ArgumentException("No valid SQL Server backup was found in the given files.");
            }
            return source;
        }

        public static SelsaRen.Log.Database.Database CreateDatabase(SelsaRen.Log.Database.ConnectionProperties connectionProperties, bool silent)
        {
            var database = new SelsaRen.Log.Database.Database(connectionProperties);
            if (!silent && database.Version == SqlServerVersion.UNKNOWN)
            {
                database.Dispose();
                throw new NotSupportedException("The SQL Server version is not supported.");
            }
            return database;
        }

        public static OfflineDatabase CreateOfflineDatabase(IEnumerable<IBackup> backups)
        {
            var valid = backups.Where(backup => backup != null).ToList();
            if (valid.Count == 0)
            {
                throw new ArgumentException("No valid backup was given.");
            }
            return new OfflineDatabase(valid);
        }
    }

    public class CoreConfig
    {
        private static readonly object s_lock = new object();
        private static LoggingConfiguration s_logging;

        protected CoreConfig()
        {
        }

        /// <summary>Where the log file goes and how large it and its backups grow.</summary>
        public class LoggingConfiguration
        {
            public long maximumLogSize;
            public int maximumNumberOfLogBackups;
            public string logFileName;
            public string logFolder;
            public bool loggingEnabled;
            public bool logStatistics;
            public bool useInterprocessLogger;
            public bool logInBackground;
        }

        internal static string IntermediateFilesPath { get; private set; }

        public static void ConfigureLogging(LoggingConfiguration config)
        {
            if (config.loggingEnabled)
            {
                Directory.CreateDirectory(config.logFolder);
            }
            lock (s_lock)
            {
                s_logging = config;
            }
        }

        public static void ConfigureIntermediateFilesPath(string path)
        {
            Directory.CreateDirectory(path);
            IntermediateFilesPath = path;
        }

        /// <summary>Appends one message to the log file, first moving a full file to its numbered backups.</summary>
        internal static unsafe void RaiseOnMessageLogged(SelsaRen.Common._LoggingLevel level, char* message)
        {
            var config = s_logging;
            if (config == null || !config.loggingEnabled || level == SelsaRen.Common._LoggingLevel.None)
            {
                return;
            }

            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-11} {3}{4}",
                DateTime.Now, Process.GetCurrentProcess().Id, level, new string(message), Environment.NewLine);
            string path = Path.Combine(config.logFolder, config.logFileName);

            lock (s_lock)
            {
                // A log file that cannot be written loses the message; it never fails the work being logged.
                try
                {
                    var file = new FileInfo(path);
                    if (file.Exists && file.Length + line.Length > config.maximumLogSize)
                    {
                        RotateLogFiles(path, config.maximumNumberOfLogBackups);
                    }
                    File.AppendAllText(path, line);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        private static void RotateLogFiles(string path, int backups)
        {
            for (int i = backups; i >= 1; i--)
            {
                string older = path + "." + i.ToString(CultureInfo.InvariantCulture);
                string newer = i == 1 ? path : path + "." + (i - 1).ToString(CultureInfo.InvariantCulture);
                if (File.Exists(older))
                {
                    File.Delete(older);
                }
                if (File.Exists(newer))
                {
                    File.Move(newer, older);
                }
            }
            File.Delete(path);
        }
    }
}
