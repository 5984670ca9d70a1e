using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using SelsaRen.Activation;
using SelsaRen.Common.Cli;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UpdaterService;
using SelsaRen.Restore;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The client's jobs that run without clicks (005 with the common and activation libraries).</summary>
    public class ClientTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();

        public ClientTests()
        {
            Ui.EnsureUserData();
        }

        public void Dispose()
        {
            RestoreOptions.Instance.History.Clear();
            m_sql.Dispose();
        }

        [Fact]
        public void RefreshBackupsListsHistoryOfflineAndMountedOnlineUntilTheServiceIsDown()
        {
            RestoreOptions.Instance.History.Add(m_sql.Parameters("Old"));
            using (var service = new ServiceHost())
            {
                var info = new ConnectionInfo { Application = "tests", Server = m_sql.ServerName, Username = SqlServerFixture.Login, Password = SqlServerFixture.Password };
                RestoreClientController.AttachDatabase(info, m_sql.Parameters("Mounted"), null);

                Assert.True(RestoreEngine.Instance.RefreshBackups());
                Assert.Equal(new[] { "Old:False", "Mounted:True" }, RestoreEngine.Instance.Backups.Select(b => b.DatabaseName + ":" + b.Online));

                service.Stop();
                Assert.False(RestoreEngine.Instance.RefreshBackups());
                Assert.Equal(new[] { "Old" }, RestoreEngine.Instance.Backups.Select(b => b.DatabaseName));
            }
        }

        [Fact]
        public void OptionsKeepAPasswordOnlyEncryptedAndOnlyWhenAsked()
        {
            var options = RestoreOptions.Instance;
            options.LastUsedSession.Password = "s3cret";
            options.LastUsedSession.StoreEncryptedPassword = true;
            options.Serialize();

            Assert.Equal("s3cret", options.LastUsedSession.Password);
            Assert.DoesNotContain("s3cret", File.ReadAllText(options.OptionsFileName));
            options.LastUsedSession.Password = null;
            options.Deserialize();
            Assert.Equal("s3cret", options.LastUsedSession.Password);

            options.LastUsedSession.StoreEncryptedPassword = false;
            options.Serialize();
            options.Deserialize();
            Assert.Equal(string.Empty, options.LastUsedSession.Password);
        }

        [Fact]
        public void TrialRunsFromTheFirstRunAndEndsWhenItsDaysAreOverOrItsDateIsWrong()
        {
            var manager = DllActivationManager<Restore2016ActivationManager>.Instance;
            File.Delete(manager.TrialFile);

            Assert.Equal(ActivationState.EvaluationActive, manager.State);
            Assert.Equal(manager.TotalTrialDays, manager.TrialDaysLeft);
            Assert.True(manager.IsRunnable);

            foreach (var firstRun in new[] { DateTime.UtcNow.AddDays(-manager.TotalTrialDays - 1), DateTime.UtcNow.AddDays(2) })
            {
                File.WriteAllText(manager.TrialFile, Crypto.Encrypt(firstRun.ToString("o")));
                Assert.Equal(ActivationState.EvaluationExpired, manager.State);
                Assert.False(manager.IsRunnable);
            }
            File.WriteAllText(manager.TrialFile, "not a date");
            Assert.False(manager.IsRunnable);

            string answer;
            Assert.False(manager.Activate("ABCD-1234", out answer));
            Assert.Contains("refused", answer);
            File.Delete(manager.TrialFile);
        }

        [Fact]
        public void SendLogsZipsTheClientAndServiceLogs()
        {
            Directory.CreateDirectory(m_sql.Data.File("client"));
            Directory.CreateDirectory(m_sql.Data.File("service"));
            File.WriteAllText(m_sql.Data.File("client/SelsaRen.Restore.log"), "client log");
            File.WriteAllText(m_sql.Data.File("service/SelsaRen.Restore.Service.log"), "service log");

            var zip = (string)typeof(RestoreCommon).GetMethod("ZipLogs", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { m_sql.Data.File("client"), m_sql.Data.File("service") });

            using (var archive = new ZipFile(zip))
            {
                Assert.Equal(new[] { "SelsaRen.Restore.log", "SelsaRen.Restore.Service.log" }, archive.Cast<ICSharpCode.SharpZipLib.Zip.ZipEntry>().Select(entry => entry.Name));
            }
        }

        [Fact]
        public void UpdateCheckFindsOnlyANewerVersion()
        {
            var current = ProductInfo.Instance.Version;
            File.WriteAllText("/tmp/selsaren-tests-version.txt", current + "\n");
            Assert.Null(AutoUpdater.FindNewerVersion());

            File.WriteAllText("/tmp/selsaren-tests-version.txt", new Version(current.Major, current.Minor + 1, 0) + "\nhttps://www.vendor.example/restore/download\n");
            var newer = AutoUpdater.FindNewerVersion();
            Assert.Equal(current.Minor + 1, newer.Item1.Minor);
            Assert.Equal("https://www.vendor.example/restore/download", newer.Item2);
            File.Delete("/tmp/selsaren-tests-version.txt");
        }

        [Fact]
        public void AddItemCliReadsTheSetsAndSelectsTheGivenPositions()
        {
            var file = m_sql.Data.WriteBackup("cli.bak", new BackupSet("Database", Day), new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 });
            var backups = new RestoreBackupFileCollection();

            backups.AddItemCli(file, new List<ulong> { 2 });

            Assert.Equal(new[] { "Database:False", "TransactionLog:True" }, backups.AllBackupSets.Select(set => set.BackupType.Replace("Full", "Database") + ":" + set.Selected));
            var error = Assert.Throws<CliException>(() => backups.AddItemCli(m_sql.Data.File("missing.bak"), null));
            Assert.Equal(1, error.ExitCode);
            Assert.Single(backups);
        }
    }
}
