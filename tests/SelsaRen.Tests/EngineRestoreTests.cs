/*
 * Runs a restore through Restore.Engine with a recording IEngineUserInterface placed in
 * CoreEngineer.UserInterfaceObject, then checks the calls it receives on success and on
 * cancellation. The constructor calls RestoreManager.ConnectDriver before every test. Dispose
 * clears the static UserInterfaceObject so that the recorder does not reach later tests, then
 * releases the SQL fixture. Chain writes a file holding a full and a differential set and a file
 * holding two log sets, and builds the parameters for a restore into its own folder.
 */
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
    /// <summary>Module1's bridges (001): a restore's steps reach the engine's user interface object.</summary>
    public class EngineRestoreTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();

        public EngineRestoreTests()
        {
            RestoreManager.ConnectDriver();
        }

        public void Dispose()
        {
            CoreEngineer.UserInterfaceObject = null;
            m_sql.Dispose();
        }

        private RestoreParameters Chain(string name)
        {
            var backups = Restore.Engine.CreateBackupSource(new[]
            {
                m_sql.Data.WriteBackup("sales.bak", new BackupSet("Database", Day), new BackupSet("DifferentialDatabase", Day.AddHours(1)) { Position = 2 }),
                m_sql.Data.WriteBackup("sales.trn", new BackupSet("TransactionLog", Day.AddHours(3)) { Position = 1 }, new BackupSet("TransactionLog", Day.AddHours(2)) { Position = 2 })
            });
            Directory.CreateDirectory(m_sql.Data.File("restore"));
            return new RestoreParameters(m_sql.ServerName, name, backups, m_sql.Data.File("restore"), RestorationType.Default, null);
        }

        [Fact]
        public void RestoreReportsItsStepsThroughModule1AndStopsWhenCancelled()
        {
            var progress = new ProgressRecorder();
            CoreEngineer.UserInterfaceObject = progress;

            // m_sql.Execute is passed as the means of running queries.
            Restore.Engine.Restore(m_sql.Properties(), Chain("Reported"), m_sql.Execute);

            // Five steps are announced, and each step is reported through UpdateProgress with its
            // number, then the job finishes; IncrementStep is never expected.
            Assert.Equal(new[] { "start 5", "1", "2", "3", "4", "5", "finish" }, progress.Calls);

            progress.Cancel = true;
            progress.Calls.Clear();
            // With Cancel set, the restore throws OperationCanceledException after announcing its
            // steps and reporting none. FinishedJob is still called, and no database named
            // Cancelled may remain.
            Assert.Throws<OperationCanceledException>(() => Restore.Engine.Restore(m_sql.Properties(), Chain("Cancelled"), m_sql.Execute));
            Assert.Equal(new[] { "start 5", "finish" }, progress.Calls);
            Assert.DoesNotContain(m_sql.Databases(), name => name == "Cancelled");
        }

        /// <summary>
        /// Each call is recorded as a string. The Lsn overloads would record "start lsn" or "lsn",
        /// which neither expected list contains.
        /// </summary>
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
