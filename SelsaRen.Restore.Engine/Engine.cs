using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Engine;
using SelsaRen.Log;
using SelsaRen.Log.Database;

namespace SelsaRen.Restore
{
    public static class Engine
    {
        #region Public static routines

        /// <summary>
        /// Gets the engine version.
        /// </summary>
        /// <returns>engine version.</returns>
        public static string Version 
        { 
            get 
            {
                return CoreEngineer.Version;
            } 
        }

        /// <summary>
        /// Initializes the Restore engine.
        /// </summary>
        public static void Initialize()
        {
            CoreEngineer.Initialize();
        }

        /// <summary>
        /// Creates the backup source for the given file set.
        /// </summary>
        /// <param name="backupFiles">The files to create the backup source for.</param>
        /// <returns>An IBackupSource representing the given files.</returns>
        /// <exception cref="ArgumentNullException">Thrown if backupFiles is null.</exception>
        /// <exception cref="Exception">Thrown if file stream cannot be opened in given backupFiles.</exception>
        /// <exception cref="ArgumentException">Thrown if no valid SQL server or no backup type found in backupFiles.</exception>
        public static IBackupSource CreateBackupSource(IEnumerable<string> backupFiles)
        {
            return CoreEngineer.CreateBackupSource(backupFiles);
        }

        /// <summary>
        /// Creates the backup source for the given file.
        /// </summary>
        /// <param name="backupFile">The file to create the backup source for.</param>
        /// <returns>An IBackupSource representing the given file.</returns>
        /// <exception cref="ArgumentNullException">Thrown if backupFile is null.</exception>
        /// <exception cref="Exception">Thrown if file stream cannot be opened in given backupFile.</exception>
        /// <exception cref="ArgumentException">Thrown if no valid SQL server or no backup type found in backupFile.</exception>
        public static IBackupSource CreateBackupSource(string backupFile)
        {
            // A single file is wrapped in a read-only list so both overloads go through the same
            // engine call.
            return CoreEngineer.CreateBackupSource((new String[] { backupFile }).ToList().AsReadOnly());
        }

        /// <summary>
        /// Initiates an attempt by the internal components to release memory they might hold unnecessarily.
        /// </summary>
        /// <remarks>This method must be called periodically for optimal application performance.</remarks>
        public static void ReleaseMemory()
        {
            CoreEngineer.ReleaseMemory();
        }

        /// <summary>
        /// Creates a database object associated with specified connection properties.
        /// </summary>
        /// <param name="connectionProperties">Connection properties.</param>
        /// <param name="silent">Whether the compatability exception to be handled silently or not.</param>
        /// <returns>A database object.</returns>
        public static Database CreateDatabase(ConnectionProperties connectionProperties, bool silent = false)
        {
            // Serialization is always disabled in Restore.
            connectionProperties.disableSerialization = true;
            return CoreEngineer.CreateDatabase(connectionProperties, silent);
        }

        /// <summary>
        /// Creates offline database from the given backups list.
        /// </summary>
        /// <param name="backups">A set of IBackup.</param>   
        /// <exception cref="ArgumentException">Thrown if backups only contain valid null database versions.</exception>
        /// <returns>An offline database object.</returns>
        public static OfflineDatabase CreateOfflineDatabase(IEnumerable<IBackup> backups)
        {
            return CoreEngineer.CreateOfflineDatabase(backups);
        }

        /// <summary>
        /// Creates offline database from the given single backup.
        /// </summary>
        /// <param name="backup">A IBackup.</param>   
        /// <returns>An offline database object.</returns>
        public static OfflineDatabase CreateOfflineDatabase(IBackup backup)
        {
            // A single backup is wrapped in a read-only list and uses the same path as the list
            // overload, so a null backup is passed on as a null entry.
            return CoreEngineer.CreateOfflineDatabase((new IBackup[] { backup }).ToList().AsReadOnly());
        }

        /// <summary>
        /// Connect the driver
        /// </summary>
        public static void ConnectDriver()
        {
            // The driver connection lives in RestoreManager; this type only forwards the call.
            RestoreManager.ConnectDriver();
        }

        /// <summary>
        /// Disconnect the driver
        /// </summary>
        public static void DisconnectDriver()
        {
            RestoreManager.DisconnectDriver();
        }

        /// <summary>
        /// Restores the database from the given set of the backup files
        /// </summary>
        /// <param name="connectionProperties">Connection properties</param>
        /// <param name="parameters">Restore parameters</param>
        /// <param name="execFunc">Function used for executing queries against the given server instance</param>
        public static void Restore(ConnectionProperties connectionProperties, RestoreParameters parameters, RestoreManager.ExecNonQueryDelegate execFunc)
        {
            // Queries against the server run through execFunc, so the caller controls how
            // statements are executed.
            RestoreManager.Restore(connectionProperties, parameters, execFunc);
        }

        /// <summary>
        /// Removes the database from the SQL Server after log reading (detach)
        /// </summary>
        /// <param name="databaseId">Database ID of the offline database</param>
        /// <param name="connectionProperties">Connection properties</param>
        /// <param name="databaseFiles">List of the files to be deleted with full path name</param>
        /// <param name="execFunc">Function used for executing queries against the given server instance</param>
        public static void RemoveDatabase(uint databaseId, ConnectionProperties connectionProperties, IEnumerable<string> databaseFiles, RestoreManager.ExecNonQueryDelegate execFunc)
        {
            // The files given in databaseFiles are passed on for deletion with full paths, so they
            // should belong only to this database.
            RestoreManager.RemoveDatabase(databaseId, connectionProperties, databaseFiles, execFunc);
        }

        /// <summary>
        /// Loads the database from the given restored database
        /// </summary>
        /// <param name="databaseConfigData">Restore parameters</param>
        /// <returns>Database ID</returns>
        public static uint LoadDatabase(RestoreParameters databaseConfigData)
        {
            // The returned ID is the one RemoveDatabase takes to remove this database later.
            return RestoreManager.LoadDatabase(databaseConfigData);
        }

        /// <summary>
        /// Updates the process-specific list of white DLLs loaded from the "Program Files" folder
        /// </summary>
        public static void UpdatePidWhiteList()
        {
            RestoreManager.UpdatePidWhiteList();
        }

        #endregion
    }
}
