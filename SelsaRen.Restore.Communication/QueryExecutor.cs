/*
 * Runs one SQL batch on its own SQL Server connection and turns the server's info messages into
 * progress numbers and a single error. ExecuteNonQueryReportProgress opens the connection, routes
 * InfoMessage to OnInfoMessage for that run and closes it again. OnInfoMessage either raises
 * ProgressChanged or records the first serious error, which is thrown after the connection has
 * closed.
 */
using SelsaRen.Log;
using SelsaRen.Log.Database;
using System;
using System.Data.SqlClient;
using SelsaRen.Common.Logging;

namespace SelsaRen.Restore.Communication
{
    public class QueryExecutor : IDisposable
    {
        public delegate void ProgressChangedDelegate(Int32 progress);

        public event ProgressChangedDelegate ProgressChanged;
        private void OnProgressChanged(int i)
        {
            if(ProgressChanged != null)
                ProgressChanged(i);
        }

        SqlConnection m_connection;
        private string m_sqlError;

        /// <summary>
        /// Only application, server, database, user, password and ntAuthentication reach the
        /// connection string; the connection is created here but opened once per query.
        /// </summary>
        public QueryExecutor(SelsaRen.Log.Database.ConnectionProperties props)
        {
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder();

            connectionString.ApplicationName = props.application;
            connectionString.DataSource = props.server;
            connectionString.InitialCatalog = props.database;
            connectionString.UserID = props.user;
            connectionString.Password = props.password;
            connectionString.IntegratedSecurity = props.ntAuthentication;

            m_connection = new SqlConnection(connectionString.ConnectionString);
        }

        public void ExecuteNonQueryReportProgress(string query)
        {
            // With this flag, errors of severity 16 or lower arrive through InfoMessage instead of
            // throwing from ExecuteNonQuery, so OnInfoMessage must capture them in m_sqlError.
            m_connection.FireInfoMessageEventOnUserErrors = true;
            m_connection.InfoMessage += new SqlInfoMessageEventHandler(OnInfoMessage);

            try
            {
                m_connection.Open();

                // Cleared on each run so an error from an earlier query is not thrown again.
                m_sqlError = string.Empty;

                using (SqlCommand cmd = new SqlCommand(query, m_connection))
                {
                    // Zero removes the command time limit, since a restore can run far longer than
                    // the default.
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                m_connection.Close();
                m_connection.InfoMessage -= new SqlInfoMessageEventHandler(OnInfoMessage);
                m_connection.FireInfoMessageEventOnUserErrors = false;
            }

            // Thrown only after the finally block, so the connection is closed and the handler
            // detached before the caller sees the error.
            if (!string.IsNullOrEmpty(m_sqlError))
            {
                throw new Exception(m_sqlError);
            }
        }

        private void OnInfoMessage(object sender, SqlInfoMessageEventArgs e)
        {
            //Progress report
            if (e.Message.Contains("percent processed."))
            {
                // Text in the style of RESTORE WITH STATS, such as "42 percent processed.",
                // becomes "42 ", which TryParse accepts as 42; text that fails to parse reports 0.
                int progress = 0;
                int.TryParse(e.Errors[0].Message.Replace("percent processed.", ""), out progress);
                OnProgressChanged(progress);
            }
            else
            {
                // Only the first error above class 10 is kept, across all messages of the run;
                // lower classes are informational and skipped.
                foreach (SqlError error in e.Errors)
                {
                    //Important infomessages are in error list, but with low severity level (<10)
                    if(error.Class > 10)
                    {
                        if(string.IsNullOrEmpty(m_sqlError))
                            m_sqlError = error.Message;
                        break;
                    }
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            m_connection.Close();
        }

        #endregion
    }
}
