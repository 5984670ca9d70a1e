/*
 * Holds the state of one restore run: the engine, the backup files, the target database name and
 * restore path, an optional stop time, and a session copied from the last used one.
 */
using System;
using System.Linq;
using SelsaRen.Common.Db;
using SelsaRen.Common.Cli;

namespace SelsaRen.Restore.Classes
{
	public class RestoreProject
	{
		private RestoreBackupFileCollection m_backups;

		private DateTime? m_stopAt;
		public RestoreProject(RestoreEngine engine)
		{
			Engine = engine;
			m_backups = new RestoreBackupFileCollection();
			m_stopAt = null;

			Session = new CurrentSession();
			Session.Clone(RestoreOptions.Instance.LastUsedSession);

			RestorePath = RestoreOptions.Instance.RestorePath;
		}

		public RestoreBackupFileCollection Backups
		{
			get
			{
				return m_backups;
			}
			set
			{
				// Assigning backups fills in DatabaseName from the first file's name without its
				// extension, so Sales.bak gives Sales. This happens only while no name is set.
				m_backups = value;

				IBackupFile backupFile = m_backups.FirstOrDefault();

				if (backupFile != null && string.IsNullOrEmpty(this.DatabaseName))
				{
					DatabaseName = System.IO.Path.GetFileNameWithoutExtension(backupFile.FilePath);
				}
			}
		}

		public string DatabaseName
		{
			get;
			set;
		}

		public RestoreEngine Engine
		{
			get;
			private set;
		}

		public string RestorePath
		{
			get;
			set;
		}

		public CurrentSession Session
		{
			get;
			set;
		}
		
		public DateTime? StopAt
		{
			get
			{
				return m_stopAt;
			}
			set
			{
				m_stopAt = value;
			}
		}
	}
}
