/*
 * Describes one backup set found in a backup file and keeps the IBackup it was built from. Server,
 * database, type, path and date are fixed at construction. Selected, Status and StatusDescription
 * can change afterwards, and Selected starts false.
 */
using System;
using SelsaRen.Common.Db;
using SelsaRen.Engine;

namespace SelsaRen.Restore.Classes
{
    public class RestoreBackupSetInfo : IBackupsetInfo
    {
        public RestoreBackupSetInfo(string serverName, string databaseName, string backupType, string filePath,
            DateTime date, BackupsetStatus status, string statusDescription, IBackup backup)
        {
            m_serverName = serverName;
            m_databaseName = databaseName;
            m_backupType = backupType;
            m_filePath = filePath;
            m_date = date;
            m_status = status;
            m_statusDescription = statusDescription;
            m_backup = backup;
        }

        public IBackup Backup
        {
            get
            {
                return m_backup;
            }
        }

        public string BackupType
        {
            get
            {
                return m_backupType;
            }
        }

        public string DatabaseName
        {
            get
            {
                return m_databaseName;
            }
        }

        public DateTime Date
        {
            get
            {
                return m_date;
            }
        }

        public string FilePath
        {
            get
            {
                return m_filePath;
            }
        }

        public bool Selected
        {
            get
            {
                return m_selected;
            }
            set
            {
                m_selected = value;
            }
        }

        public string ServerName
        {
            get
            {
                return m_serverName;
            }
        }

        public BackupsetStatus Status
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        public string StatusDescription
        {
            get
            {
                return m_statusDescription;
            }
            set
            {
                m_statusDescription = value;
            }
        }

        /// <summary>
        /// Two sets are identical when server name, database name and date all match exactly.
        /// Backup type and file path are ignored, so the same set listed from two different files
        /// compares equal. another must not be null, since its members are read without a check.
        /// </summary>
        public bool IsIdenticalTo(IBackupsetInfo another)
        {
            // For example, two sets from the same server and database with the same start instant
            // match even if one is a full backup and the other a differential.
            if (m_serverName == another.ServerName && m_databaseName == another.DatabaseName && 
                m_date == another.Date)
            {
                return true;
            }

            return false;
        }

        string m_serverName;
        string m_databaseName;
        string m_backupType;
        string m_filePath;
        DateTime m_date;
        /// <summary>
        /// Defaults to false. The collection's adders set it from their position list.
        /// </summary>
        bool m_selected;
        BackupsetStatus m_status;
        string m_statusDescription;
        IBackup m_backup;
    }
}
