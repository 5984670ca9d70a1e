using System;
using System.IO;
using System.Linq;
using SelsaRen.Common.Logging;
using SelsaRen.Engine;
using SelsaRen.Log;
using SelsaRen.Restore;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The engine facade (002) through the engine stand-in.</summary>
    public class EngineFacadeTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly TempFolder m_folder = new TempFolder();

        public void Dispose()
        {
            m_folder.Dispose();
        }

        private BackupsAnalyzer Analyze(params BackupSet[] sets)
        {
            var files = sets.Select((set, i) => m_folder.WriteBackup("b" + i + ".bak", set)).ToList();
            return new BackupsAnalyzer(Restore.Engine.CreateBackupSource(files));
        }

        [Fact]
        public void ValidStripedSetGivesItsDatabaseAndHighestVersion()
        {
            var first = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 1 };
            var second = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 2, SetGuid = first.SetGuid, MediaSet = first.MediaSet, Version = 852 };

            var analyzer = Analyze(first, second);

            Assert.True(analyzer.IsValid);
            Assert.Equal("Sales", analyzer.DatabaseName);
            Assert.Equal(852, analyzer.HighestDatabaseVersion);
        }

        [Fact]
        public void IncompleteMediaSetOrDuplicateFamilyMemberIsNotValid()
        {
            var incomplete = Analyze(new BackupSet("Database", Day) { FamilyCount = 2 });
            Assert.False(incomplete.AreMediaSetsComplete);
            Assert.Throws<InvalidOperationException>(() => incomplete.DatabaseName);

            var first = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 1 };
            var duplicate = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 1, SetGuid = first.SetGuid, MediaSet = first.MediaSet };
            Assert.False(Analyze(first, duplicate).IsValid);

            Assert.False(Analyze(new BackupSet("Database", Day), new BackupSet("Database", Day) { Database = "Other" }).AllOfSameDatabase);
        }

        [Fact]
        public void LastFullAndLastDifferentialSetsAreTheNewest()
        {
            var oldFull = new BackupSet("Database", Day);
            var newFull = new BackupSet("Database", Day.AddDays(1));
            var oldDiff = new BackupSet("DifferentialDatabase", Day.AddHours(2));
            var newDiff = new BackupSet("DifferentialDatabase", Day.AddDays(1).AddHours(2));

            var analyzer = Analyze(oldFull, newDiff, newFull, oldDiff);

            Assert.Equal(newFull.SetGuid, analyzer.LastFullBackupSet.Single().BackupSetGuid);
            Assert.Equal(newDiff.SetGuid, analyzer.LastDifferentialBackupSet.Single().BackupSetGuid);
            Assert.Null(Analyze(new BackupSet("TransactionLog", Day)).LastFullBackupSet);
        }

        [Fact]
        public void LastKnownConfigurationIsFullDifferentialAndTheLogsAfterIt()
        {
            var full = new BackupSet("Database", Day);
            var logBeforeDiff = new BackupSet("TransactionLog", Day.AddHours(1));
            var diff = new BackupSet("DifferentialDatabase", Day.AddHours(2));
            var log1 = new BackupSet("TransactionLog", Day.AddHours(3));
            var log2 = new BackupSet("TransactionLog", Day.AddHours(4));

            var chain = Analyze(log2, full, log1, diff, logBeforeDiff).LastKnownConfiguration.Select(b => b.BackupSetGuid).ToList();

            Assert.Equal(new[] { full.SetGuid, diff.SetGuid, log2.SetGuid, log1.SetGuid }, chain);
        }

        [Fact]
        public void CreateBackupSourceReadsEverySetOfEveryFile()
        {
            var one = m_folder.WriteBackup("one.bak", new BackupSet("Database", Day), new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 });
            var two = m_folder.WriteBackup("two.trn", new BackupSet("TransactionLog", Day.AddHours(2)));

            var backups = Restore.Engine.CreateBackupSource(new[] { one, two }).ToList();

            Assert.Equal(3, backups.Count);
            Assert.Equal(new uint[] { 1, 2, 1 }, backups.Select(b => b.Position));
            Assert.Equal(BackupType.TransactionLog, backups[2].Type);
            Assert.Equal(two, backups[2].FileName);
        }

        [Fact]
        public void CreateBackupSourceFailsOnMissingEmptyOrForeignFiles()
        {
            Assert.Throws<ArgumentNullException>(() => Restore.Engine.CreateBackupSource((string[])null));
            Assert.Throws<FileNotFoundException>(() => Restore.Engine.CreateBackupSource(m_folder.File("missing.bak")));

            File.WriteAllText(m_folder.File("foreign.bak"), "not a backup");
            Assert.Throws<ArgumentException>(() => Restore.Engine.CreateBackupSource(m_folder.File("foreign.bak")));
        }

        [Theory]
        [InlineData("", "Db", "full", RestoreParametersExceptionType.MissingServerName)]
        [InlineData("SQL01", "", "full", RestoreParametersExceptionType.MissingDatabaseName)]
        [InlineData("SQL01", "Db", null, RestoreParametersExceptionType.MissingBackups)]
        [InlineData("SQL01", "Db", "", RestoreParametersExceptionType.NoBackupsSpecified)]
        [InlineData("SQL01", "Db", "full,null", RestoreParametersExceptionType.NullBackupSpecified)]
        [InlineData("SQL01", "Db", "full,other", RestoreParametersExceptionType.BackupInfoAndParamsDatabaseNameAreNotTheSame)]
        [InlineData("SQL01", "Db", "full,full", RestoreParametersExceptionType.MultipleFullBackupsSelected)]
        [InlineData("SQL01", "Db", "full,diff,diff", RestoreParametersExceptionType.MultipleDiffBackupsSelected)]
        [InlineData("SQL01", "Db", "diff,log", RestoreParametersExceptionType.MissingFullBackup)]
        [InlineData("SQL01", "Db", "log,full", RestoreParametersExceptionType.EarliestBackupIsNotFullBackup)]
        [InlineData("SQL01", "Db", "full,log,diff", RestoreParametersExceptionType.DiffBackupIsNotSecondEarliest)]
        public void RestoreParametersRefuseAnIncorrectChain(string server, string database, string chain, RestoreParametersExceptionType expected)
        {
            var backups = chain == null ? null : chain.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select((kind, i) =>
            {
                if (kind == "null")
                {
                    return null;
                }
                var set = new BackupSet(kind == "diff" ? "DifferentialDatabase" : kind == "log" ? "TransactionLog" : "Database", Day.AddHours(i));
                set.Database = kind == "other" ? "Other" : "Sales";
                return Restore.Engine.CreateBackupSource(m_folder.WriteBackup("c" + i + ".bak", set)).Single();
            }).ToList();

            var error = Assert.Throws<IncorrectRestoreParametersException>(() => new RestoreParameters(server, database, backups, m_folder.Path));

            Assert.Equal(expected, error.ExceptionType);
        }

        [Fact]
        public void FullDifferentialAndLogsMakeValidParameters()
        {
            var backups = Restore.Engine.CreateBackupSource(m_folder.WriteBackup("all.bak",
                new BackupSet("Database", Day), new BackupSet("DifferentialDatabase", Day.AddHours(1)) { Position = 2 },
                new BackupSet("TransactionLog", Day.AddHours(2)) { Position = 3 }));

            var parameters = new RestoreParameters("SQL01", "Virtual_Sales", backups, m_folder.Path);

            Assert.Equal(3, parameters.Backups.Count);
            Assert.Null(parameters.StopAt);
        }

        [Fact]
        public void ConfigureLoggingRefusesForegroundAndWritesTheLogFile()
        {
            var configuration = new CoreConfig.LoggingConfiguration
            {
                maximumLogSize = 1 << 20,
                maximumNumberOfLogBackups = 1,
                logFileName = "engine.log",
                logFolder = m_folder.File("LOG"),
                loggingEnabled = true,
                logInBackground = false
            };
            Assert.Throws<ArgumentException>(() => Config.ConfigureLogging(configuration));

            configuration.logInBackground = true;
            Config.ConfigureLogging(configuration);
            Logger.Warning("disk {0} is almost full", "D:");

            Assert.Contains("disk D: is almost full", File.ReadAllText(Path.Combine(configuration.logFolder, "engine.log")));
        }
    
        [Fact]
        public void FullLogFileMovesToItsNumberedBackups()
        {
            var configuration = new CoreConfig.LoggingConfiguration
            {
                maximumLogSize = 200,
                maximumNumberOfLogBackups = 1,
                logFileName = "engine.log",
                logFolder = m_folder.File("LOG"),
                loggingEnabled = true,
                logInBackground = true
            };
            Config.ConfigureLogging(configuration);

            for (int i = 0; i < 6; i++)
            {
                Logger.Info("message number {0} of six", i);
            }

            var log = Path.Combine(configuration.logFolder, "engine.log");
            Assert.Contains("message number 5", File.ReadAllText(log));
            Assert.Contains("message number", File.ReadAllText(log + ".1"));
            Assert.False(File.Exists(log + ".2"));
            Assert.True(new FileInfo(log).Length <= 200);
        }
    }
}
