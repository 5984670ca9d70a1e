/*
 * Gives client code static one-shot calls into the restore service over .NET Remoting on the
 * loopback address. Each static method builds a controller, which registers a TCP channel, gets a
 * proxy to the service and subscribes to its two events. It then makes one call and disposes the
 * controller, which unsubscribes and unregisters the channel. While the call runs, the service can
 * call back into this process through ExecuteNonQueryFunction and GetDatabasePhysicalFilenames, so
 * SQL runs on this process's connections, and query progress flows back through
 * m_reportProgressCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using SelsaRen.Log.Database;
using SelsaRen.Common.Logging;

namespace SelsaRen.Restore.Communication
{
    /// <summary>
    /// Client controller responsible for communication between client and service
    /// </summary>
    public class RestoreClientController : MarshalByRefObject, IDisposable
    {
        public delegate void ReportProgressDelegate(Int32 i);

        private IRestoreController m_serviceController;
        private TcpChannel m_channel;
        /// <summary>
        /// Set only on the AttachDatabase path; for other calls it stays null and progress is
        /// dropped.
        /// </summary>
        private ReportProgressDelegate m_reportProgressCallback;

        private static String ServiceAddress
        {
            get
            {
                return String.Format("tcp://127.0.0.1:{0}/{1}", RestoreServiceParams.TCP_PORT.ToString(), RestoreServiceParams.RESTORE_NAME);
            }
        }

        #region Construct/Destruct/Init
        /// <summary>
        /// If the channel or the event subscription fails, whatever was registered is undone before
        /// rethrowing, since the caller never gets an object to dispose.
        /// </summary>
        private RestoreClientController()
        {
            try
            {
                InitializeChannel();

                // Subscribing hands delegates to the service, which then calls them back through
                // this process's listening channel.
                m_serviceController.OnExecuteQuery += ExecuteNonQueryFunction;
                m_serviceController.OnGetDatabasePhysicalFiles += GetDatabasePhysicalFilenames;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                UninitializeChannel();
                throw;
            }
        }

        private RestoreClientController(ReportProgressDelegate reportProgressDelegate)
            : this()
        {
            m_reportProgressCallback = reportProgressDelegate;
        }
        #endregion
        #region Static methods

        /// <summary>
        /// Each static method lives for exactly one service call; the using block unregisters the
        /// channel even when the call throws.
        /// </summary>
        public static List<string> GetMissingCredentialsServerNames(RestoreParameters parameters)
        {
            using (RestoreClientController controller = new RestoreClientController())
            {
                return controller.m_serviceController.GetMissingCredentialsServerNames(parameters);
            }
        }

        public static bool AddCredentials(ServerCredentials credentials)
        {
            using (RestoreClientController controller = new RestoreClientController())
            {
                return controller.m_serviceController.AddCredentials(credentials);
            }
        }

        /// <summary>
        /// The progress callback is stored before the call, so query progress the service triggers
        /// through ExecuteNonQueryFunction reaches reportProgressCallback during AttachDatabase.
        /// </summary>
        public static uint AttachDatabase(ConnectionInfo info, RestoreParameters databaseInfo, ReportProgressDelegate reportProgressCallback)
        {
            using (RestoreClientController controller = new RestoreClientController(reportProgressCallback))
            {
                return controller.m_serviceController.AttachDatabase(info, databaseInfo);
            }
        }

        public static void DetachDatabase(uint id, ConnectionInfo info)
        {
            using (RestoreClientController controller = new RestoreClientController())
            {
                controller.m_serviceController.DetachDatabase(id, info);
            }
        }

        public static IEnumerable<RestoreParameters> GetActiveDatabases()
        {
            using (RestoreClientController controller = new RestoreClientController())
            {
                // Results are copied into a local list of new RestoreParameters while the channel
                // is still open, before Dispose unregisters it.
                List<RestoreParameters> result = new List<RestoreParameters>();
                foreach (var parameter in controller.m_serviceController.GetActiveDatabases())
                {
                    result.Add(new RestoreParameters(parameter));
                } 
                return result;
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            UninitializeChannel();
        }

        #endregion

        /// <summary>
        /// The service runs this through OnExecuteQuery. The ConnectionProperties passed in is
        /// changed in place to point at master, so the query must name its own target database.
        /// With ignoreException true, a failure is only logged and the service carries on.
        /// </summary>
        public void ExecuteNonQueryFunction(ConnectionProperties connectionProperties, string query, bool ignoreException)
        {
            try
            {
                Logger.Debug("Executing SQL: {0}", query);
                connectionProperties.database = "master";
                connectionProperties.disableSerialization = true;

                using (var executor = new QueryExecutor(connectionProperties))
                {
                    executor.ProgressChanged += executeQuery_ProgressChanged;
                    executor.ExecuteNonQueryReportProgress(query);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                if(!ignoreException)
                    throw;
            }
        }

        /// <summary>
        /// Forwards QueryExecutor progress to the callback that AttachDatabase supplied, if any.
        /// </summary>
        private void executeQuery_ProgressChanged(Int32 progress)
        {
            if(m_reportProgressCallback != null)
                m_reportProgressCallback(progress);
        }

        /// <summary>
        /// The service calls this through OnGetDatabasePhysicalFiles. It connects to master and
        /// asks for the files of connectionInfo.Database. The list is filled before the database
        /// object is disposed, so the service gets plain strings back; failures are logged and
        /// rethrown to the service.
        /// </summary>
        public IEnumerable<string> GetDatabasePhysicalFilenames(ConnectionInfo connectionInfo)
        {
            try
            {
                var connectionProperties = Utility.CreateConnectionProperties(connectionInfo);
                connectionProperties.database = "master";
                connectionProperties.disableSerialization = true;

                using (var database = Engine.CreateDatabase(connectionProperties, false))
                {
                    List<string> result = new List<string>();
                    foreach (var filename in database.GetDatabasePhysicalFilenames(connectionInfo.Database))
                    {
                        result.Add(filename);
                    }

                    return result;
                }
            }
            catch (Exception e)
            {
                Logger.Error("GetDatabasePhysicalFilenames failed: {0}", e.ToString());
                throw;
            }
        }

        /// <summary>
        /// A null lease keeps this object reachable for the service's callbacks for as long as the
        /// channel stays registered.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void InitializeChannel()
        {
            try
            {
                // Clearing first means a repeated call never leaves a second channel registered.
                UninitializeChannel();

                BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
                BinaryClientFormatterSinkProvider clientSinkProvider = new BinaryClientFormatterSinkProvider();
                // The full filter level lets the callback side deserialize incoming object
                // references and delegates.
                serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
                IDictionary myProps = new Hashtable();
                // Port 0 lets the OS pick a free port for the service's callbacks, so several
                // clients can run at once.
                myProps["port"] = 0; //dynamic port allocation
                myProps["secure"] = true;
                // Only the service on this machine calls back, at the loopback address it is told.
                myProps["rejectRemoteRequests"] = true;
                m_channel = new TcpChannel(myProps, clientSinkProvider, serverSinkProvider);
                // TcpChannel implements ISecurableChannel, so this passes true and asks for
                // security on registration.
                ChannelServices.RegisterChannel(m_channel, (object)m_channel is ISecurableChannel);

                // GetObject only builds a proxy; the service is first contacted by the event
                // subscriptions in the constructor.
                m_serviceController = (IRestoreController)Activator.GetObject(
                    typeof(IRestoreController),
                    ServiceAddress);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                throw;
            }
        }

        /// <summary>
        /// Each half has its own try, so the channel is still unregistered when unsubscribing
        /// fails, for instance because the service is unreachable. Errors are logged and never
        /// thrown.
        /// </summary>
        private void UninitializeChannel()
        {
            try
            {
                if(m_serviceController != null)
                {
                    m_serviceController.OnExecuteQuery -= ExecuteNonQueryFunction;
                    m_serviceController.OnGetDatabasePhysicalFiles -= GetDatabasePhysicalFilenames;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            finally
            {
                m_serviceController = null;
            }

            try
            {
                if(m_channel != null)
                {
                    ChannelServices.UnregisterChannel(m_channel);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            finally
            {
                m_channel = null;
            }
        }
    }
}
