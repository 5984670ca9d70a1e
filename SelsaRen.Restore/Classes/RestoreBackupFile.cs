/*
 * Holds one backup file's path, validity flag, error text and the backup sets read from it, and
 * links the file to the collection that owns it. The constructor marks every new file valid and
 * rejects a null owner, but accepts any path, including null. Collections fill the sets through
 * the live BackupSets list, and GetBackupsets returns a separate array copy of it.
 */
using System;
using System.Collections.Generic;
using SelsaRen.Common.Db;
using SelsaRen.Engine;

namespace SelsaRen.Restore.Classes
{
    public class RestoreBackupFile : IBackupFile
    {
        public RestoreBackupFile(BackupFileCollection parent, string filePath)
        {
            m_isValid = true;

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            m_parent = parent;
            m_filePath = filePath;            
        }

        public ICollection<IBackupsetInfo> BackupSets
        {
            get { return m_backupSets; }
        }

        public string ErrorStatus
        {
            get
            {
                return m_errorStatus;
            }
            set
            {
                m_errorStatus = value;
            }
        }

        public string FilePath
        {
            get
            {
                return m_filePath;
            }
            set
            {
                m_filePath = value;
            }
        }

        public bool IsValid
        {
            get
            {                
                return m_isValid;
            }
            set
            {
                m_isValid = value;
            }
        }

        public BackupFileCollection Parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                m_parent = value;
            }
        }

        /// <summary>
        /// Builds a file for collection c with the same path, error text and validity, but the copy
        /// starts with an empty backup set list. A null c throws from the constructor.
        /// </summary>
        public IBackupFile CopyTo(BackupFileCollection c)
        {
            RestoreBackupFile restoreBackupFile = new RestoreBackupFile(c, m_filePath);
            restoreBackupFile.ErrorStatus = this.m_errorStatus;
            restoreBackupFile.IsValid = this.m_isValid;
            return restoreBackupFile;
        }

        public IBackupsetInfo[] GetBackupsets()
        {
            return m_backupSets.ToArray();
        }

        List<IBackupsetInfo> m_backupSets = new List<IBackupsetInfo>();
        string m_errorStatus;
        string m_filePath;
        bool m_isValid;
        BackupFileCollection m_parent;
    }
}
