/*
 * Turns backup sources into restore entries. Each path or source becomes one RestoreBackupFile,
 * and each of its backups becomes a RestoreBackupSetInfo with Normal status and an empty
 * description. The console and GUI adders mark sets selected by backup position and append the
 * file to this collection. CreateItem is the base collection's factory: it leaves Selected unset
 * and returns null when the source cannot be opened. AllBackupSets then walks every file and its
 * sets in collection order.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using System.Collections.Generic;
using SelsaRen.Engine;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Controls;
using DevExpress.XtraSplashScreen;

namespace SelsaRen.Restore.Classes
{
    public class RestoreBackupFileCollection : BackupFileCollection
    {
        /// <summary>
        /// Yields lazily, file by file. The foreach casts throw if the collection holds any other
        /// IBackupFile type or set type.
        /// </summary>
        public IEnumerable<RestoreBackupSetInfo> AllBackupSets
        {
            get
            {
                foreach (RestoreBackupFile file in this)
                {
                    foreach (RestoreBackupSetInfo backupset in file.GetBackupsets())
                    {
                        yield return backupset;
                    }
                }
            }
        }

		#region Console version

		/// <summary>
		/// Console path: any failure to open the source is rethrown as a CliException with code 1
		/// and the original message. In that case the file is never added.
		/// </summary>
		public void AddItemCli(string filePath, List<ulong> posSelected)
		{
			RestoreBackupFile file = new RestoreBackupFile(this, filePath);

			IBackupSource backupSource = null;

			try
			{
				backupSource = this.Engine.CreateBackupSource(filePath);
			}
			catch (Exception ex)
			{
                throw new SelsaRen.Common.Cli.CliException(1, ex.Message);
			}

			foreach (IBackup backup in backupSource)
			{
				RestoreBackupSetInfo item = new RestoreBackupSetInfo(backup.ServerName, backup.DatabaseName, backup.Type.ToString(), filePath,
					backup.StartDate, BackupsetStatus.Normal, string.Empty, backup);

				// only backups on selected backup label pos will be selected...
                bool isSelected = posSelected == null ||  posSelected.Contains(backup.Position);

				// A null list selects every set. Otherwise, for example, positions {1, 3} select
				// only the backups at positions 1 and 3.
				item.Selected = isSelected;

				file.BackupSets.Add(item);
			}

			this.Add(file);
		}

		#endregion

		/// <summary>
		/// Add restore backup set item
		/// </summary>
		/// <param name="filePath">backup filepath</param>
		/// <param name="source">backup source</param>
		/// <param name="posSelected">positions of selected backups</param>
        public void AddItemGui(string filePath, IBackupSource source, List<ulong> posSelected)
        {
            // The caller opens the source here, so unlike the console version no open failure is
            // caught or wrapped.
            RestoreBackupFile file = new RestoreBackupFile(this, filePath);
            file.FilePath = filePath;

            foreach (IBackup backup in source)
            {
				RestoreBackupSetInfo item = new RestoreBackupSetInfo(backup.ServerName, backup.DatabaseName, backup.Type.ToString(), filePath,
					backup.StartDate, BackupsetStatus.Normal, string.Empty, backup);

				// only backups on selected backup label pos will be selected...
                bool isSelected = posSelected == null || posSelected.Contains(backup.Position);

				item.Selected = isSelected;

                file.BackupSets.Add(item);
            }

            this.Add(file);
        }

        public override BackupFileCollection Clone()
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        protected override IBackupFile CreateItem(string filePath)
        {
            RestoreBackupFile backupFile = new RestoreBackupFile(this, filePath);
            IBackupSource backupSource = null;

            try
            {
                backupSource = this.Engine.CreateBackupSource(filePath);
            }
            catch (Exception)
            {
                // Any failure to open the source is swallowed and reported to the caller only as a
                // null item.
                return null;
            }

            foreach (IBackup backup in backupSource)
            {
                RestoreBackupSetInfo item = new RestoreBackupSetInfo(backup.ServerName, backup.DatabaseName, backup.Type.ToString(), filePath,
                    backup.StartDate, BackupsetStatus.Normal, string.Empty, backup);

                backupFile.BackupSets.Add(item);
            }
            return backupFile;
        }

        public override bool AllowMultipleBackupsetSelection
        {
            get
            {
                return true;
            }
        }
    }
}
