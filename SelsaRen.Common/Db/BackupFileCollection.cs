using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SelsaRen.Engine;
using SelsaRen.Log;

namespace SelsaRen.Common.Db
{
    public enum BackupsetStatus
    {
        Normal
    }

    /// <summary>A backup set found in a backup file.</summary>
    public interface IBackupsetInfo
    {
        string ServerName { get; }
        string DatabaseName { get; }
        string BackupType { get; }
        DateTime Date { get; }
    }

    /// <summary>A backup file with the backup sets it holds.</summary>
    public interface IBackupFile
    {
        string FilePath { get; }
        IBackupsetInfo[] GetBackupsets();
    }

    /// <summary>Reads backup files through the core engine.</summary>
    public class BackupEngine
    {
        public IBackupSource CreateBackupSource(string filePath)
        {
            return CoreEngineer.CreateBackupSource(new[] { filePath });
        }
    }

    /// <summary>The backup files a user picked.</summary>
    public abstract class BackupFileCollection : Collection<IBackupFile>
    {
        protected BackupFileCollection()
        {
            Engine = new BackupEngine();
        }

        public BackupEngine Engine { get; private set; }

        public virtual bool AllowMultipleBackupsetSelection
        {
            get { return false; }
        }

        public abstract BackupFileCollection Clone();

        /// <summary>Reads a backup file; null when it cannot be read.</summary>
        protected abstract IBackupFile CreateItem(string filePath);
    }
}
