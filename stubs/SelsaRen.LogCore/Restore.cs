// Stand-in for the core engine's virtual restore, namespace SelsaRen.Restore. The native engine
// mounts a backup chain on SQL Server with its file-system driver serving the data files from the
// backups. Here RestoreManager sends the RESTORE statements of the chain through the delegate it
// is given, makes the database's files as sparse files (only their first page is written, as the
// driver's virtual files take no space), and keeps the mounted databases and the driver's state.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using SelsaRen.Engine;
using SelsaRen.Log;
using SelsaRen.Log.Database;

namespace SelsaRen.Restore
{
    public enum RestorationType
    {
        Default
    }

    public enum RestoreParametersExceptionType
    {
        MissingDatabaseName,
        MissingServerName,
        MissingBackups,
        NoBackupsSpecified,
        NullBackupSpecified,
        BackupInfoAndParamsDatabaseNameAreNotTheSame,
        MultipleFullBackupsSelected,
        MultipleDiffBackupsSelected,
        MissingFullBackup,
        EarliestBackupIsNotFullBackup,
        DiffBackupIsNotSecondEarliest
    }

    [Serializable]
    public class IncorrectRestoreParametersException : Exception
    {
        public IncorrectRestoreParametersException(RestoreParametersExceptionType exceptionType, string message)
            : base(message)
        {
            ExceptionType = exceptionType;
        }

        protected IncorrectRestoreParametersException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            ExceptionType = (RestoreParametersExceptionType)info.GetInt32("ExceptionType");
        }

        public RestoreParametersExceptionType ExceptionType { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ExceptionType", (int)ExceptionType);
        }
    }

    /// <summary>What to restore (a chain of backups of one database), where, under which name, and up to when.</summary>
    [Serializable]
    public class RestoreParameters
    {
        private readonly RestorationType m_restorationType;

        public RestoreParameters(string serverName, string databaseName, IEnumerable<IBackup> backups, string restorePath)
            : this(serverName, databaseName, backups, restorePath, RestorationType.Default, null)
        {
        }

        public RestoreParameters(string serverName, string databaseName, IEnumerable<IBackup> backups, string restorePath,
            RestorationType restorationType, DateTime? stopAt)
        {
            var list = backups == null ? null : backups.ToList();
            Validate(serverName, databaseName, list);

            RestoredServerName = serverName;
            RestoredDatabaseName = databaseName;
            Backups = list.AsReadOnly();
            RestorePath = restorePath;
            m_restorationType = restorationType;
            StopAt = stopAt;
        }

        public RestoreParameters(RestoreParameters other)
        {
            RestoredServerName = other.RestoredServerName;
            RestoredDatabaseName = other.RestoredDatabaseName;
            Backups = other.Backups.ToList().AsReadOnly();
            RestorePath = other.RestorePath;
            m_restorationType = other.m_restorationType;
            StopAt = other.StopAt;
            RestoredDatabaseId = other.RestoredDatabaseId;
            RestoreGuid = other.RestoreGuid;
            VirtualizedFsSize = other.VirtualizedFsSize;
        }

        public ReadOnlyCollection<IBackup> Backups { get; private set; }
        public string RestoredServerName { get; private set; }
        public string RestoredDatabaseName { get; set; }
        public uint RestoredDatabaseId { get; set; }
        public string RestorePath { get; private set; }
        public DateTime? StopAt { get; private set; }

        /// <summary>The folder under RestorePath that holds the database's files.</summary>
        public Guid RestoreGuid { get; internal set; }

        /// <summary>The bytes the driver serves from the backups instead of from the restored files.</summary>
        public ulong VirtualizedFsSize { get; set; }

        /// <summary>The backup sets in the order they are restored: full, differential, then logs by date.</summary>
        internal List<List<IBackup>> OrderedBackupSets
        {
            get
            {
                return Backups.GroupBy(backup => backup.BackupSetGuid)
                    .Select(set => set.OrderBy(backup => backup.MediaFamilySequenceNumber).ToList())
                    .OrderBy(set => SetOrder(set[0].Type)).ThenBy(set => set[0].StartDate)
                    .ToList();
            }
        }

        private static int SetOrder(BackupType type)
        {
            return type == BackupType.Database ? 0 : type == BackupType.DifferentialDatabase ? 1 : 2;
        }

        private static void Validate(string serverName, string databaseName, List<IBackup> backups)
        {
            if (string.IsNullOrEmpty(serverName))
            {
                Fail(RestoreParametersExceptionType.MissingServerName, "The server name is missing.");
            }
            if (string.IsNullOrEmpty(databaseName))
            {
                Fail(RestoreParametersExceptionType.MissingDatabaseName, "The database name is missing.");
            }
            if (backups == null)
            {
                Fail(RestoreParametersExceptionType.MissingBackups, "The backups are missing.");
            }
            if (backups.Count == 0)
            {
                Fail(RestoreParametersExceptionType.NoBackupsSpecified, "No backups were specified.");
            }
            if (backups.Any(backup => backup == null))
            {
                Fail(RestoreParametersExceptionType.NullBackupSpecified, "A null backup was specified.");
            }
            if (backups.Any(backup => backup.DatabaseName != backups[0].DatabaseName))
            {
                Fail(RestoreParametersExceptionType.BackupInfoAndParamsDatabaseNameAreNotTheSame, "The backups are not all of the same database.");
            }

            // One entry per backup set, earliest first.
            var sets = backups.GroupBy(backup => backup.BackupSetGuid).Select(set => set.First()).OrderBy(backup => backup.StartDate).ToList();
            if (sets.Count(set => set.Type == BackupType.Database) > 1)
            {
                Fail(RestoreParametersExceptionType.MultipleFullBackupsSelected, "More than one full backup was selected.");
            }
            if (sets.Count(set => set.Type == BackupType.DifferentialDatabase) > 1)
            {
                Fail(RestoreParametersExceptionType.MultipleDiffBackupsSelected, "More than one differential backup was selected.");
            }
            if (!sets.Any(set => set.Type == BackupType.Database))
            {
                Fail(RestoreParametersExceptionType.MissingFullBackup, "No full backup was selected.");
            }
            if (sets[0].Type != BackupType.Database)
            {
                Fail(RestoreParametersExceptionType.EarliestBackupIsNotFullBackup, "The earliest backup is not a full backup.");
            }
            int differential = sets.FindIndex(set => set.Type == BackupType.DifferentialDatabase);
            if (differential > 1)
            {
                Fail(RestoreParametersExceptionType.DiffBackupIsNotSecondEarliest, "The differential backup is not the second earliest backup.");
            }
        }

        private static void Fail(RestoreParametersExceptionType type, string message)
        {
            throw new IncorrectRestoreParametersException(type, message);
        }
    }

    /// <summary>Mounts and removes virtual databases, and keeps the driver's state.</summary>
    public static class RestoreManager
    {
        public delegate void ExecNonQueryDelegate(ConnectionProperties connectionProperties, string query, bool ignoreException);

        private const int PageSize = 8192;
        private const string DriverStateFileName = "driver.state";

        private static readonly object s_lock = new object();
        private static readonly Dictionary<uint, RestoreParameters> s_databases = new Dictionary<uint, RestoreParameters>();
        private static bool s_driverConnected;
        private static uint s_lastId;
        private static DateTime s_whiteListUpdated;

        /// <summary>Connects the driver; the last database id it gave out is kept in the intermediate files folder.</summary>
        public static void ConnectDriver()
        {
            lock (s_lock)
            {
                string state = DriverStatePath;
                uint lastId;
                if (state != null && File.Exists(state) && uint.TryParse(File.ReadAllText(state), out lastId))
                {
                    s_lastId = Math.Max(s_lastId, lastId);
                }
                s_driverConnected = true;
            }
        }

        public static void DisconnectDriver()
        {
            lock (s_lock)
            {
                s_driverConnected = false;
            }
        }

        /// <summary>Refreshes the driver's list of processes allowed to read the virtual files.</summary>
        public static void UpdatePidWhiteList()
        {
            lock (s_lock)
            {
                EnsureDriverConnected();
                s_whiteListUpdated = DateTime.UtcNow;
            }
        }

        public static void Restore(ConnectionProperties connectionProperties, RestoreParameters parameters, ExecNonQueryDelegate execFunc)
        {
            lock (s_lock)
            {
                EnsureDriverConnected();
            }

            var sets = parameters.OrderedBackupSets;
            parameters.RestoreGuid = Guid.NewGuid();
            string folder = DatabaseFolder(parameters);
            string name = QuoteName(parameters.RestoredDatabaseName);

            bool created = false;
            Directory.CreateDirectory(folder);
            unsafe
            {
                Module1.StartJob(null, SelsaRen.EngineCore.EngineJob.Restore, (ulong)sets.Count + 1);
            }
            try
            {
                var moves = new StringBuilder();
                foreach (var file in ((Backup)sets[0][0]).LogicalFiles)
                {
                    string path = Path.Combine(folder, file.Name + (file.IsLog ? ".ldf" : ".mdf"));
                    CreateVirtualFile(path, file.Size, parameters.RestoreGuid);
                    moves.AppendFormat("MOVE {0} TO {1}, ", QuoteString(file.Name), QuoteString(path));
                }

                for (int i = 0; i < sets.Count; i++)
                {
                    ThrowIfCancelled();
                    var set = sets[i];
                    var statement = new StringBuilder();
                    statement.AppendFormat("RESTORE {0} {1} FROM {2} WITH FILE = {3}, ",
                        set[0].Type == BackupType.TransactionLog ? "LOG" : "DATABASE", name,
                        string.Join(", ", set.Select(backup => "DISK = " + QuoteString(backup.FileName))),
                        set[0].Position.ToString(CultureInfo.InvariantCulture));
                    if (i == 0)
                    {
                        statement.Append(moves);
                    }
                    if (set[0].Type == BackupType.TransactionLog && parameters.StopAt.HasValue)
                    {
                        statement.AppendFormat("STOPAT = {0}, ", QuoteString(parameters.StopAt.Value.ToString("s", CultureInfo.InvariantCulture)));
                    }
                    statement.Append("NORECOVERY, STATS = 10");

                    execFunc(connectionProperties, statement.ToString(), false);
                    created = true;
                    unsafe
                    {
                        Module1.UpdateJobProgress(null, SelsaRen.EngineCore.EngineJob.Restore, (ulong)i + 1);
                    }
                }

                ThrowIfCancelled();
                execFunc(connectionProperties, string.Format("RESTORE DATABASE {0} WITH RECOVERY", name), false);
                unsafe
                {
                    Module1.UpdateJobProgress(null, SelsaRen.EngineCore.EngineJob.Restore, (ulong)sets.Count + 1);
                }
            }
            catch
            {
                if (created)
                {
                    execFunc(connectionProperties, "DROP DATABASE " + name, true);
                }
                Directory.Delete(folder, true);
                throw;
            }
            finally
            {
                unsafe
                {
                    Module1.FinishJob(null, SelsaRen.EngineCore.EngineJob.Restore);
                }
            }

            parameters.VirtualizedFsSize = (ulong)parameters.Backups.Sum(backup => new FileInfo(backup.FileName).Length);
            parameters.RestoredDatabaseId = Register(parameters);
            CoreEngineer.Log.Message(LogMessageLevel.Information, string.Format(CultureInfo.InvariantCulture,
                "Database {0} mounted with id {1} in {2}", parameters.RestoredDatabaseName, parameters.RestoredDatabaseId, folder));
        }

        public static void RemoveDatabase(uint databaseId, ConnectionProperties connectionProperties, IEnumerable<string> databaseFiles, ExecNonQueryDelegate execFunc)
        {
            RestoreParameters parameters;
            lock (s_lock)
            {
                EnsureDriverConnected();
                if (!s_databases.TryGetValue(databaseId, out parameters))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "No database with id {0} is mounted.", databaseId));
                }
            }

            execFunc(connectionProperties, "DROP DATABASE " + QuoteName(parameters.RestoredDatabaseName), false);
            foreach (var file in databaseFiles)
            {
                File.Delete(file);
            }

            string folder = DatabaseFolder(parameters);
            if (Directory.Exists(folder) && !Directory.EnumerateFileSystemEntries(folder).Any())
            {
                Directory.Delete(folder);
            }

            lock (s_lock)
            {
                s_databases.Remove(databaseId);
            }
        }

        /// <summary>Mounts a database restored earlier again, under a new id; its files and its backups must still be there.</summary>
        public static uint LoadDatabase(RestoreParameters databaseConfigData)
        {
            lock (s_lock)
            {
                EnsureDriverConnected();
            }

            string folder = DatabaseFolder(databaseConfigData);
            if (!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException("The files of database " + databaseConfigData.RestoredDatabaseName + " are missing: " + folder);
            }
            foreach (var backup in databaseConfigData.Backups)
            {
                if (!File.Exists(backup.FileName))
                {
                    throw new FileNotFoundException("A backup of database " + databaseConfigData.RestoredDatabaseName + " is missing.", backup.FileName);
                }
            }
            return Register(databaseConfigData);
        }

        /// <summary>The folder of a database's files; Details in the client finds it the same way.</summary>
        private static string DatabaseFolder(RestoreParameters parameters)
        {
            return string.Format(@"{0}\{1}", parameters.RestorePath, parameters.RestoreGuid.ToString());
        }

        private static string DriverStatePath
        {
            get
            {
                string folder = CoreConfig.IntermediateFilesPath;
                return folder == null ? null : Path.Combine(folder, DriverStateFileName);
            }
        }

        private static uint Register(RestoreParameters parameters)
        {
            lock (s_lock)
            {
                uint id = ++s_lastId;
                s_databases[id] = new RestoreParameters(parameters) { RestoredDatabaseId = id };
                if (DriverStatePath != null)
                {
                    File.WriteAllText(DriverStatePath, id.ToString(CultureInfo.InvariantCulture));
                }
                return id;
            }
        }

        private static void EnsureDriverConnected()
        {
            if (!s_driverConnected)
            {
                throw new InvalidOperationException("The driver is not connected.");
            }
        }

        private static unsafe void ThrowIfCancelled()
        {
            if (Module1.IsJobCancelled(null, SelsaRen.EngineCore.EngineJob.Restore))
            {
                throw new OperationCanceledException("The restore was cancelled.");
            }
        }

        /// <summary>A sparse file of the given size, with only its first page written.</summary>
        private static void CreateVirtualFile(string path, long size, Guid restoreGuid)
        {
            using (var stream = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
            {
                var page = new byte[PageSize];
                Encoding.ASCII.GetBytes("SELSAREN VIRTUAL FILE " + restoreGuid.ToString()).CopyTo(page, 0);
                stream.Write(page, 0, (int)Math.Min(size, PageSize));
                stream.SetLength(Math.Max(size, PageSize));
            }
        }

        private static string QuoteName(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string QuoteString(string value)
        {
            return "N'" + value.Replace("'", "''") + "'";
        }
    }
}
