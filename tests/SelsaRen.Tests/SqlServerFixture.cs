using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using SelsaRen.Restore;
using SelsaRen.Restore.Communication;
using SelsaRen.Log.Database;
using SqlServerStandIn;

namespace SelsaRen.Tests
{
    /// <summary>The SQL Server stand-in on a free loopback port, with its own data folder.</summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public const string Login = "sa";
        public const string Password = "Passw0rd";

        /// <summary>
        /// Built with port 0, so ServerName reads the actual port back from the server on every
        /// call instead of using a fixed one.
        /// </summary>
        private readonly TdsServer m_server;

        public SqlServerFixture()
        {
            Data = new TempFolder();
            // Port 0 leaves the choice of port free. The login list is passed in the
            // "name=password" form that Program.ParseLogins reads. The catalog lives under the
            // "sql" path of the data folder.
            m_server = new TdsServer(0, Program.ParseLogins(Login + "=" + Password), new Catalog(Data.File("sql"), "12.0.2000.8"));
            m_server.Start();
        }

        public TempFolder Data { get; private set; }

        public string ServerName
        {
            get { return "127.0.0.1," + m_server.Port; }
        }

        public ConnectionProperties Properties()
        {
            return new ConnectionProperties { server = ServerName, database = "master", user = Login, password = Password, application = "tests" };
        }

        /// <summary>What the client hands the service to reach this server with its login.</summary>
        public ConnectionInfo Connection(string database = null)
        {
            return new ConnectionInfo { Application = "tests", Server = ServerName, Database = database, Username = Login, Password = Password };
        }

        /// <summary>The parameters of a database restored from one full backup, to the fixture's restore folder.</summary>
        public RestoreParameters Parameters(string name)
        {
            // Writes name.bak, holding one full ("Database") backup set, into the data folder,
            // then reads it back as a backup source.
            var backups = SelsaRen.Restore.Engine.CreateBackupSource(Data.WriteBackup(name + ".bak", new BackupSet("Database", new DateTime(2026, 3, 2, 8, 0, 0))));
            // The restore folder must exist before the parameters point at it. CreateDirectory
            // does nothing if the folder is already there.
            Directory.CreateDirectory(Data.File("restore"));
            return new RestoreParameters(ServerName, name, backups, Data.File("restore"));
        }

        /// <summary>Runs statements as the engine's callers do: one connection each, errors thrown.</summary>
        public void Execute(ConnectionProperties properties, string query, bool ignoreException)
        {
            try
            {
                // Only the server and credentials from properties reach the connection string;
                // their database and application are not passed on.
                using (var connection = new SqlConnection(string.Format("Data Source={0};User ID={1};Password={2}", properties.server, properties.user, properties.password)))
                {
                    connection.Open();
                    // Each call gets a new connection, which the using block disposes even when
                    // the statement throws.
                    new SqlCommand(query, connection).ExecuteNonQuery();
                }
            }
            catch (SqlException)
            {
                // Only a SqlException can be swallowed, and only when ignoreException is set;
                // every other exception propagates.
                if (!ignoreException)
                {
                    throw;
                }
            }
        }

        public string[] Databases()
        {
            using (var connection = new SqlConnection(string.Format("Data Source={0};User ID={1};Password={2}", ServerName, Login, Password)))
            {
                connection.Open();
                var databases = new List<string>();
                // Returns every name the server lists, so callers check it with Contains or
                // DoesNotContain.
                using (var reader = new SqlCommand("SELECT name FROM sys.databases", connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        databases.Add(reader.GetString(0));
                    }
                }
                return databases.ToArray();
            }
        }

        public void Dispose()
        {
            m_server.Dispose();
            Data.Dispose();
        }
    }
}
