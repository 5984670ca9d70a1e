/*
 * Exposes the service side of the restore protocol as a remoting singleton on a fixed TCP port.
 * Each interface method forwards to one of the public On* events, which the hosting service
 * subscribes to; when the needed handler is missing it answers null, false or 0, or does nothing.
 * OnExecuteQuery and OnGetDatabasePhysicalFiles are set by the remote client, so attach and detach
 * pass the client's callbacks to the host's handlers, and the SQL runs in the client process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using SelsaRen.Log.Database;
using SelsaRen.Common.Logging;

namespace SelsaRen.Restore.Communication
{
    /// <summary>
    /// Service controller, hosted in service process
    /// </summary>
    public class RestoreServiceController : MarshalByRefObject, IRestoreController
    {
        /// <summary>
        /// Constructing the object publishes it at once, so calls that arrive before the host
        /// attaches its handlers get the fallback results.
        /// </summary>
        public RestoreServiceController()
        {
            InitializeRemoting();
        }

        //implements IRestoreController
        public List<string> GetMissingCredentialsServerNames(RestoreParameters parameters)
        {
            // Copying the event to a local keeps the null check and the call on the same delegate
            // if a handler detaches in between.
            var handler = OnGetMissingCredentialsServerNames;
            if (handler != null) return handler(parameters);
            return null;
        }

        //implements IRestoreController
        public bool AddCredentials(ServerCredentials credentials)
        {
            var handler = OnAddCredentials;
            if (handler != null)
                return handler(credentials);
            return false;
        }

        //implements IRestoreController
        public uint AttachDatabase(ConnectionInfo connectionInfo, RestoreParameters parameters)
        {
            // Attach needs both the host's handler and a client callback, because the handler runs
            // its SQL through execHandler; if either is missing it returns 0.
            var handler = OnAttachDatabase;
            var execHandler = OnExecuteQuery;
            if (handler != null && execHandler != null)
            {
                ulong virtualizedFsSize;
                uint result = handler(Utility.CreateConnectionProperties(connectionInfo), parameters, execHandler, out virtualizedFsSize);
                // The size the handler reports is written onto the parameters object it was given.
                parameters.VirtualizedFsSize = virtualizedFsSize;
                return result;
            }
            return 0;
        }

        //implements IRestoreController
        public void DetachDatabase(uint id, ConnectionInfo connectionInfo)
        {
            var handler = OnDetachDatabase;
            var execHandler = OnExecuteQuery;
            var getFilesHandler = OnGetDatabasePhysicalFiles;
            if (handler != null && execHandler != null && getFilesHandler != null)
            {
                IEnumerable<string> databaseFiles;

                // A failed file listing does not stop the detach; the handler then gets an empty
                // list.
                try
                {
                    databaseFiles = getFilesHandler(connectionInfo);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    //The connected user maybe has no sufficent privilieges to get files
                    databaseFiles = new List<string>();
                }

                handler(id, Utility.CreateConnectionProperties(connectionInfo), databaseFiles, execHandler);
            }
        }

        //implements IRestoreController
        public IEnumerable<RestoreParameters> GetActiveDatabases()
        {
            var handler = OnGetActiveDatabases;
            if (handler != null)
                return handler();
            return null;
        }

        public event GetMissingCredentialsServerNamesEventHandler OnGetMissingCredentialsServerNames;
        public event AddCredentialsEventHandler OnAddCredentials;
        public event AttachDatabaseEventHandler OnAttachDatabase;
        public event DetachDatabaseEventHandler OnDetachDatabase;
        public event GetActiveDatabasesEventHandler OnGetActiveDatabases;
        /// <summary>
        /// Each client controller subscribes to these two across remoting and removes itself again
        /// when it disposes.
        /// </summary>
        public event RestoreManager.ExecNonQueryDelegate OnExecuteQuery;
        public event GetDatabasePhysicalFilenamesEventHandler OnGetDatabasePhysicalFiles;
        

        public delegate List<String> GetMissingCredentialsServerNamesEventHandler(RestoreParameters parameters);
        public delegate bool AddCredentialsEventHandler(ServerCredentials credentials);
        /// <summary>
        /// The handler receives the client's query callback and reports the virtualized file system
        /// size through virtualizedFsSize.
        /// </summary>
        public delegate UInt32 AttachDatabaseEventHandler(ConnectionProperties connectionProperties, RestoreParameters parameters, RestoreManager.ExecNonQueryDelegate execFunc, out UInt64 virtualizedFsSize);
        public delegate void DetachDatabaseEventHandler(uint id, ConnectionProperties connectionProperties, IEnumerable<string> databaseFiles, RestoreManager.ExecNonQueryDelegate execFunc);
        public delegate IEnumerable<RestoreParameters> GetActiveDatabasesEventHandler();

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Registers the fixed-port channel and publishes this instance under RESTORE_NAME, the
        /// same port and URI that the client's ServiceAddress points at. The full filter level is
        /// needed to accept the delegates that clients pass when they subscribe to events.
        /// </summary>
        private void InitializeRemoting()
        {
            BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();
            serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;

            IDictionary props = new Hashtable();
            props["name"] = "Restore service server";
            props["port"] = RestoreServiceParams.TCP_PORT;
            props["secure"] = true;
            // Clients reach the service at 127.0.0.1 only, so the port takes no remote connections.
            props["rejectRemoteRequests"] = true;

            var channel = new TcpChannel(props, clientSinkProvider, serverSinkProvider);
            ChannelServices.RegisterChannel(channel, (object)channel is ISecurableChannel);
            RemotingServices.Marshal(this, RestoreServiceParams.RESTORE_NAME);
        }
    }
}
