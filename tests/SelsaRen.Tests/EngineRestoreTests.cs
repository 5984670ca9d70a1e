using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelsaRen.Engine;
using SelsaRen.Log;
using SelsaRen.Restore;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The engine stand-in's online database and virtual restore against the SQL Server stand-in.</summary>
    public class EngineRestoreTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();
        private readonly List<string> m_statements = new List<string>();

        public EngineRestoreTests()
        {
            RestoreManager.ConnectDriver();
        }

        public void Dispose()
        {
            CoreEngineer.UserInterfaceObject = null;
            m_sql.Dispose();
        }

        private void Execute(SelsaRen.Log.Database.ConnectionProperties properties, string query, bool ignoreException)
        {
            m_statements.Add(query);
            m_sql.Execute(properties, query, ignoreException);
        }

        private RestoreParameters Chain(string name, DateTime? stopAt = null)
        {
            var backups = Restore.Engine.CreateBackupSource(new[]
            {
                m_sql.Data.WriteBackup("sales.bak", new BackupSet("Database", Day), new BackupSet("DifferentialDatabase", Day.AddHours(1)) { Position = 2 }),
                m_sql.Data.WriteBackup("sales.trn", new BackupSet("TransactionLog", Day.AddHours(3)) { Position = 1 }, new BackupSet("TransactionLog", Day.AddHours(2)) { Position = 2 })
            });
            Directory.CreateDirectory(m_sql.Data.File("restore"));
            return new RestoreParameters(m_sql.ServerName, name, backups, m_sql.Data.File("restore"), RestorationType.Default, stopAt);
        }

        [Fact]
        public void OnlineDatabaseGivesServerVersionAndFiles()
        {
            using (var database = Restore.Engine.CreateDatabase(m_sql.Properties()))
            {
                Assert.Equal(SqlServerVersion.SQLSERVER2014, database.Version);
                Assert.Equal(new[] { m_sql.Data.File("sql/master.mdf"), m_sql.Data.File("sql/master_log.ldf") }, database.GetDatabasePhysicalFilenames("master"));
                Assert.Empty(database.GetDatabasePhysicalFilenames("nothing"));
            }
        }

        [Fact]
        public void RestoreMountsTheChainAndRemoveDatabaseTakesItAway()
        {
            var parameters = Chain("Virtual_Sales", Day.AddHours(2).AddMinutes(30));

            Restore.Engine.Restore(m_sql.Properties(), parameters, Execute);

            Assert.Contains("Virtual_Sales", m_sql.Databases());
            Assert.NotEqual(0u, parameters.RestoredDatabaseId);
            Assert.True(parameters.VirtualizedFsSize > 0);
            Assert.Equal(new[] { "RESTORE DATABASE", "RESTORE DATABASE", "RESTORE LOG", "RESTORE LOG", "RESTORE DATABASE" }, m_statements.Select(s => s.Substring(0, s.IndexOf('[') - 1)));
            Assert.Contains("WITH FILE = 2, STOPAT = N'2026-03-02T10:30:00'", m_statements[2]);
            Assert.Contains("WITH FILE = 1, STOPAT", m_statements[3]);

            string[] files;
            using (var database = Restore.Engine.CreateDatabase(m_sql.Properties()))
            {
                files = database.GetDatabasePhysicalFilenames("Virtual_Sales").ToArray();
            }
            Assert.Equal(2, files.Length);
            Assert.All(files, file => Assert.StartsWith(string.Format(@"{0}\{1}", parameters.RestorePath, parameters.RestoreGuid), file));
            Assert.Equal(104857600, new FileInfo(files[0]).Length);

            Restore.Engine.RemoveDatabase(parameters.RestoredDatabaseId, m_sql.Properties(), files, Execute);

            Assert.DoesNotContain("Virtual_Sales", m_sql.Databases());
            Assert.False(File.Exists(files[0]));
            Assert.Throws<ArgumentException>(() => Restore.Engine.RemoveDatabase(parameters.RestoredDatabaseId, m_sql.Properties(), files, Execute));
        }

        [Fact]
        public void FailedRestoreLeavesNothingAndDropsNoDatabaseItDidNotMake()
        {
            Restore.Engine.Restore(m_sql.Properties(), Chain("Taken"), Execute);
            m_statements.Clear();

            var clash = Chain("Taken");
            Assert.Throws<System.Data.SqlClient.SqlException>(() => Restore.Engine.Restore(m_sql.Properties(), clash, Execute));
            Assert.Contains("Taken", m_sql.Databases());
            Assert.DoesNotContain(m_statements, s => s.StartsWith("DROP"));
            Assert.False(Directory.Exists(string.Format(@"{0}\{1}", clash.RestorePath, clash.RestoreGuid)));

            var missing = Chain("Missing");
            File.Delete(m_sql.Data.File("sales.trn"));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => Restore.Engine.Restore(m_sql.Properties(), missing, Execute));
            Assert.DoesNotContain(m_sql.Databases(), name => name == "Missing");

            RestoreManager.DisconnectDriver();
            Assert.Throws<InvalidOperationException>(() => Restore.Engine.Restore(m_sql.Properties(), Chain("NoDriver"), Execute));
            Assert.Throws<InvalidOperationException>(() => Restore.Engine.UpdatePidWhiteList());
        }

        [Fact]
        public void LoadDatabaseGivesANewIdOnlyWhileTheFilesAreThere()
        {
            var parameters = Chain("Loaded");
            Restore.Engine.Restore(m_sql.Properties(), parameters, Execute);

            uint id = Restore.Engine.LoadDatabase(new RestoreParameters(parameters));
            Assert.NotEqual(parameters.RestoredDatabaseId, id);

            Directory.Delete(string.Format(@"{0}\{1}", parameters.RestorePath, parameters.RestoreGuid), true);
            Assert.Throws<DirectoryNotFoundException>(() => Restore.Engine.LoadDatabase(parameters));
        }

        [Fact]
        public void RestoreReportsItsStepsThroughModule1AndStopsWhenCancelled()
        {
            var progress = new ProgressRecorder();
            CoreEngineer.UserInterfaceObject = progress;

            Restore.Engine.Restore(m_sql.Properties(), Chain("Reported"), Execute);

            Assert.Equal(new[] { "start 5", "1", "2", "3", "4", "5", "finish" }, progress.Calls);

            progress.Cancel = true;
            progress.Calls.Clear();
            Assert.Throws<OperationCanceledException>(() => Restore.Engine.Restore(m_sql.Properties(), Chain("Cancelled"), Execute));
            Assert.Equal(new[] { "start 5", "finish" }, progress.Calls);
            Assert.DoesNotContain(m_sql.Databases(), name => name == "Cancelled");
        }

        private class ProgressRecorder : IEngineUserInterface
        {
            public readonly List<string> Calls = new List<string>();
            public bool Cancel;

            public void StartingJob(EngineJob job, Lsn startLsn, Lsn endLsn) { Calls.Add("start lsn"); }
            public void StartingJob(EngineJob job, ulong maxSteps) { Calls.Add("start " + maxSteps); }
            public void IncrementStep(EngineJob job) { Calls.Add("step"); }
            public void UpdateProgress(EngineJob job, Lsn lsn) { Calls.Add("lsn"); }
            public void UpdateProgress(EngineJob job, ulong progressDatum) { Calls.Add(progressDatum.ToString()); }
            public void FinishedJob(EngineJob job) { Calls.Add("finish"); }
            public bool IsJobCancelled(EngineJob job) { return Cancel; }
        }
    }
}
