// Stand-in for the core engine's online database, namespace SelsaRen.Log.Database: the connection
// properties the engine and its callers pass around, and a database on a running SQL Server that
// is asked for its version and its files through System.Data.SqlClient.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using SelsaRen.Engine;

namespace SelsaRen.Log.Database
{
    [Serializable]
    public class ConnectionProperties
    {
        public string server;
        public string database;
        public string user;
        public string password;
        public bool ntAuthentication;
        public string application;
        public string additionalOptions;
        public bool caseSensitive;
        public bool disableSerialization;
    }

    public class Database : IDisposable
    {
        private readonly SqlConnection m_connection;

        internal Database(ConnectionProperties properties)
        {
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = properties.server;
            builder.InitialCatalog = string.IsNullOrEmpty(properties.database) ? "master" : properties.database;
            builder.IntegratedSecurity = properties.ntAuthentication;
            if (!properties.ntAuthentication)
            {
                builder.UserID = properties.user ?? string.Empty;
                builder.Password = properties.password ?? string.Empty;
            }
            if (!string.IsNullOrEmpty(properties.application))
            {
                builder.ApplicationName = properties.application;
            }

            m_connection = new SqlConnection(builder.ConnectionString);
            m_connection.Open();
        }

        /// <summary>The server's release, from its product version.</summary>
        public SqlServerVersion Version
        {
            get
            {
                using (var command = new SqlCommand("SELECT SERVERPROPERTY('ProductVersion')", m_connection))
                {
                    var parts = Convert.ToString(command.ExecuteScalar(), CultureInfo.InvariantCulture).Split('.');
                    int major, minor = 0;
                    if (!int.TryParse(parts[0], out major) || (parts.Length > 1 && !int.TryParse(parts[1], out minor)))
                    {
                        return SqlServerVersion.UNKNOWN;
                    }
                    switch (major)
                    {
                        case 7: return SqlServerVersion.SQLSERVER70;
                        case 8: return SqlServerVersion.SQLSERVER2000;
                        case 9: return SqlServerVersion.SQLSERVER2005;
                        case 10: return minor >= 50 ? SqlServerVersion.SQLSERVER2008R2 : SqlServerVersion.SQLSERVER2008;
                        case 11: return SqlServerVersion.SQLSERVER2012;
                        case 12: return SqlServerVersion.SQLSERVER2014;
                        default: return major > 12 ? SqlServerVersion.UNKNOWN_AFTER_2014 : SqlServerVersion.UNKNOWN;
                    }
                }
            }
        }

        public IEnumerable<string> GetDatabasePhysicalFilenames(string databaseName)
        {
            var result = new List<string>();
            using (var command = new SqlCommand("SELECT physical_name FROM sys.master_files WHERE database_id = DB_ID(@name)", m_connection))
            {
                command.Parameters.AddWithValue("@name", databaseName);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(reader.GetString(0));
                    }
                }
            }
            return result;
        }

        public void Dispose()
        {
            m_connection.Dispose();
        }
    }
}
