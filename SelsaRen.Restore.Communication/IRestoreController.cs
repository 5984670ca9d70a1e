/*
 * Defines the remoting contract the client uses to drive the restore service. Calls go from client
 * to service, while the two events run the other way, so the service can have the client process
 * run SQL and list a database's files.
 */
using System;
using System.Collections.Generic;
using SelsaRen.Log.Database;
namespace SelsaRen.Restore.Communication
{
    /// <summary>
    /// Lists the physical files of connectionInfo.Database.
    /// </summary>
    public delegate IEnumerable<string> GetDatabasePhysicalFilenamesEventHandler(ConnectionInfo connectionInfo);

    interface IRestoreController
    {
        event RestoreManager.ExecNonQueryDelegate OnExecuteQuery;
        event GetDatabasePhysicalFilenamesEventHandler OnGetDatabasePhysicalFiles;

        /// <summary>
        /// Get list servers, that need credentials for reading files from restore parameters
        /// </summary>
        /// <param name="parameters">Restore parameters of the database that will be read</param>
        /// <returns>List of server names</returns>
        List<String> GetMissingCredentialsServerNames(RestoreParameters parameters);

        /// <summary>
        /// Add next credentials set to restore service
        /// </summary>
        /// <param name="credentials">Credentials for a server</param>
        /// <returns>Returns true on success</returns>
        bool AddCredentials(ServerCredentials credentials);

        /// <summary>
        /// Returns an id that DetachDatabase takes later to name the same database.
        /// </summary>
        uint AttachDatabase(ConnectionInfo info, RestoreParameters databaseInfo);

        void DetachDatabase(uint id, ConnectionInfo info);

        IEnumerable<RestoreParameters> GetActiveDatabases();
    }
}
