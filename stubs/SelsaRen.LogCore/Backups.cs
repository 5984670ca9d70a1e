// Stand-in for the core engine's backup reader, namespace SelsaRen.Engine. SQL Server's own backup
// media format is replaced by a plain text format that the README documents: one file holds one
// or more backup sets, each with its server, database, type, position, dates, backup set GUID,
// media set id, media family count and sequence, database version and logical files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SelsaRen.Engine
{
    public enum BackupType
    {
        Unknown,
        Database,
        TransactionLog,
        File,
        DifferentialDatabase,
        DifferentialFile,
        Partial,
        DifferentialPartial,
        Full = Database,
        Complete = Database,
        Differential = DifferentialDatabase
    }

    /// <summary>SQL Server releases, oldest first.</summary>
    public enum SqlServerVersion
    {
        UNKNOWN,
        SQLSERVER70,
        SQLSERVER2000,
        SQLSERVER2005,
        SQLSERVER2008,
        SQLSERVER2008R2,
        SQLSERVER2012,
        SQLSERVER2014,
        UNKNOWN_AFTER_2014
    }

    /// <summary>One media family of one backup set, as found in one file.</summary>
    public interface IBackup
    {
        string ServerName { get; }
        string DatabaseName { get; }
        BackupType Type { get; }
        uint Position { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        string FileName { get; }
        string MediaName { get; }
        Guid BackupSetGuid { get; }
        Guid MediaSetId { get; }
        int MediaFamilyCount { get; }
        int MediaFamilySequenceNumber { get; }
        short DatabaseVersion { get; }
        IBackupSource Source { get; }
    }

    /// <summary>The backups read from a set of files.</summary>
    public interface IBackupSource : IEnumerable<IBackup>
    {
        bool Empty { get; }
    }

    /// <summary>A database file inside a backup set: its logical name, whether it is a log file, and its size.</summary>
    [Serializable]
    internal class LogicalFile
    {
        public string Name;
        public bool IsLog;
        public long Size;
    }

    [Serializable]
    internal class Backup : IBackup
    {
        [NonSerialized]
        private IBackupSource m_source;

        public Backup(IBackupSource source)
        {
            m_source = source;
            LogicalFiles = new List<LogicalFile>();
            MediaFamilyCount = 1;
            MediaFamilySequenceNumber = 1;
        }

        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public BackupType Type { get; set; }
        public uint Position { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string FileName { get; set; }
        public string MediaName { get { return FileName; } }
        public Guid BackupSetGuid { get; set; }
        public Guid MediaSetId { get; set; }
        public int MediaFamilyCount { get; set; }
        public int MediaFamilySequenceNumber { get; set; }
        public short DatabaseVersion { get; set; }
        public List<LogicalFile> LogicalFiles { get; private set; }

        public IBackupSource Source
        {
            get { return m_source; }
        }
    }

    internal class BackupSource : IBackupSource
    {
        private readonly List<IBackup> m_backups;

        public BackupSource(List<IBackup> backups)
        {
            m_backups = backups;
        }

        public bool Empty
        {
            get { return m_backups.Count == 0; }
        }

        public IEnumerator<IBackup> GetEnumerator()
        {
            return m_backups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Reads the stand-in backup format: a first line "SELSAREN-BACKUP 1", then a "[backupset]"
    /// line before the "key = value" lines of each set. Sets without a server, a database or a
    /// known type are not valid backups and are skipped.
    /// </summary>
    internal static class BackupFileReader
    {
        public const string Header = "SELSAREN-BACKUP 1";

        public static List<IBackup> Read(string fileName, IBackupSource source)
        {
            var result = new List<IBackup>();
            var lines = File.ReadAllLines(fileName);
            if (lines.Length == 0 || lines[0].Trim() != Header)
            {
                return result;
            }

            Backup current = null;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                if (line == "[backupset]")
                {
                    AddIfValid(result, current);
                    current = new Backup(source) { FileName = fileName };
                    continue;
                }

                int separator = line.IndexOf('=');
                if (current == null || separator < 0)
                {
                    continue;
                }
                try
                {
                    SetField(current, line.Substring(0, separator).Trim().ToLowerInvariant(), line.Substring(separator + 1).Trim());
                }
                catch (FormatException)
                {
                    current.Type = BackupType.Unknown;
                }
            }
            AddIfValid(result, current);
            return result;
        }

        private static void AddIfValid(List<IBackup> backups, Backup backup)
        {
            if (backup != null && !string.IsNullOrEmpty(backup.ServerName) && !string.IsNullOrEmpty(backup.DatabaseName) &&
                backup.Type != BackupType.Unknown)
            {
                backups.Add(backup);
            }
        }

        private static void SetField(Backup backup, string key, string value)
        {
            var culture = CultureInfo.InvariantCulture;
            switch (key)
            {
                case "position": backup.Position = uint.Parse(value, culture); break;
                case "server": backup.ServerName = value; break;
                case "database": backup.DatabaseName = value; break;
                case "type":
                    BackupType type;
                    backup.Type = Enum.TryParse(value, true, out type) ? type : BackupType.Unknown;
                    break;
                case "start": backup.StartDate = DateTime.Parse(value, culture, DateTimeStyles.RoundtripKind); break;
                case "end": backup.EndDate = DateTime.Parse(value, culture, DateTimeStyles.RoundtripKind); break;
                case "backupsetguid": backup.BackupSetGuid = Guid.Parse(value); break;
                case "mediasetid": backup.MediaSetId = Guid.Parse(value); break;
                case "familycount": backup.MediaFamilyCount = int.Parse(value, culture); break;
                case "familysequence": backup.MediaFamilySequenceNumber = int.Parse(value, culture); break;
                case "version": backup.DatabaseVersion = short.Parse(value, culture); break;
                case "file":
                    var parts = value.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 3)
                    {
                        throw new FormatException("A file line is: file = <logical name> <D|L> <size in bytes>");
                    }
                    backup.LogicalFiles.Add(new LogicalFile
                    {
                        Name = parts[0],
                        IsLog = parts[1].Equals("L", StringComparison.OrdinalIgnoreCase),
                        Size = long.Parse(parts[2], culture)
                    });
                    break;
            }
        }
    }
}
