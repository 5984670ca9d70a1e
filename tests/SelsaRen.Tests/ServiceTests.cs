/*
 * Drives the service, hosted in-process by ServiceHost, through RestoreClientController's static
 * calls: attaching and detaching databases, storing share credentials, saving and reloading across
 * a stop and start, and cleaning up after failed attaches. The constructor writes a share accounts
 * file and points SELSAREN_SHARE_ACCOUNTS at it before the host starts, so the share on fileserver
 * accepts only the user and password listed there. The configuration, credentials and log files in
 * ServiceHost.DataFolder outlive a single test. The log is therefore read only from the length it
 * had when the test object was created. WNetCancelConnection2 shows whether a share connection is
 * still open: 0 means one existed and was cancelled, while 2250 is the Win32 code for no such
 * connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using SelsaRen.Restore;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Service;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The service (004) through RestoreClientController.</summary>
    public class ServiceTests : IDisposable
    {
        private const string UncBackup = @"\\fileserver\backups\sales.bak";
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private static readonly string ConfigFile = ServiceHost.DataFolder + @"\RestoreConfig.cfg";
        private static readonly string CredentialsFile = ServiceHost.DataFolder + @"\RestoreServerCredentials.cfg";

        private static readonly string LogFile = ServiceHost.DataFolder + @"\LOG/SelsaRen.Restore.Service.log";

        private readonly SqlServerFixture m_sql = new SqlServerFixture();
        private readonly ServiceHost m_service;
        /// <summary>
        /// Field initializers run before the constructor body, so this length is taken before the
        /// host starts and writes to the log.
        /// </summary>
        private readonly long m_logStart = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;

        public ServiceTests()
        {
            File.WriteAllText(m_sql.Data.File("shares.txt"), "fileserver backup s3cret\n");
            // This must be set before ServiceHost is created, so the host sees the accounts file
            // from its start.
            Environment.SetEnvironmentVariable("SELSAREN_SHARE_ACCOUNTS", m_sql.Data.File("shares.txt"));
            m_service = new ServiceHost();
        }

        public void Dispose()
        {
            // The host is disposed first, before the share copy and the fixture's data it may
            // still be using are removed.
            m_service.Dispose();
            File.Delete(UncBackup);
            m_sql.Dispose();
        }

        /// <summary>What the service logged since the test began.</summary>
        private string NewLog()
        {
            // FileShare.ReadWrite lets the log be opened while the service still holds it open for
            // writing.
            using (var log = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log.Seek(m_logStart, SeekOrigin.Begin);
                return new StreamReader(log).ReadToEnd();
            }
        }

        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        private RestoreParameters Chain(string name)
        {
            var backups = Restore.Engine.CreateBackupSource(new[]
            {
                m_sql.Data.WriteBackup("sales.bak", new BackupSet("Database", Day), new BackupSet("DifferentialDatabase", Day.AddHours(1)) { Position = 2 }),
                m_sql.Data.WriteBackup("sales.trn", new BackupSet("TransactionLog", Day.AddHours(2)))
            });
            Directory.CreateDirectory(m_sql.Data.File("restore"));
            return new RestoreParameters(m_sql.ServerName, name, backups, m_sql.Data.File("restore"));
        }

        /// <summary>A full backup on a share: the file is named as the UNC path, which Linux keeps as one name.</summary>
        private RestoreParameters OnShare(string name)
        {
            // Overwriting is needed because one test calls OnShare twice.
            File.Copy(m_sql.Data.WriteBackup("share.bak", new BackupSet("Database", Day)), UncBackup, true);
            return new RestoreParameters(m_sql.ServerName, name, Restore.Engine.CreateBackupSource(UncBackup), m_sql.Data.File("restore"));
        }

        [Fact]
        public void StartedServiceAnswersAndWritesItsLog()
        {
            Assert.Empty(RestoreClientController.GetActiveDatabases());
            Assert.Contains("entered running state", NewLog());

            // Collects every non-loopback IPv4 address of the machine. Nothing may accept a
            // connection on port 60111 at any of them.
            var addresses = NetworkInterface.GetAllNetworkInterfaces().SelectMany(card => card.GetIPProperties().UnicastAddresses)
                .Select(unicast => unicast.Address).Where(address => address.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(address));
            foreach (var address in addresses)
            {
                Assert.Throws<SocketException>(() => new TcpClient().Connect(address, 60111));
            }
        }

        [Fact]
        public void CredentialsAreStoredOnlyWhenTheShareAcceptsThem()
        {
            Assert.False(RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "wrong")));
            // A rejected password stores nothing; the credentials file is not even created.
            Assert.False(File.Exists(CredentialsFile));

            Assert.True(RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "s3cret")));
            Assert.Equal("s3cret", Utility.LoadServerCredentials(CredentialsFile).Single().Password);

            // Testing other credentials leaves the connection an attached database holds.
            RestoreClientController.AttachDatabase(m_sql.Connection(), OnShare("Shared"), null);
            // The attached database holds a connection to the share. A failed test of other
            // credentials must leave that connection open, and the 0 below shows that it was still
            // there.
            Assert.False(RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "wrong")));
            Assert.Equal(0, WNetCancelConnection2(@"\\fileserver", 0, false));
        }

        [Fact]
        public void ServersOfSharesWithoutCredentialsAreListed()
        {
            var onShare = OnShare("Shared");
            // A backup on a UNC path yields its server name; a chain of local files yields none.
            Assert.Equal(new[] { "fileserver" }, RestoreClientController.GetMissingCredentialsServerNames(onShare));
            Assert.Empty(RestoreClientController.GetMissingCredentialsServerNames(Chain("Local")));

            RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "s3cret"));
            Assert.Empty(RestoreClientController.GetMissingCredentialsServerNames(onShare));
        }

        [Fact]
        public void AttachMountsListsAndSavesTheDatabase()
        {
            var percents = new List<int>();

            // The callback receives percents; other tests pass null instead.
            uint id = RestoreClientController.AttachDatabase(m_sql.Connection(), Chain("Virtual_Sales"), percents.Add);

            Assert.NotEqual(0u, id);
            Assert.Contains(100, percents);
            Assert.Contains("Virtual_Sales", m_sql.Databases());
            Assert.Equal(id, RestoreClientController.GetActiveDatabases().Single().RestoredDatabaseId);
            // Attaching writes the configuration file at once, not only when the service stops.
            Assert.Equal("Virtual_Sales", Utility.LoadConfiguration(ConfigFile).Single().RestoredDatabaseName);
        }

        [Fact]
        public void DetachUnmountsAndRemovesTheFiles()
        {
            uint id = RestoreClientController.AttachDatabase(m_sql.Connection(), Chain("Virtual_Sales"), null);
            var mounted = RestoreClientController.GetActiveDatabases().Single();
            // The mounted files sit in a folder named by RestoreGuid under RestorePath.
            string folder = string.Format(@"{0}\{1}", mounted.RestorePath, mounted.RestoreGuid);
            Assert.NotEmpty(Directory.GetFiles(folder));

            RestoreClientController.DetachDatabase(id, m_sql.Connection("Virtual_Sales"));

            Assert.DoesNotContain("Virtual_Sales", m_sql.Databases());
            Assert.Empty(RestoreClientController.GetActiveDatabases());
            Assert.False(Directory.Exists(folder));
            // After the last detach, the file still exists and holds an empty list, so loading
            // gives empty rather than null.
            Assert.Empty(Utility.LoadConfiguration(ConfigFile));
        }

        [Fact]
        public void StopSavesAndRestartBringsDatabasesAndCredentialsBackWithNewIds()
        {
            RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "s3cret"));
            uint id = RestoreClientController.AttachDatabase(m_sql.Connection(), Chain("Virtual_Sales"), null);

            m_service.Stop();
            // Stopping saves the attached database with its current id. The engine call that
            // follows must then fail with InvalidOperationException.
            Assert.Equal(id, Utility.LoadConfiguration(ConfigFile).Single().RestoredDatabaseId);
            Assert.Throws<InvalidOperationException>(() => Restore.Engine.UpdatePidWhiteList());

            // Starting reloads the saved database under a new id, and reloads the stored
            // credentials, so the share needs none.
            m_service.Start();
            var reloaded = RestoreClientController.GetActiveDatabases().Single();
            Assert.Equal("Virtual_Sales", reloaded.RestoredDatabaseName);
            Assert.NotEqual(id, reloaded.RestoredDatabaseId);
            Assert.Empty(RestoreClientController.GetMissingCredentialsServerNames(OnShare("Shared")));
        }

        [Fact]
        public void FailedAttachRegistersNothingAndReleasesItsShares()
        {
            RestoreClientController.AddCredentials(new ServerCredentials("fileserver", "backup", "s3cret"));

            // Restoring onto master fails. ThrowsAny accepts any exception type, and nothing may
            // be registered afterwards.
            Assert.ThrowsAny<Exception>(() => RestoreClientController.AttachDatabase(m_sql.Connection(), OnShare("master"), null));

            Assert.Empty(RestoreClientController.GetActiveDatabases());
            // 2250 shows that the share connection made for the failed attach was closed again.
            Assert.Equal(2250, WNetCancelConnection2(@"\\fileserver", 0, false));

            // An attempt that could not connect to the share leaves the connection another database holds.
            RestoreClientController.AttachDatabase(m_sql.Connection(), OnShare("Shared"), null);
            // Changing the password in the accounts file makes the share refuse the next attempt.
            // That attempt never connects, so it must not close the connection that Shared still
            // holds.
            File.WriteAllText(m_sql.Data.File("shares.txt"), "fileserver backup changed\n");
            Assert.ThrowsAny<Exception>(() => RestoreClientController.AttachDatabase(m_sql.Connection(), OnShare("master"), null));
            Assert.Equal(0, WNetCancelConnection2(@"\\fileserver", 0, false));
        }

        [Fact]
        public void DetachOfAnUnknownIdFailsAndKeepsTheOthers()
        {
            uint id = RestoreClientController.AttachDatabase(m_sql.Connection(), Chain("Virtual_Sales"), null);

            // An id that was never issued fails, and the database already attached stays mounted
            // and listed.
            Assert.ThrowsAny<Exception>(() => RestoreClientController.DetachDatabase(id + 100, m_sql.Connection("Virtual_Sales")));

            Assert.Contains("Virtual_Sales", m_sql.Databases());
            Assert.Equal(id, RestoreClientController.GetActiveDatabases().Single().RestoredDatabaseId);
        }

        [Fact]
        public void SavedDatabasesThatCannotLoadAreLeftOut()
        {
            RestoreClientController.AttachDatabase(m_sql.Connection(), Chain("Virtual_Sales"), null);
            var mounted = RestoreClientController.GetActiveDatabases().Single();
            m_service.Stop();

            // Removing the saved database's files while the service is stopped means that the next
            // start cannot load it, so it is left out and the failure is logged.
            Directory.Delete(string.Format(@"{0}\{1}", mounted.RestorePath, mounted.RestoreGuid), true);
            m_service.Start();

            Assert.Empty(RestoreClientController.GetActiveDatabases());
            Assert.Contains("Failed to initialize old configuration", NewLog());
        }
    }
}
