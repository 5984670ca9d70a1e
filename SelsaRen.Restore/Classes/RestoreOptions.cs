using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI;
using SelsaRen.Restore.Communication;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace SelsaRen.Restore.Classes
{
    /// <summary>
    /// Restore Options class
    /// </summary>
    public class RestoreOptions : IThemeOptions
    { 
        /// <summary>
        /// Lazily created single instance; it is not thread-safe.
        /// </summary>
        private static RestoreOptions s_restoreOptions;
        private List<RestoreParameters> m_history;
        /// <summary>
        /// RestoreOptions constructor
        /// </summary>
        private RestoreOptions()
        {
            LastUsedSession = new CurrentSession();
            RestorePath = FileSystem.DefultRestorePath;
            OptionsFileName = Path.Combine(FileSystem.AppDataFolder, "Options.xml");
            SupportOnlyMode = false;
            Theme = Theming.GetDefaultTheme();
        }

        /// <summary>
        /// Gets the restore options instance
        /// </summary>
        public static RestoreOptions Instance
        {
            get
            {
                // The fields are set in the constructor before Deserialize runs, so saved values
                // replace the defaults.
                if (s_restoreOptions == null)
                {
                    s_restoreOptions = new RestoreOptions();
                    s_restoreOptions.Deserialize();
                }

                return s_restoreOptions;
            }
        }

        /// <summary>
        /// Load restore history from xml
        /// </summary>
        public void LoadHistory()
        {
            try
            {
                // A null result leaves any history already loaded in place.
                IEnumerable<RestoreParameters> restore_history = Utility.LoadConfiguration(FileSystem.HistoryConfigurationName);
                if (restore_history != null)
                {
                    m_history = new List<RestoreParameters>(restore_history);
                }
            }
            catch (System.Exception exc)
            {
                Logger.Exception(exc);
                // A history file that cannot be read is overwritten with the history in memory, so
                // the next start does not hit the same error; any failure of that write is
                // ignored.
                try
                {
                    Utility.SaveConfiguration(RestoreOptions.Instance.History, FileSystem.HistoryConfigurationName);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sets property defaults
        /// </summary>
        public void SetDefaults()
        {
            RestorePath = FileSystem.DefultRestorePath;
            Theme = Theming.GetDefaultTheme();
        }

        /// <summary>
        /// Get restore history
        /// </summary>
        public ICollection<RestoreParameters> History
        {
            get
            {
                if (m_history == null)
                {
                    m_history = new List<RestoreParameters>();
                }

                return m_history;
            }
        }

        /// <summary>
        /// Gets or sets the last used session
        /// </summary>
        public CurrentSession LastUsedSession
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the options filename
        /// </summary>
        [XmlIgnore]
        public string OptionsFileName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the default restore path
        /// </summary>
        public string RestorePath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets value indicating whether application is in support only mode
        /// </summary>
        [XmlIgnore]
        public bool SupportOnlyMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the theme.
        /// </summary>
        public string Theme
        {
            get;
            set;
        }

        /// <summary>
        /// Copies this restore options in the specified destionaton
        /// </summary>
        public void CopyTo(RestoreOptions destionaton)
        {
            // The session is cloned into the existing object rather than replaced, so references
            // to LastUsedSession stay valid.
            destionaton.LastUsedSession.Clone(LastUsedSession);
            destionaton.RestorePath = RestorePath;
            destionaton.Theme = Theme;
        }

        /// <summary>
        /// Deserializes this restore options
        /// </summary>
        public void Deserialize()
        {
            if (!File.Exists(OptionsFileName))
            {
                // On first run there is no file, and the constructor defaults stay.
                return;
            }

            StreamReader optionsReader = new StreamReader(OptionsFileName);
            RestoreOptions temp = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RestoreOptions));
                temp = (RestoreOptions)serializer.Deserialize(optionsReader);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // A corrupt file falls back to defaults instead of stopping startup.
                temp = new RestoreOptions();
            }
            finally
            {
                optionsReader.Close();
            }

            // Only encrypted passwords are decrypted; an unencrypted one was saved as an empty
            // string.
            if (temp.LastUsedSession.StoreEncryptedPassword)
            {
                temp.LastUsedSession.Password = Crypto.Decrypt(temp.LastUsedSession.Password);
            }

            // Only the session, restore path and theme are copied; OptionsFileName and
            // SupportOnlyMode keep their current values.
            temp.CopyTo(this);
        }

        /// <summary>
        /// Serializes this restore options
        /// </summary>
        public void Serialize()
        {
            string optionsDir = Path.GetDirectoryName(OptionsFileName);
            if (!Directory.Exists(optionsDir))
            {
                Directory.CreateDirectory(optionsDir);
            }

            StreamWriter optionsSerializer = new StreamWriter(OptionsFileName);

            // The plain password is kept so it can be put back in finally; this instance must
            // never keep the encrypted or blanked value. It is changed only once the file is open.
            string password = LastUsedSession.Password;
            if (LastUsedSession.StoreEncryptedPassword)
            {
                LastUsedSession.Password = Crypto.Encrypt(LastUsedSession.Password);
            }
            else
            {
                // A password that is not marked for encrypted storage is never written to disk.
                LastUsedSession.Password = string.Empty;
            }

            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(RestoreOptions));
                serializer.Serialize(optionsSerializer, this);
            }
            catch (IOException ex)
            {
                Logger.Exception(ex);
                return;
            }
            finally
            {
                optionsSerializer.Close();
                LastUsedSession.Password = password;
            }
        }
    }
}
