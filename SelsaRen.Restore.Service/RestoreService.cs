/*
 * Windows service that keeps restored databases attached across restarts and answers requests
 * arriving as events of RestoreServiceController: storing network share credentials, listing
 * servers that lack working credentials, and attaching, detaching and listing databases. It keeps
 * three maps: credentials by server name, a reference count of open network connections by server,
 * and active databases by engine id. After each change it writes the credentials and the database
 * list to files under AppDataFolder; on start it wires the events, connects the engine driver,
 * reloads the credentials and then every saved database, reconnecting its shares. A 50 ms timer
 * refreshes the engine's PID whitelist and is paused while a database is attached or detached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Runtime.InteropServices;
using System.Threading;

using System.Globalization;

using SelsaRen.Log.Database;

using SelsaRen.Restore.Communication;

using SelsaRen.Common.Logging;
using System.IO;
using SelsaRen.Restore;
using RestoreParameters = SelsaRen.Restore.RestoreParameters;
using ServerCredentials = SelsaRen.Restore.Communication.ServerCredentials;

namespace SelsaRen.Restore.Service
{
    public class RestoreService : ServiceBase
    {
        /// <summary>
        /// Flag for WNetAddConnection2: the connection is not remembered, so Windows does not
        /// restore it at the next logon.
        /// </summary>
        private const int CONNECT_TEMPORARY = 0x00000004;
        /// <summary>
        /// Win32 results of WNetAddConnection2. ConnectToServer treats NO_ERROR and the two
        /// already-connected codes as success, the three logon codes as rejected credentials, and
        /// any other code as an error.
        /// </summary>
        private const int NO_ERROR = 0;
        private const int ERROR_ALREADY_ASSIGNED = 85;
        private const int ERROR_DEVICE_ALREADY_REMEMBERED = 1202;
        private const int ERROR_BAD_USERNAME = 2202;
        private const int ERROR_INVALID_PASSWORD = 86;
        private const int ERROR_LOGON_FAILURE = 1326;
        private const int ADDITONAL_STARTUP_TIME = 30000;
        /// <summary>
        /// Milliseconds between PID whitelist updates.
        /// </summary>
        private const int WHITELIST_UPDATE_INTERVAL = 50;

        /// <summary>
        /// Path caches, each built on first use by the property below it.
        /// </summary>
        private static String s_selsaRenRestoreFolder;
        private static String s_selsaRenRestoreDatabseConfigFile;
        private static String s_selsaRenRestoreServerCredentialsFile;

        //Private parameters
        private AutoResetEvent m_timerEvent;
        /// <summary>
        /// How many live uses of each server's connection this service holds. ConnectToServer adds
        /// one per success and DisconnectFromServer takes one off, cancelling the connection only
        /// when the count reaches zero. For example, two databases on srv1 give 2, and detaching
        /// one leaves 1 with the share still connected.
        /// </summary>
        private Dictionary<String, int> m_connectedServers;
        /// <summary>
        /// One entry per server name; these are the names GetNeededCredentials and
        /// GetMissingCredentialsServerNames look up.
        /// </summary>
        private Dictionary<String, ServerCredentials> m_serverCredentials;
        /// <summary>
        /// Keyed by the id the engine assigned. Values are instances this class owns: copies made
        /// with the RestoreParameters copy constructor, or entries read from the configuration
        /// file, never the caller's object.
        /// </summary>
        private Dictionary<uint, RestoreParameters> m_activeDatabases;
        private RestoreServiceController m_restoreController;
        /// <summary>
        /// Null until OnStart creates it, if creation fails, and again after OnStop; StartTimer and
        /// StopTimer allow for that.
        /// </summary>
        private Timer m_pidWhiteListUpdateTimer;
        private IContainer components;

        /// <summary>
        /// Built once and cached. It sits under CommonApplicationData, for example
        /// C:\ProgramData\SelsaRen\SelsaRenRestore. Program creates the folder before logging or
        /// the engine use it.
        /// </summary>
        internal static String AppDataFolder
        {
            get
            {
                if (String.IsNullOrEmpty(s_selsaRenRestoreFolder))
                {
                    s_selsaRenRestoreFolder = String.Format(CultureInfo.InvariantCulture,
                        @"{0}\SelsaRen\SelsaRenRestore", 
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
                }

                return s_selsaRenRestoreFolder;
            }
        }

        /// <summary>
        /// &lt;AppDataFolder&gt;\RestoreConfig.cfg holds the active database list;
        /// SaveConfiguration rewrites it and InitializeOldDatabases reads it at start.
        /// </summary>
        internal static String DatabaseConfigFileName
        {
            get
            {
                if (String.IsNullOrEmpty(s_selsaRenRestoreDatabseConfigFile))
                {
                    s_selsaRenRestoreDatabseConfigFile = String.Format(CultureInfo.InvariantCulture, 
                        @"{0}\RestoreConfig.cfg", 
                        AppDataFolder);
                }

                return s_selsaRenRestoreDatabseConfigFile;
            }
        }

        /// <summary>
        /// &lt;AppDataFolder&gt;\RestoreServerCredentials.cfg holds every stored credential;
        /// AddCredentials rewrites it and LoadServerCredentials reads it at start.
        /// </summary>
        internal static String ServerCredentialsFileName
        {
            get
            {
                if (String.IsNullOrEmpty(s_selsaRenRestoreServerCredentialsFile))
                {
                    s_selsaRenRestoreServerCredentialsFile = String.Format(CultureInfo.InvariantCulture, 
                        @"{0}\RestoreServerCredentials.cfg", 
                        AppDataFolder);
                }

                return s_selsaRenRestoreServerCredentialsFile;
            }
        }

        /// <summary>
        /// LoadServerCredentials later swaps in a fresh credentials map when the service starts.
        /// </summary>
        public RestoreService()
        {
            InitializeComponent();

            m_activeDatabases = new Dictionary<uint, RestoreParameters>();
            m_serverCredentials = new Dictionary<string, ServerCredentials>();
            m_connectedServers = new Dictionary<string, int>();
        }

        /// <summary>
        /// Used by ExtractServerName to accept UNC paths and mapped network drives and to reject
        /// local ones.
        /// </summary>
        [DllImport("shlwapi.dll")]
        public static extern bool PathIsNetworkPath(String pszPath);

        //dll functions
        [DllImport("mpr.dll")]
        public static extern int WNetAddConnection2(NETRESOURCE netResource, String password, String username, int flags);

        /// <summary>
        /// Cancels a connection by the same \\server name.
        /// </summary>
        [DllImport("mpr.dll")]
        private static extern int WNetCancelConnection2(String name, int flags, bool force);

        /// <summary>
        /// Credentials are first tested with a real connect; a set that does not connect returns
        /// false and changes nothing. A working set replaces any earlier one for that server, and
        /// the whole map is then written to the credentials file.
        /// </summary>
        public bool AddCredentials(ServerCredentials credentials)
        {
            if (!CheckConnect(credentials))
            {
                return false;
            }

            if (m_serverCredentials.ContainsKey(credentials.Server))
            {
                m_serverCredentials.Remove(credentials.Server);
            }

            m_serverCredentials.Add(credentials.Server, credentials);

            SaveCredentials();

            return true;
        }

        /// <summary>
        /// Works on a copy of the parameters, so the caller's object is never updated; after
        /// Engine.Restore the id, name, server and virtualized size are read back from the copy.
        /// Shares are connected before the restore so the engine can reach backup media on them. On
        /// any failure the shares this call connected are released and the exception is rethrown,
        /// so virtualzedFsSize is set only on success. Either way the whitelist timer is restarted.
        /// </summary>
        public uint AttachDatabase(ConnectionProperties connectionProperties, RestoreParameters parameters, RestoreManager.ExecNonQueryDelegate execFunc, out ulong virtualzedFsSize)
        {
            RestoreParameters clonedParameters = new RestoreParameters(parameters);
            List<ServerCredentials> connectedServers = new List<ServerCredentials>();

            try
            {
                // Stop whitelist PID timer until database is attached
                StopTimer();

                Logger.Info("Attempting to attach database: {0} from", connectionProperties.database);

                foreach (var backup in clonedParameters.Backups)
                {
                    Logger.Info("\t{0} (Type: {1}, Position: {2})", backup.MediaName, backup.Type, backup.Position);
                }

                connectedServers = ConnectRemoteServers(clonedParameters);

                Engine.Restore(connectionProperties, clonedParameters, execFunc);

                // Registered only after Engine.Restore has supplied the id; a repeated id makes
                // Add throw and takes the failure path.
                m_activeDatabases.Add(clonedParameters.RestoredDatabaseId, clonedParameters);
                Logger.Info("Database {0} attached successfully with id: {1}",
                    clonedParameters.RestoredDatabaseName,
                    clonedParameters.RestoredDatabaseId);

                // add dependency to the service on restored server instance; the database is
                // attached whether or not the dependency can be added
                try
                {
                    ServiceHelper.AddRestoreServiceDependencies(clonedParameters.RestoredServerName);
                }
                catch (DependencyException ex)
                {
                    Logger.Exception(ex);
                }

                // Writing the list here is what makes the database reload at the next service
                // start.
                SaveConfiguration();
            }
            catch (Exception ex)
            {
                DisconnectRemoteServers(connectedServers);
                Logger.Error("Failed to attach database. Exception: {0}", ex.Message);
                throw ex;
            }
            finally
            {
                // restore whitelist PID update
                StartTimer();
            }

            virtualzedFsSize = clonedParameters.VirtualizedFsSize;
            return clonedParameters.RestoredDatabaseId;
        }

        /// <summary>
        /// Shares are released and the entry dropped before the engine removes the database, and
        /// the configuration file is written only after that call returns. An unknown id releases
        /// nothing and is still passed to the engine. The share list is rebuilt from the stored
        /// credentials rather than taken from what the attach call connected.
        /// </summary>
        public void DetachDatabase(uint databaseId, ConnectionProperties connectionProperties, IEnumerable<String> databaseFiles, RestoreManager.ExecNonQueryDelegate execFunc)
        {
            try
            {
                // Stop whitelist PID timer until database is detached
                StopTimer();

                Logger.Info("Attempting to detach database: {0}", connectionProperties.database);

                if (m_activeDatabases.ContainsKey(databaseId))
                {
                    DisconnectRemoteServers(GetNeededCredentials(m_activeDatabases[databaseId]));
                }

                m_activeDatabases.Remove(databaseId);

                Engine.RemoveDatabase(databaseId, connectionProperties, databaseFiles, execFunc);

                SaveConfiguration();

                Logger.Info("Database {0} removed successfully.", databaseId);
            }
            catch (Exception ex)
            {
                Logger.Error("Detach database exception: {0}", ex.Message);
                throw ex;
            }
            finally
            {
                // restore whitelist PID update
                StartTimer();
            }
        }

        /// <summary>
        /// Hands out copies so callers cannot change the service's own entries; SaveConfiguration
        /// also uses this list.
        /// </summary>
        public IEnumerable<RestoreParameters> GetActiveDatabases()
        {
            List<RestoreParameters> clonedParameters = new List<RestoreParameters>();
            foreach (RestoreParameters item in m_activeDatabases.Values)
            {
                clonedParameters.Add(new RestoreParameters(item));
            }

            return clonedParameters;
        }

        /// <summary>
        /// Collects, once each, the servers of network backup media that either have no stored
        /// credentials or whose stored ones no longer connect; local media are skipped. For
        /// example, backups \\srv1\b\x.bak, \\srv1\b\y.bak and D:\z.bak with nothing stored for
        /// srv1 give [srv1].
        /// </summary>
        public List<String> GetMissingCredentialsServerNames(RestoreParameters parameters)
        {
            List<String> serverNames = new List<String>();

            foreach (var backup in parameters.Backups)
            {
                String serverName = ExtractServerName(backup.MediaName);
                if (String.IsNullOrEmpty(serverName))
                    continue;

                if (serverNames.Contains(serverName))
                    continue;

                if (!m_serverCredentials.ContainsKey(serverName))
                {
                    serverNames.Add(serverName);
                    continue;
                }

                // This check opens and closes a real connection for each stored server.
                if (!CheckConnect(m_serverCredentials[serverName]))
                {
                    serverNames.Add(serverName);
                    continue;
                }
            }

            return serverNames;
        }

        /// <summary>
        /// The request events are wired first, then the driver, credentials and saved databases are
        /// loaded, and only then does the whitelist timer start. Its due time of 0 runs the first
        /// update at once, then every 50 ms. A failure to create the timer is only logged. Any
        /// other exception escaping here is rethrown, so the service manager sees the start fail.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                Logger.Info(
                    "SelsaRen Restore Service {0}.{1}.{2} starting.",
                    Assembly.GetExecutingAssembly().GetName().Version.Major,
                    Assembly.GetExecutingAssembly().GetName().Version.Minor,
                    Assembly.GetExecutingAssembly().GetName().Version.Build);

                InitializeServiceController();
                InitializeRestore();

                try
                {
                    m_timerEvent = new AutoResetEvent(false);
                    m_pidWhiteListUpdateTimer = new Timer(OnWhiteListTimer, m_timerEvent, 0, WHITELIST_UPDATE_INTERVAL);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }

                Logger.Info("SelsaRen Restore entered running state.");
            }
            catch (Exception ex)
            {
                Logger.Error("SelsaRen Restore failed to start: {0}", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// The timer is disposed before the configuration is saved and the driver disconnected, and
        /// an error from disposing it is swallowed so shutdown continues. An exception from the
        /// save or the disconnect is logged and rethrown.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                Logger.Info("SelsaRen Restore service stopping.");
                try
                {
                    if (m_pidWhiteListUpdateTimer != null)
                    {
                        m_pidWhiteListUpdateTimer.Dispose();
                        m_pidWhiteListUpdateTimer = null;
                    }
                }
                catch
                {
                    // ignored
                }

                SaveConfiguration();

                Engine.DisconnectDriver();

                Logger.Info("SelsaRen Restore service has stopped.");
            }
            catch (Exception ex)
            {
                Logger.Error("SelsaRen Restore service has failed on stop: {0}", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the server behind a network path, or an empty string for a local path or when no
        /// server is found. A UNC path such as \\srv1\share\a.bak gives srv1 directly. A mapped
        /// drive path such as Z:\backup\a.bak parses to a Uri with an empty host, so drive Z: is
        /// looked up in WMI's Win32_MappedLogicalDisk and the server is taken from its
        /// ProviderName, e.g. \\srv1\share. Only the first match is used, and any WMI error yields
        /// an empty string.
        /// </summary>
        private static String ExtractServerName(String path)
        {
            if(!PathIsNetworkPath(path))
            {
                return String.Empty;
            }

            String serverName = ExtractServerNameFromUncPath(path);
            if (!String.IsNullOrEmpty(serverName))
            {
                return serverName;
            }

            // GetPathRoot gives Z:\ and its first two characters, Z:, are the Name used in the WMI
            // query.
            String driveLetter = Path.GetPathRoot(path).Substring(0, 2);
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    String.Format("select * from Win32_MappedLogicalDisk WHERE Name = '{0}'", driveLetter)))
                using (ManagementObjectCollection disks = searcher.Get())
                {
                    foreach(ManagementObject o in disks)
                    {
                        return ExtractServerNameFromUncPath(o["ProviderName"].ToString());
                    }
                }
            }
            catch
            {
            }

            return String.Empty;
        }

        /// <summary>
        /// A UNC path parses as a file Uri whose Host is the server; a drive-letter path gives an
        /// empty Host.
        /// </summary>
        private static String ExtractServerNameFromUncPath(String uncPath)
        {
            Uri uri = new Uri(uncPath);
            return uri.Host;
        }

        /// <summary>
        /// Connects and then releases a connection it made, only to test the credentials. Any
        /// exception from the connect counts as failure.
        /// </summary>
        private bool CheckConnect(ServerCredentials credentials)
        {
            bool connected = false;
            try
            {
                connected = ConnectToServer(credentials);
                return connected;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Only a connection this call made is released, which also takes back the count
                // ConnectToServer added. A server already at 1 goes to 2 and back to 1, and its
                // existing connection stays.
                if (connected)
                {
                    DisconnectFromServer(credentials.Server);
                }
            }
        }

        /// <summary>
        /// Returns the servers it connected, the ones to release again.
        /// </summary>
        private List<ServerCredentials> ConnectRemoteServers(RestoreParameters parameters)
        {
            List<ServerCredentials> connectedServers = new List<ServerCredentials>();
            // A server that refuses the credentials or throws is logged and skipped, so the rest
            // are still tried. Only successful connections are returned, which keeps the later
            // release in step with the counts. Servers with no stored credentials never appear
            // here.
            foreach (var credentials in GetNeededCredentials(parameters))
            {
                try
                {
                    if (!ConnectToServer(credentials))
                    {
                        Logger.Error("Connection to server {0} failed.", credentials.Server);
                    }
                    else
                    {
                        connectedServers.Add(credentials);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }

            return connectedServers;
        }

        /// <summary>
        /// Connects to the server root \\server without a drive letter, using the stored user name
        /// and password. Success, including a connection that already exists, adds one to the
        /// server's count and returns true. A rejected user name, password or logon returns false,
        /// and every other code throws.
        /// </summary>
        private bool ConnectToServer(ServerCredentials credentials)
        {
            string remoteName = String.Format(@"\\{0}", credentials.Server);

            int ret = WNetAddConnection2(new NETRESOURCE()
            {
                dwScope = 0,
                dwType = 0,//RESOURCETYPE_ANY,
                dwDisplayType = 0,
                LocalName = null,
                RemoteName = remoteName,
                dwUsage = 0,
                Comment = "",
                Provider = null
            }, credentials.Password, credentials.Username, CONNECT_TEMPORARY);

            if ((ret == NO_ERROR) || (ret == ERROR_ALREADY_ASSIGNED) || (ret == ERROR_DEVICE_ALREADY_REMEMBERED))
            {
                if (!m_connectedServers.ContainsKey(credentials.Server))
                {
                    m_connectedServers.Add(credentials.Server, 0);
                }

                m_connectedServers[credentials.Server] += 1;
                return true;
            }

            if ((ret == ERROR_BAD_USERNAME) || (ret == ERROR_INVALID_PASSWORD) || (ret == ERROR_LOGON_FAILURE))
            {
                Logger.Error("Connection to server failed: {0} ", ret);
                return false;
            }

            Logger.Error("Connection to server failed: {0} ", ret);
            throw new Exception("Cannot connect to server");
        }

        /// <summary>
        /// Takes one off the server's count and cancels the \\server connection only when nothing
        /// is left: 2 goes to 1 and returns, while 1 goes to 0 and cancels. A server with no count
        /// at all is cancelled at once. With force false, Windows does not cancel a connection that
        /// still has open files.
        /// </summary>
        private void DisconnectFromServer(string server)
        {
            if (m_connectedServers.ContainsKey(server))
            {
                m_connectedServers[server] -= 1;

                if (m_connectedServers[server] > 0)
                {
                    return;
                }
            }

            WNetCancelConnection2(String.Format(@"\\{0}", server), 0, false);
        }

        /// <summary>
        /// Each server is released separately; an error is logged and the rest are still released.
        /// </summary>
        private void DisconnectRemoteServers(IEnumerable<ServerCredentials> connectedServers)
        {
            foreach(var credentials in connectedServers)
            {
                try
                {
                    DisconnectFromServer(credentials.Server);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// Lists each server of network backup media once, with its stored credentials. Servers
        /// without stored credentials are left out; GetMissingCredentialsServerNames is what
        /// reports those.
        /// </summary>
        private List<ServerCredentials> GetNeededCredentials(RestoreParameters parameters)
        {
            Dictionary<String, ServerCredentials> remoteServers = new Dictionary<string, ServerCredentials>();

            foreach (var backup in parameters.Backups)
            {
                String serverName = ExtractServerName(backup.MediaName);
                if (String.IsNullOrEmpty(serverName))
                    continue;

                if (!remoteServers.ContainsKey(serverName) &&
                    m_serverCredentials.ContainsKey(serverName))
                {
                    remoteServers.Add(serverName, m_serverCredentials[serverName]);
                }
            }

            return new List<ServerCredentials>(remoteServers.Values);
        }

        /// <summary>
        /// Starts from an empty map each time. Returns false when the file yields null or reading
        /// it raises ConfigurationException, keeping whatever entries were added so far. Each
        /// loaded entry is stored as a copy.
        /// </summary>
        private bool LoadServerCredentials()
        {
            m_serverCredentials = new Dictionary<String, ServerCredentials>();

            try
            {
                IEnumerable<ServerCredentials> serverCredentials = Utility.LoadServerCredentials(ServerCredentialsFileName);
                if (serverCredentials != null)
                {
                    foreach (ServerCredentials credentials in serverCredentials)
                    {
                        m_serverCredentials.Add(credentials.Server, new ServerCredentials(credentials));
                    }
                    return true;
                }

                return false;
            }
            catch (ConfigurationException ex)
            {
                Logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A missing or unreadable configuration counts as success with nothing loaded. Databases
        /// load in file order. The first failure releases that database's shares and stops the loop
        /// with false, keeping the databases already loaded and skipping the rest.
        /// </summary>
        private bool InitializeOldDatabases()
        {
            IEnumerable<RestoreParameters> parameters = LoadConfiguration();
            if (parameters == null)
            {
                Logger.Info("Initialization from old configuration. No databases loaded.");
                return true;
            }

            foreach (RestoreParameters clonedParameters in parameters)
            {
                List<ServerCredentials> connectedServers = new List<ServerCredentials>();
                try
                {
                    Logger.Info("Load from configuration: {0}", clonedParameters.RestoredDatabaseName);
                    connectedServers = ConnectRemoteServers(clonedParameters);

                    // The engine hands out a new id on load; it replaces the id saved in the file
                    // and becomes the map key.
                    clonedParameters.RestoredDatabaseId = Engine.LoadDatabase(clonedParameters);
                    m_activeDatabases.Add(clonedParameters.RestoredDatabaseId, clonedParameters);
                    Logger.Info("Database {0} loaded successfully.", clonedParameters.RestoredDatabaseName);
                }
                catch (Exception ex)
                {
                    DisconnectRemoteServers(connectedServers);
                    Logger.Error(String.Format("Failed to initialize old configuration: {0}", ex.Message));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A driver that fails to connect is only logged, and startup goes on. Credentials are
        /// loaded before the databases because reconnecting their shares looks them up in
        /// m_serverCredentials.
        /// </summary>
        private void InitializeRestore()
        {
            try
            {
                Engine.ConnectDriver();
                Logger.Info("Driver connected.");
            }
            catch(Exception ex)
            {
                Logger.Error("Failed to connect driver {0}", ex.Message);                
            }

            if (!LoadServerCredentials())
            {
                Logger.Warning("Cannot load old credentials data.");
            }

            if (!InitializeOldDatabases())
            {
                Logger.Warning("Cannot load old configuration data.");
            }
        }

        /// <summary>
        /// Routes each controller request event to the matching public method of this class. If
        /// creating the controller fails, the error is logged and the service runs without
        /// answering requests.
        /// </summary>
        private void InitializeServiceController()
        {
            try
            {
                m_restoreController = new RestoreServiceController();
                m_restoreController.OnAddCredentials += AddCredentials;
                m_restoreController.OnGetMissingCredentialsServerNames += GetMissingCredentialsServerNames;
                m_restoreController.OnAttachDatabase += AttachDatabase;
                m_restoreController.OnDetachDatabase += DetachDatabase;
                m_restoreController.OnGetActiveDatabases += GetActiveDatabases;

                Logger.Info("RestoreServiceController initialized");
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to InitializeServiceController {0}",
                    String.Format("{0} \n {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Turns a ConfigurationException into null, which InitializeOldDatabases reads as nothing
        /// to load; other exceptions propagate.
        /// </summary>
        private IEnumerable<RestoreParameters> LoadConfiguration()
        {
            try
            {
                return Utility.LoadConfiguration(DatabaseConfigFileName);
            }
            catch (ConfigurationException ex)
            {
                Logger.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are caught here because one left unhandled on a
        /// timer thread would end the service process.
        /// </summary>
        private void OnWhiteListTimer(Object stateInfo)
        {
            try
            {
                Engine.UpdatePidWhiteList();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Rewrites the whole file from copies of every active database; only a
        /// ConfigurationException is turned into false.
        /// </summary>
        private bool SaveConfiguration()
        {
            try
            {
                return Utility.SaveConfiguration(GetActiveDatabases(), DatabaseConfigFileName);
            }
            catch (ConfigurationException ex)
            {
                Logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Rewrites the credentials file with every stored entry; any exception is logged and gives
        /// false.
        /// </summary>
        private bool SaveCredentials()
        {
            try
            {
                return Utility.SaveServerCredentials(new List<ServerCredentials>(m_serverCredentials.Values), ServerCredentialsFileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Resumes with the first update one interval, 50 ms, later. Does nothing when no timer
        /// exists.
        /// </summary>
        private void StartTimer()
        {
            if (m_pidWhiteListUpdateTimer != null)
            {
                m_pidWhiteListUpdateTimer.Change(WHITELIST_UPDATE_INTERVAL, WHITELIST_UPDATE_INTERVAL);
            }
        }

        private void StopTimer()
        {
            if (m_pidWhiteListUpdateTimer != null)
            {
                // Timeout.Infinite stops further callbacks. The 100 ms sleep, two intervals, gives
                // a callback already running time to finish.
                m_pidWhiteListUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                Thread.Sleep(100);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ServiceName = "RestoreService";
        }

        /// <summary>
        /// Sequential layout must mirror the Win32 NETRESOURCE fields in this order. It is declared
        /// as a class so it is marshalled by reference, as the pointer WNetAddConnection2 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }
    }
}
