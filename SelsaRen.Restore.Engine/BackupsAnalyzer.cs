using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Engine;
using SelsaRen.Log;

namespace SelsaRen.Restore
{
	/// <summary>
	/// A collection of backups that can be checked for validity and analyzed.
	/// </summary>
	public class BackupsAnalyzer
	{
        private List<IBackup> m_backups;

		/// <summary>
		/// Creates an instance containing a single backup.
		/// </summary>
		/// <param name="backup">The Backup instance to analyze.</param>
		public BackupsAnalyzer(IBackup backup)
		{
			if(backup == null)
			{
				throw new ArgumentNullException("backup");
			}

			m_backups = new List<IBackup>();
			m_backups.Add(backup);
		}

		/// <summary>
		/// Creates an instance from IEnumerable.
		/// </summary>
		/// <param name="backups">The Backup instances to be validated.</param>
		public BackupsAnalyzer(IEnumerable<IBackup> backups)
		{
			if(backups == null)
			{
				throw new ArgumentNullException("backups");
			}
			else if(!backups.Any())
			{
				throw new ArgumentException("backups cannot be empty");
			}

			// Null entries are dropped, and the empty check below catches input that held only
			// nulls.
			m_backups = backups.Where(backup => backup != null).ToList();
			if(m_backups.Count <= 0)
			{
				throw new ArgumentException("backups must have non-null references");
			}
		}

		/// <summary>
		/// Creates an instance from IBackupSource.
		/// </summary>
		/// <param name="backupSource">An IBackup source.</param>
		public BackupsAnalyzer(IBackupSource backupSource)
		{
			if(backupSource == null)
			{
				throw new ArgumentNullException("backupSource");
			}

			// No empty check here, so an empty source gives an analyzer whose IsEmpty is true and
			// IsValid is false.
			m_backups = backupSource.ToList();
		}

		/// <summary>
		/// Determines whether all backups are for same database and server.
		/// </summary>
		public bool AllOfSameDatabase
		{
			get
			{
				if(IsEmpty)
				{
					return false;
				}

				var first = m_backups.First();
				foreach(var backup in m_backups)
				{
                    // Server and database names are compared with ordinal equality, so names
                    // differing only in case count as different databases.
                    if (backup.DatabaseName != first.DatabaseName || backup.ServerName != first.ServerName)
					{
						return false;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// Determines whether the backup sets are complete. That is, whether we have the correct count for each media set.
		/// </summary>
		public bool AreMediaSetsComplete
		{
			get
			{
				if(IsEmpty)
				{
					return false;
				}

				var currentBackup = default(IBackup);
				var numberOfBackups = 0;
				// Sorting by set GUID and media set id puts each media set's files next to each
				// other, so one pass can count each group.
				var orderedBackups = from backup in m_backups
									 orderby backup.BackupSetGuid, backup.MediaSetId, backup.MediaFamilySequenceNumber, backup.FileName, backup.Position
									 select backup;
				foreach(var backup in orderedBackups)
				{
					if(currentBackup == null)
					{
						currentBackup = backup;
						numberOfBackups = 1;
					}
					else if(currentBackup.BackupSetGuid == backup.BackupSetGuid &&
						currentBackup.MediaSetId == backup.MediaSetId)
					{
                        // Two files with the same family sequence number in one media set are
                        // treated as a duplicate and make the sets incomplete.
                        if (currentBackup.MediaFamilySequenceNumber == backup.MediaFamilySequenceNumber)
						{
							return false;
						}
						else
						{
							++numberOfBackups;
						}
					}
					else
					{
						// A group closes when the set or media set changes; for example a media
						// set with MediaFamilyCount 3 but only 2 files fails here.
						if(numberOfBackups != currentBackup.MediaFamilyCount)
						{
							return false;
						}
						currentBackup = backup;
						numberOfBackups = 1;
					}
				}

				// The last group is never followed by a change, so its count has to be checked
				// after the loop.
				if(currentBackup != null &&
					numberOfBackups != currentBackup.MediaFamilyCount)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Determines whether there are no valid backups.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return m_backups.Count <= 0;
			}
		}

		/// <summary>
		/// Determines whether the validation complete. That is, all backups are of the same database, and all database backup sets are complete.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return !IsEmpty && AllOfSameDatabase && AreMediaSetsComplete;
			}
		}

		/// <summary>
		/// Selects the backups that belong to the most recent differential database backup set.
		/// Backups are listed in the order of their MediaFamilySequenceNumber within their MediaSet.
		/// </summary>
        public IEnumerable<IBackup> LastDifferentialBackupSet
		{
			get
			{
				// The newest differential is chosen by EndDate; the returned sequence is lazy and
				// reflects m_backups when enumerated.
				var lastDiffBackup = (from backup in m_backups where (backup.Type == BackupType.Differential) orderby backup.EndDate descending select backup).FirstOrDefault();
				if(lastDiffBackup == null)
				{
					return null;
				}

				return from backup in m_backups where backup.BackupSetGuid == lastDiffBackup.BackupSetGuid orderby backup.MediaFamilySequenceNumber select backup;
			}
		}

		/// <summary>
		/// Selects the backups that belong to the most recent full database backup set.
		/// Backups are listed in the order of their MediaFamilySequenceNumber within their MediaSet.
		/// </summary>
        public IEnumerable<IBackup> LastFullBackupSet
		{
			get
			{
                // Null, not an empty sequence, signals that no complete backup exists, and callers
                // test for null.
                var lastBackup = (from backup in m_backups where (backup.Type == BackupType.Complete) orderby backup.EndDate descending select backup).FirstOrDefault();
                if (lastBackup == null)
				{
					return null;
				}

                return from backup in m_backups where backup.BackupSetGuid == lastBackup.BackupSetGuid orderby backup.MediaFamilySequenceNumber select backup;
			}
		}

		/// <summary>
		/// Selects the backups to be restored for the last known configuration of the database.
		/// Backups are listed in the order of their MediaFamilySequenceNumber within their MediaSet
		/// </summary>
        public IEnumerable<IBackup> LastKnownConfiguration
		{
			get
			{
				// start with the most recent full backup set

                var orderedBackups = new List<IBackup>();

                var lastFullBackupSet = LastFullBackupSet;
                if (lastFullBackupSet != null)
                {
                    orderedBackups.AddRange(lastFullBackupSet);
                    // All files of one backup set share its dates, so reading the first file's
                    // EndDate is enough.
                    var lastDbBackupEndDate = lastFullBackupSet.First().EndDate;

                    // include the most recent differential if there is one
                    var lastDiffBackupSet = LastDifferentialBackupSet;
                    // A differential that started before the full backup ended does not build on
                    // it and is left out.
                    if(lastDiffBackupSet != null && lastDiffBackupSet.First().StartDate >= lastDbBackupEndDate)
                    {
                        orderedBackups.AddRange(lastDiffBackupSet);
                        lastDbBackupEndDate = lastDiffBackupSet.First().EndDate;
                    }

                    //  Order the backups by increasing end-date and increasing media family sequence number
                    orderedBackups.AddRange(from backup in m_backups
                                            where (backup.Type == BackupType.TransactionLog) && backup.StartDate >= lastDbBackupEndDate
                                            orderby backup.EndDate ascending,
                                            backup.MediaFamilySequenceNumber ascending
                                            select backup);

                }

                // With no full backup the list stays empty, because a differential or logs cannot
                // be restored alone.
                return orderedBackups;
			}
		}

		/// <summary>
		/// The name of the database the backups belong to. Throws if the backups are not valid.
		/// </summary>
		public string DatabaseName
		{
			get
			{
				EnsureValidity();
				return m_backups.First().DatabaseName;
			}
		}

		/// <summary>
		/// The highest database version among the backups. Throws if the backups are not valid.
		/// </summary>
		public short HighestDatabaseVersion
		{
			get
			{
				EnsureValidity();
				// Versions are sorted descending so First gives the highest; EnsureValidity
				// guarantees at least one backup.
				return (from backup in m_backups
						orderby backup.DatabaseVersion descending
						select backup.DatabaseVersion).First();
			}
		}

		private void EnsureValidity()
		{
			if(!IsValid)
			{
				throw new InvalidOperationException("The set of backups is not valid.");
			}
		}
	}
}
