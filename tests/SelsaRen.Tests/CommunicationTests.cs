/*
 * Tests the encrypted configuration and credentials files that Utility writes and reads, and
 * QueryExecutor's progress reports and error handling against the server that SqlServerFixture
 * provides. One test writes a configuration file by hand with renamed assembly-qualified types and
 * encrypts it with Utility's own algorithm, so loading must resolve those names itself. xUnit
 * builds a new class instance for each test, so each test gets a fresh fixture, which Dispose
 * releases. RemotingServer.Release disconnects a controller and unregisters every channel, so a
 * later service start can register its port again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using SelsaRen.Restore;
using SelsaRen.Restore.Communication;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The communication library (003): configuration files, queries and Remoting.</summary>
    public class CommunicationTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();

        public void Dispose()
        {
            m_sql.Dispose();
        }

        [Fact]
        public void ConfigurationAndCredentialsFilesRoundTripEncrypted()
        {
            // The id is set to a nonzero value so the round trip can show that it is kept rather
            // than reset.
            var saved = m_sql.Parameters("Virtual_Sales");
            saved.RestoredDatabaseId = 7;
            Utility.SaveConfiguration(new[] { saved }, m_sql.Data.File("config.cfg"));
            Utility.SaveServerCredentials(new[] { new ServerCredentials("fileserver", "backup", "s3cret") }, m_sql.Data.File("credentials.cfg"));

            // Neither file may contain the database name or the password as plain text, so the
            // saved bytes must be transformed rather than written as readable text.
            Assert.DoesNotContain("Virtual_Sales", File.ReadAllText(m_sql.Data.File("config.cfg")));
            Assert.DoesNotContain("s3cret", File.ReadAllText(m_sql.Data.File("credentials.cfg")));

            var loaded = Utility.LoadConfiguration(m_sql.Data.File("config.cfg")).Single();
            Assert.Equal("Virtual_Sales", loaded.RestoredDatabaseName);
            Assert.Equal(7u, loaded.RestoredDatabaseId);
            // Comparing a backup set GUID shows that the nested backup list survives the round
            // trip, not just the top-level fields.
            Assert.Equal(saved.Backups[0].BackupSetGuid, loaded.Backups[0].BackupSetGuid);
            Assert.Equal("s3cret", Utility.LoadServerCredentials(m_sql.Data.File("credentials.cfg")).Single().Password);

            // A missing file gives null rather than an exception, while unreadable content makes
            // both loaders throw ConfigurationException.
            Assert.Null(Utility.LoadConfiguration(m_sql.Data.File("none.cfg")));
            // Arbitrary bytes that neither loader can read back as a saved list.
            File.WriteAllBytes(m_sql.Data.File("corrupt.cfg"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });
            Assert.Throws<ConfigurationException>(() => Utility.LoadConfiguration(m_sql.Data.File("corrupt.cfg")));
            Assert.Throws<ConfigurationException>(() => Utility.LoadServerCredentials(m_sql.Data.File("corrupt.cfg")));
        }

        [Fact]
        public void ConfigurationSavedUnderTheOldEngineAssemblyNameLoads()
        {
            // The list is serialised with a binder that renames its types, then encrypted with the
            // algorithm Utility uses, which is fetched by reflection from its private static
            // GetCryptoAlgorithm.
            var stream = new MemoryStream();
            new BinaryFormatter { Binder = new OldEngineNames() }.Serialize(stream, new List<RestoreParameters> { m_sql.Parameters("Old") });
            // If that private method is renamed or given parameters, GetMethod returns null or
            // Invoke fails, and the test breaks before any loading happens.
            var crypto = (SymmetricAlgorithm)typeof(Utility).GetMethod("GetCryptoAlgorithm", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            using (var file = File.Create(m_sql.Data.File("old.cfg")))
            using (var encrypted = new CryptoStream(file, crypto.CreateEncryptor(), CryptoStreamMode.Write))
            {
                // WriteTo copies the whole buffer whatever the stream position is. The using
                // blocks dispose the CryptoStream before the file, which writes the final block
                // before the file closes.
                stream.WriteTo(encrypted);
            }

            Assert.Equal("Old", Utility.LoadConfiguration(m_sql.Data.File("old.cfg")).Single().RestoredDatabaseName);
        }

        /// <summary>Writes the restore types under the names an older engine assembly gave them.</summary>
        private class OldEngineNames : SerializationBinder
        {
            /// <summary>
            /// Leaving both outputs null keeps the formatter's default names. For the list, only
            /// the type name is replaced, so that its generic argument names the other assembly.
            /// For RestoreParameters and RestorationType, only the assembly name is replaced.
            /// </summary>
            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = null;
                if (serializedType == typeof(List<RestoreParameters>))
                {
                    typeName = "System.Collections.Generic.List`1[[SelsaRen.Restore.RestoreParameters, SelsaRen.Engine, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                }
                else if (serializedType == typeof(RestoreParameters) || serializedType == typeof(RestorationType))
                {
                    assemblyName = "SelsaRen.Engine, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // BindToType is consulted only when deserialising; this binder is used only to
                // write.
                return null;
            }
        }

        [Fact]
        public void QueryExecutorReportsPercentsAndThrowsTheServersError()
        {
            // Creates the file that the RESTORE statement below reads.
            File.WriteAllText(m_sql.Data.File("x.bak"), "SELSAREN-BACKUP 1");
            var percents = new List<int>();
            using (var executor = new QueryExecutor(m_sql.Properties()))
            {
                executor.ProgressChanged += percents.Add;
                // STATS = 25 makes the server report progress every 25 percent, so the handler
                // should receive 25, 50, 75 and 100 in that order.
                executor.ExecuteNonQueryReportProgress(string.Format("RESTORE DATABASE [X] FROM DISK = N'{0}' WITH FILE = 1, MOVE N'x' TO N'{1}', STATS = 25", m_sql.Data.File("x.bak"), m_sql.Data.File("x.mdf")));
            }
            Assert.Equal(new[] { 25, 50, 75, 100 }, percents);

            using (var executor = new QueryExecutor(m_sql.Properties()))
            {
                // Assert.Throws matches the exact type, so the executor must throw a plain
                // Exception, not a subclass, and that exception must carry the server's message.
                var error = Assert.Throws<Exception>(() => executor.ExecuteNonQueryReportProgress("DROP DATABASE [Nothing]"));
                Assert.Contains("Cannot drop the database 'Nothing'", error.Message);
            }
        }
    }

    /// <summary>Frees the service's Remoting port, as the end of its process would.</summary>
    public static class RemotingServer
    {
        public static void Release(MarshalByRefObject controller)
        {
            // Disconnect stops the object from receiving remote calls, and unregistering every
            // channel frees the port that the channel held.
            RemotingServices.Disconnect(controller);
            foreach (var channel in ChannelServices.RegisteredChannels)
            {
                ChannelServices.UnregisterChannel(channel);
            }
        }
    }
}
