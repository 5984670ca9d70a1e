namespace SelsaRen.Restore.Classes
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SelsaRen.Common.Db;
    using SelsaRen.Restore.Communication;
    using SelsaRen.Restore.Properties;
    using Common.Logging;
    using Communication.Dal;
    using SelsaRen.Engine;

    #endregion

    /// <summary>
    /// Unique Restore functionality        
    /// Singleton pattern
    /// </summary>
    public class RestoreEngine
    {
        #region Class members

        private static RestoreEngine s_instance = null;

        private List<RestoreDatabaseConfigWrapper> m_backups = null;

        #region Constructor

        private RestoreEngine()
        {
            m_backups = new List<RestoreDatabaseConfigWrapper>();            
        }

        #endregion

        #endregion

        #region Class properties

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static RestoreEngine Instance
        {
            get
            {
                if (RestoreEngine.s_instance == null)
                {
                    RestoreEngine.s_instance = new RestoreEngine();
                }
                return RestoreEngine.s_instance;
            }
        }
        /// <summary>
        /// Get all backups.
        /// </summary>
        public IEnumerable<RestoreDatabaseConfigWrapper> Backups
        {
            // This is the live list, cleared and refilled by every refresh, so enumerating it
            // while a refresh runs is not stable.
            get { return m_backups; }
        }

        #endregion

        #region Class methods

        /// <summary>
        /// Add credentials for servers
        /// </summary>
        /// <param name="credentials">Credentials</param>
        public bool AddCredentials(ServerCredentials credentials)
        {
            try
            {
                return RestoreClientController.AddCredentials(credentials);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // Any failure, logged, comes back as false, the same as a refusal from the
                // controller.
                return false;
            }
        }

        /// <summary>
        /// Attach a database.   
        /// </summary>
        /// <param name="project">The restore project.</param>
        /// <returns>True id attached successfully.</returns>
        public bool AttachVirtualDatabase(RestoreProject project)
        {
            try
            {
                //Set security to mounting directory
                FileSystem.AddFolderSecurity(project.RestorePath);
                var backups = new List<IBackup>();
                // Unselected sets are skipped; with none selected an empty list is passed on.
                foreach (var backupSet in project.Backups.AllBackupSets)
                {
                    if (backupSet.Selected)
                    {
                        backups.Add(backupSet.Backup);
                    }
                }
                
                var param = new RestoreParameters(project.Session.ServerName, project.DatabaseName, backups, project.RestorePath);
                // Progress reports from this overload are discarded.
                return AttachVirtualDatabase(project.Session, param, param.RestoredDatabaseName, ((progress) => { }));
            }
            catch (IncorrectRestoreParametersException incParamExe)
            {
                Utilities.UpdateParametersExceptionDescriptionAndThrow(incParamExe);
                // Reached only if the helper returns instead of throwing.
                return false;
            }            
        }

        /// <summary>
        /// Attach a database.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="restoreParam">The restore parameters.</param>
        /// <param name="databaseName">Name of database.</param>
        /// <param name="restoreProgressCallback">Restore progress delegate.</param>
        /// <returns>True id attached successfully.</returns>
        public bool AttachVirtualDatabase(CurrentSession session, RestoreParameters restoreParam, string databaseName,
            RestoreClientController.ReportProgressDelegate restoreProgressCallback)
        {
            // Paths of up to 92 characters pass; 93 or more throw before history, server or
            // listing are touched.
            if (restoreParam.RestorePath.Length > Utilities.MAXIMUM_RESTORE_PATH_LENGTH)
            {
                throw new Exception(GuiStrings.PathTooLong);
            }

            try
            {
                //Remove database from history. Before we attempt to attach database. 
                //If error is occur while database is attaching, 
                //Retry mount leads to corruption 
                RemoveFromHistory(restoreParam);
                restoreParam.RestoredDatabaseName = databaseName;                
                restoreParam.RestoredDatabaseId = RestoreClientController.AttachDatabase(RestoreCommon.CreateConnectionInfo(session), restoreParam, restoreProgressCallback);
                // An id of 0 from the controller counts as not attached and returns false without
                // throwing.
                return restoreParam.RestoredDatabaseId != 0;
            }
            catch (IncorrectRestoreParametersException incParamExe)
            {
                Utilities.UpdateParametersExceptionDescriptionAndThrow(incParamExe);
                return false;
            }
            catch (Exception exc)
            {
                Logger.Exception(exc);
                throw;
            }
            finally
            {
                // Runs on success, on false and after a throw, so Backups reflects the server
                // after every attempt.
                RefreshBackups();
            }
        }

        /// <summary>
        /// Detach a database.
        /// </summary>
        /// <param name="databaseName">The database to detach.</param>
        /// <returns>True id detached successfully.</returns>
        public bool DetatchVirtualDatabase(CurrentSession session, string databaseName)
        {
            if (string.IsNullOrEmpty(databaseName))
            {
                return false;
            }

            foreach(var param in RestoreClientController.GetActiveDatabases())
            {
                // Database and server names match case-insensitively. Only the first match is
                // detached.
                if (string.Compare(databaseName, param.RestoredDatabaseName, StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(session.ServerName, param.RestoredServerName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return DetatchVirtualDatabase(session, param);
                    }                                    
            }
            // Reached when no active database matches; this overload never returns false for a
            // non-empty name.
            throw new DatabaseNotFoundException();
        }

        /// <summary>
        /// Detach a database.
        /// </summary>
        /// <param name="param">The database to detach.</param>
        /// <returns>True id detached successfully.</returns>
        public bool DetatchVirtualDatabase(CurrentSession session, RestoreParameters param)
        {
            if (session == null)
            {
                // A null session gives false before anything is detached or logged.
                return false;
            }
            try
            {
                // The caller's session keeps this database name after the call returns.
                session.DatabaseName = param.RestoredDatabaseName;
                RestoreClientController.DetachDatabase(param.RestoredDatabaseId, RestoreCommon.CreateConnectionInfo(session));
                // History is written only after the detach succeeded; if saving fails, the
                // database is already detached yet the caller still gets the exception.
                AddToHistory(param);
                return true;
            }
            catch (Exception exc)
            {
                Logger.Exception(exc);
                throw;
            }
            finally
            {
                RefreshBackups();
            }
        }
        /// <summary>
        /// Checks if current project has all needed credentials
        /// </summary>
        /// <returns>List of servers without properly credentials</returns>
        public List<String> GetMissingCredentialsServerNames(RestoreParameters parameters)
        {
            try
            {
                return RestoreClientController.GetMissingCredentialsServerNames(parameters);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // A failed lookup is not an empty list, which would read as no servers missing
                // credentials.
                throw;
            }
        }

        /// <summary>
        /// Refresh the backups.
        /// </summary>
        /// <returns>True id refreshed successfully.</returns>
        public bool RefreshBackups()
        {
            // The list is emptied first, and the history loop is outside the try, so a failure
            // there leaves Backups partly filled and propagates.
            m_backups.Clear();

            //Add history backups
            foreach (var backup in RestoreOptions.Instance.History)
            {
                var history = new RestoreDatabaseConfigWrapper(backup);
                history.Online = false;
                m_backups.Add(history);
            }

            //Add online
            try
            {
                IEnumerable<RestoreParameters> onlineBackups = RestoreClientController.GetActiveDatabases();
                if (onlineBackups != null)
                {
                    foreach (RestoreParameters backup in onlineBackups)
                    {
                        // Each online entry wraps a copy, so editing a wrapper does not change
                        // what the controller returned.
                        var online = new RestoreDatabaseConfigWrapper(new RestoreParameters(backup));
                        online.Online = true;
                        m_backups.Add(online);
                    }
                }

            }
            catch (Exception exc)
            {
                Logger.Exception(exc);
                // History entries stay in the list even when the online query fails.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove database from history.
        /// </summary>
        /// <param name="param">The database to remove.</param>
        public void RemoveFromHistory(RestoreParameters param)
        {
            try
            {
                // Server and database names match exactly, case included, and only the first
                // matching entry is removed.
                IEnumerable<RestoreParameters> query = from h in RestoreOptions.Instance.History
                                            where h.RestoredServerName == param.RestoredServerName && h.RestoredDatabaseName == param.RestoredDatabaseName
                                            select h;
                if (query.Count() > 0)
                {
                    RestoreOptions.Instance.History.Remove(query.First());
                }
                // The history is saved even when nothing matched.
                SelsaRen.Restore.Communication.Utility.SaveConfiguration(RestoreOptions.Instance.History, FileSystem.HistoryConfigurationName);
            }
            catch (Exception exc)
            {
                Logger.Exception(exc);
                throw;
            }
            finally
            {
                // Called from the attach path too, so an attach refreshes the list twice.
                RefreshBackups();
            }
        }

        /// <summary>
        /// Adds a database to the history.
        /// </summary>
        /// <param name="param">Parameters</param>        
        private void AddToHistory(RestoreParameters param)
        {
            try
            {
                //Create a new copy
                RestoreOptions.Instance.History.Add(new RestoreParameters(param));
                SelsaRen.Restore.Communication.Utility.SaveConfiguration(RestoreOptions.Instance.History, FileSystem.HistoryConfigurationName);
            }
            catch (Exception exc)
            {
                Logger.Exception(exc);
                throw;
            }
        }

        #endregion
    }
}
