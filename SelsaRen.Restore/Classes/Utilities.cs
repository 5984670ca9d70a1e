/*
 * Static, stateless helpers the restore wizard calls while moving between pages: getting a session
 * through a logon dialog, checking that a target database name is free on the server, and turning
 * a project's backup sets into restore parameters. They are backed by lookups for server versions,
 * path kinds and localized error text. CreateRestoreParameters decides the restore chain,
 * including how a stop time trims it. The remaining helpers are thin wrappers over the engine, the
 * database layer and a shell call.
 */
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Engine;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.XtraEditors.DXErrorProvider;

namespace SelsaRen.Restore.Classes
{
    /// <summary>
    /// Backup restoring utilities
    /// </summary>
    public static class Utilities
    {
        public const int MAXIMUM_RESTORE_PATH_LENGTH = 92;

        /// <summary>
        /// Connects to server
        /// </summary>
        /// <param name="serverName">SQL Server name</param>
        /// <param name="handle">Window messages handle</param>
        public static CurrentSession ConnectToServer(string serverName, string databaseName, IWin32Window handle)
        {
            // The logon dialog works on this session object; on OK the same object is returned,
            // and any other dialog result returns null. An empty serverName leaves the session's
            // own default server, and Windows authentication is preselected.
            CurrentSession session = new CurrentSession();
            session.ApplicationName = GuiStrings.ConnectionApplicationName;
            session.DatabaseName = databaseName;
            if (!string.IsNullOrEmpty(serverName))
            {
                session.ServerName = serverName;
            }
            session.TrustedConnection = true;

            // The database field is hidden and the server field locked, so only authentication
            // details can be changed in the dialog.
            using (Form loginForm = new FormLogonEx(session, true)
                             {
                                 DatabaseVisible = false, 
                                 ServerFieldEnabled = false,
                                 Icon = null,
                                 StorePasswordVisible = false
                             })
            {
                if (loginForm.ShowDialog(handle) == DialogResult.OK)
                {
                    return session;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts backup version to SQL Server version
        /// </summary>
        /// <param name="backupVersion">Backup version</param>
        /// <returns>SQL Version</returns>
        public static SqlServerVersion ConvertBackupVersionToSqlServerVersion(short backupVersion)
        {
            // Thresholds are tested from lowest upward, so each branch covers the range from the
            // previous limit to one below its own. Example: 611 fails <515, <539 and <611, then
            // passes <654 and maps to SQLSERVER2005. Values of 852 and above map to
            // UNKNOWN_AFTER_2014, and values below 515 map to UNKNOWN.
            if (backupVersion < 515)
            {
                return SqlServerVersion.UNKNOWN;
            }
            if (backupVersion < 539)
            {
                return SqlServerVersion.SQLSERVER70;
            }
            if (backupVersion < 611)
            {
                return SqlServerVersion.SQLSERVER2000;
            }
            if (backupVersion < 654)
            {
                return SqlServerVersion.SQLSERVER2005;
            }
            if (backupVersion < 661)
            {
                return SqlServerVersion.SQLSERVER2008;
            }
            if (backupVersion < 684)
            {
                return SqlServerVersion.SQLSERVER2008R2;
            }
            if (backupVersion < 782)
            {
                return SqlServerVersion.SQLSERVER2012;
            }
            if (backupVersion < 852)
            {
                return SqlServerVersion.SQLSERVER2014;
            }
            else
            {
                return SqlServerVersion.UNKNOWN_AFTER_2014;
            }
        }

        /// <summary>
        /// Creates RestoreParameters instance based on restore poject
        /// </summary>
        /// <param name="project">Restore project instance</param>
        public static RestoreParameters CreateRestoreParameters(RestoreProject project)
        {
            List<IBackup> backupsToRestore = new List<IBackup>();

            // Without a stop time, the list is every selected set in the order AllBackupSets
            // yields them, and the stop time passed on is null. With a stop time, selection flags
            // are ignored and the chain is rebuilt by date.
            if (project.StopAt == null)
            {
                foreach (RestoreBackupSetInfo current in project.Backups.AllBackupSets)
                {
                    if (current.Selected)
                    {
                        backupsToRestore.Add(current.Backup);
                    }
                }
            }
            else
            {
                List<RestoreBackupSetInfo> all_backups = new List<RestoreBackupSetInfo>(project.Backups.AllBackupSets);
                // Sets are walked oldest first. Example: Full 1:00, Log 2:00, Diff 3:00, Log 4:00,
                // Log 5:00 with StopAt 4:30 gives [Full], then [Full, Log2]. The diff drops Log2,
                // giving [Full, Diff3], then [Full, Diff3, Log4]. Log5 lies past the stop, so it
                // is added and ends the loop, and StopAt stays 4:30 so the restore stops inside
                // it.
                foreach (RestoreBackupSetInfo current in all_backups.OrderBy(c => c.Date))
                {
                    // The type is read from its string name; a name that is not a BackupType
                    // member makes Enum.Parse throw ArgumentException, which is not caught here.
                    BackupType backupType = (BackupType)Enum.Parse(typeof(BackupType), current.BackupType);
                    // A set dated exactly at the stop time ends the chain: it is applied like the
                    // sets before it, and StopAt is cleared since restoring this set fully reaches
                    // the requested point. Example: StopAt 3:00 in the walk above yields [Full,
                    // Diff3] with no stop time.
                    if (current.Date == project.StopAt.GetValueOrDefault())
                    {
                        if (backupType == BackupType.Full)
                        {
                            backupsToRestore.Clear();
                        }
                        else if (backupType == BackupType.Differential)
                        {
                            backupsToRestore.RemoveAll((IBackup c) => c.Type != BackupType.Full);
                        }

                        backupsToRestore.Add(current.Backup);
                        project.StopAt = null;
                        break;
                    }

                    // Sets before the stop time build the chain: a full backup clears it, and a
                    // differential drops what came after the full backup, earlier differentials
                    // and logs alike.
                    if (current.Date < project.StopAt.GetValueOrDefault())
                    {
                        if (backupType == BackupType.Full)
                        {
                            backupsToRestore.Clear();
                        }
                        else if (backupType == BackupType.Differential)
                        {
                            backupsToRestore.RemoveAll((IBackup c) => c.Type != BackupType.Full);
                        }

                        backupsToRestore.Add(current.Backup);
                    }

                    else if(backupType != BackupType.Differential && backupType != BackupType.Full)
                    {
                        backupsToRestore.Add(current.Backup);
                        break;
                    }
                }
            }

            // StopAt is whatever remains after the walk: null when no stop time was given or when
            // a set matched it exactly.
            return new RestoreParameters(project.Session.ServerName,
                project.DatabaseName,
                backupsToRestore,
                project.RestorePath,
                RestorationType.Default,
                project.StopAt);
        }

        /// <summary>
        /// Check if database name is alread exist on server
        /// </summary>
        public static bool DatabaseNameIsUnique(CurrentSession session, string databaseName, out string errorMessage)
        {
            // Names are compared case-insensitively through ToLower, so "Sales" clashes with an
            // existing "sales". Any exception, such as a failed connection, returns false with a
            // generic message, so an unreachable server blocks the wizard just as a duplicate name
            // does. The connection is closed in every case.
            errorMessage = string.Empty;
            Database db = new Database(session);

            try
            {
                db.Connect();
                if(db.GetDatabasesList(true).Any(p => p.Name.ToLower() == databaseName.ToLower()))
                {
                    errorMessage = string.Format(GuiStrings.LoginWizardValidateUniqueName, databaseName, session.ServerName);
                    return false;
                }

                return true;
            }
            catch
            {
                errorMessage = GuiStrings.LoginWizardFailedToValidateName;
                return false;
            }
            finally
            {
                if (db != null)
                {
                    db.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Checks if the specified path is root path
        /// </summary>
        public static bool PathIsRootPath(string path)
        {
            // DirectoryInfo reports no parent for a root, so "C:\" returns true and "C:\Backups"
            // returns false; an invalid path makes the constructor throw.
            DirectoryInfo info = new DirectoryInfo(path);

            if (info.Parent == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls the Windows shell function directly; it returns true for UNC paths and for drive
        /// letters mapped to network shares.
        /// </summary>
        [DllImport("shlwapi.dll")]
        public static extern bool PathIsNetworkPath(string pszPath);
        /// <summary>
        /// Always throws: a new exception of the same kind, whose message is the localized text
        /// from GetRestoreParamsExcpetionMessage.
        /// </summary>
        public static void UpdateParametersExceptionDescriptionAndThrow(IncorrectRestoreParametersException e)
        {
            throw new IncorrectRestoreParametersException(
                e.ExceptionType, 
                GetRestoreParamsExcpetionMessage(e));
        }

        public static string GetRestoreParamsExcpetionMessage(IncorrectRestoreParametersException e)
        {
            // Each listed kind maps to a localized GUI string; any kind not listed falls back to
            // the exception's own message.
            switch (e.ExceptionType)
            {
                case RestoreParametersExceptionType.MissingDatabaseName:
                    return GuiStrings.ExceptionMissingDatabaseName;
                case RestoreParametersExceptionType.MissingServerName:
                    return GuiStrings.ExceptionMissingServerName;
                case RestoreParametersExceptionType.MissingBackups:
                    return GuiStrings.ExceptionMissingBackups;
                case RestoreParametersExceptionType.NoBackupsSpecified:
                    return GuiStrings.ExceptionNoBackupsSpecified;
                case RestoreParametersExceptionType.NullBackupSpecified:
                    return GuiStrings.ExceptionNullBackupSpecified;
                case RestoreParametersExceptionType.BackupInfoAndParamsDatabaseNameAreNotTheSame:
                    return GuiStrings.ExceptionBackupsAreNotOfTheSameDatabase;
                case RestoreParametersExceptionType.MultipleFullBackupsSelected:
                    return GuiStrings.ExceptionMultipleFullBackupsSelected;
                case RestoreParametersExceptionType.MultipleDiffBackupsSelected:
                    return GuiStrings.ExceptionMultipleDiffBackupsSelected;
                case RestoreParametersExceptionType.MissingFullBackup:
                    return GuiStrings.ExceptionMissingFullBackup;
                case RestoreParametersExceptionType.EarliestBackupIsNotFullBackup:
                    return GuiStrings.ExceptionEarliestBackupIsNotFullBackup;
                case RestoreParametersExceptionType.DiffBackupIsNotSecondEarliest:
                    return GuiStrings.ExceptionDiffBackupIsNotSecondEarliest;
                default:
                    return e.Message;
            }
        }

        /// <summary>
        /// Gets SQL version
        /// </summary>
        /// <param name="dbInfo">Databae info</param>
        /// <returns>SQL version</returns>
        public static SqlServerVersion GetServerVersion(IDatabaseInfo dbInfo)
        {
            try
            {
                // Builds engine connection properties from the database info and reads the version
                // from the resulting source; the database name is not part of these properties.
                var source = Engine.CreateDatabase( 
                    new SelsaRen.Log.Database.ConnectionProperties
                    {
                        server = dbInfo.ServerName,
                        ntAuthentication = dbInfo.TrustedConnection,
                        user = dbInfo.Login,
                        password = dbInfo.Password,
                        application = "SelsaRen Restore",
                        caseSensitive = false
                    }, 
                    false);
                return source.Version;
            }
            catch(Exception ex)
            {
                // The log line names the user only for SQL logins and never includes the password;
                // the bare throw then rethrows the original exception with its stack intact.
                string user = dbInfo.TrustedConnection ? "NT Authentication" : dbInfo.Login;
                Logger.Error("Couldn't get server version; Server: {0}; Default database: {1}; User: {2}",
                    dbInfo.ServerName,
                    dbInfo.DatabaseName,
                    user);
                Logger.Exception(ex);

                throw;
            }
        }
    }
}
