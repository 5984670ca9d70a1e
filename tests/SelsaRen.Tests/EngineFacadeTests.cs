/*
 * Tests BackupsAnalyzer over backup files written to a temporary folder: whether striped media
 * sets are valid, the database name and highest version, the newest full and differential sets,
 * and the restore chain from LastKnownConfiguration. It also tests Config.ConfigureLogging.
 * Analyze writes each BackupSet to its own file and builds the analyzer from a backup source made
 * of those files. The order of the arguments is therefore the order of the files, not of the
 * backup times, and several tests shuffle it on purpose. Dispose removes each test's folder.
 */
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
            // The index keeps the file names distinct: b0.bak, b1.bak and so on.
            var files = sets.Select((set, i) => m_folder.WriteBackup("b" + i + ".bak", set)).ToList();
            return new BackupsAnalyzer(Restore.Engine.CreateBackupSource(files));
        }

        [Fact]
        public void ValidStripedSetGivesItsDatabaseAndHighestVersion()
        {
            var first = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 1 };
            // The second member shares the first one's SetGuid and MediaSet, which makes the two
            // files one striped set with sequences 1 and 2. Only the second member carries Version
            // 852.
            var second = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 2, SetGuid = first.SetGuid, MediaSet = first.MediaSet, Version = 852 };

            var analyzer = Analyze(first, second);

            Assert.True(analyzer.IsValid);
            // The first BackupSet argument is the backup type, not the name; the sets keep their
            // default Database value, which the test expects to be Sales.
            Assert.Equal("Sales", analyzer.DatabaseName);
            // The highest version across the members is expected, here 852 from the second file.
            Assert.Equal(852, analyzer.HighestDatabaseVersion);
        }

        [Fact]
        public void IncompleteMediaSetOrDuplicateFamilyMemberIsNotValid()
        {
            // One member of a two-member family leaves the media set incomplete. DatabaseName then
            // throws instead of returning a name.
            var incomplete = Analyze(new BackupSet("Database", Day) { FamilyCount = 2 });
            Assert.False(incomplete.AreMediaSetsComplete);
            Assert.Throws<InvalidOperationException>(() => incomplete.DatabaseName);

            var first = new BackupSet("Database", Day) { FamilyCount = 2, FamilySequence = 1 };
            // The same sequence appears twice, so two files are present but member 2 is missing.
            // Counting files alone must not pass this set as complete.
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

            // The arguments are shuffled so that the newest sets cannot be picked by file order.
            var analyzer = Analyze(oldFull, newDiff, newFull, oldDiff);

            Assert.Equal(newFull.SetGuid, analyzer.LastFullBackupSet.Single().BackupSetGuid);
            Assert.Equal(newDiff.SetGuid, analyzer.LastDifferentialBackupSet.Single().BackupSetGuid);
            // With no full backup, LastFullBackupSet is null rather than an empty collection.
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

            // Files are given out of time order. The expected chain is the full set, the
            // differential, then only the logs after the differential, in time order. The log at
            // one hour, between the full and the differential, is left out.
            var chain = Analyze(log2, full, log1, diff, logBeforeDiff).LastKnownConfiguration.Select(b => b.BackupSetGuid).ToList();

            Assert.Equal(new[] { full.SetGuid, diff.SetGuid, log1.SetGuid, log2.SetGuid }, chain);
        }

        [Fact]
        public void ConfigureLoggingRefusesForegroundAndWritesTheLogFile()
        {
            // 1 << 20 is 1,048,576. The log is expected at logFolder combined with logFileName.
            var configuration = new CoreConfig.LoggingConfiguration
            {
                maximumLogSize = 1 << 20,
                maximumNumberOfLogBackups = 1,
                logFileName = "engine.log",
                logFolder = m_folder.File("LOG"),
                loggingEnabled = true,
                logInBackground = false
            };
            // Foreground logging is refused with ArgumentException; the test then switches to
            // background logging and configures again.
            Assert.Throws<ArgumentException>(() => Config.ConfigureLogging(configuration));

            configuration.logInBackground = true;
            Config.ConfigureLogging(configuration);
            Logger.Warning("disk {0} is almost full", "D:");

            // The file is read right after the Warning call, so the formatted message must already
            // be in it at that point.
            Assert.Contains("disk D: is almost full", File.ReadAllText(Path.Combine(configuration.logFolder, "engine.log")));
        }
    }
}
