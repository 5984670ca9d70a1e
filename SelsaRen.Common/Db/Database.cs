/*
 * Opens one SQL Server connection from a session's server, database and credentials and lists that
 * server's databases through it. Connect must run before GetDatabasesList, and CloseConnection
 * releases the connection; Connect closes any earlier one first, so at most one is held.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SelsaRen.Common.Db
{
    /// <summary>A database of a server's list.</summary>
    public class DatabaseItem
    {
        public string Name { get; set; }
    }

    /// <summary>A connection to the SQL Server of a session.</summary>
    public class Database
    {
        private static readonly string[] s_systemDatabases = { "master", "model", "msdb", "tempdb" };

        private readonly IDatabaseInfo m_info;
        private readonly string m_applicationName;
        private SqlConnection m_connection;

        public Database(CurrentSession session)
        {
            m_info = session;
            m_applicationName = session.ApplicationName;
        }

        public void Connect()
        {
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = m_info.ServerName ?? string.Empty;
            // With no database named, the connection opens on master, which every server has.
            builder.InitialCatalog = string.IsNullOrEmpty(m_info.DatabaseName) ? "master" : m_info.DatabaseName;
            builder.IntegratedSecurity = m_info.TrustedConnection;
            // SQL Server authentication sends login and password, with null read as empty; a
            // trusted connection sends neither.
            if (!m_info.TrustedConnection)
            {
                builder.UserID = m_info.Login ?? string.Empty;
                builder.Password = m_info.Password ?? string.Empty;
            }
            if (!string.IsNullOrEmpty(m_applicationName))
            {
                builder.ApplicationName = m_applicationName;
            }

            CloseConnection();
            m_connection = new SqlConnection(builder.ConnectionString);
            m_connection.Open();
        }

        public IEnumerable<DatabaseItem> GetDatabasesList(bool includeSystemDatabases)
        {
            var result = new List<DatabaseItem>();
            using (var reader = new SqlCommand("SELECT name FROM sys.databases", m_connection).ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    // Names are lowered before the lookup, so MSDB or TempDB count as system
                    // databases just as msdb and tempdb do.
                    if (includeSystemDatabases || System.Array.IndexOf(s_systemDatabases, name.ToLowerInvariant()) < 0)
                    {
                        result.Add(new DatabaseItem { Name = name });
                    }
                }
            }
            return result;
        }

        public void CloseConnection()
        {
            if (m_connection != null)
            {
                // Nulling the field after disposing lets this be called more than once, as Connect
                // and callers' finally blocks do.
                m_connection.Dispose();
                m_connection = null;
            }
        }
    }
}
