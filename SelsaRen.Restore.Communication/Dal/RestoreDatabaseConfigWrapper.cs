namespace SelsaRen.Restore.Communication.Dal
{
    /// <summary>
    /// A database the client lists: its restore parameters, and whether it is mounted now or only
    /// kept in the history.
    /// </summary>
    public class RestoreDatabaseConfigWrapper
    {
        public RestoreDatabaseConfigWrapper(RestoreParameters parameters)
        {
            Parameters = parameters;
        }

        public RestoreParameters Parameters { get; private set; }

        public bool Online { get; set; }

        public string DatabaseName
        {
            get { return Parameters.RestoredDatabaseName; }
        }

        public string ServerName
        {
            get { return Parameters.RestoredServerName; }
        }
    }
}
