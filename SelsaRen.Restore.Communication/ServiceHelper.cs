/*
 * Manages Windows service dependencies so that SQL Server instances depend on the restore service.
 * AddRestoreServiceDependencies maps an instance name to its service name, reads that service's
 * current dependencies and writes them back with the restore service added. RemoveAllDependencies
 * scans every service whose name starts with MSSQL and rewrites its list without the restore
 * service. Writes go through the WMI Win32_Service Change method, and failures of WMI or the
 * service control manager surface as DependencyException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelsaRen.Common.Logging;
using System.ServiceProcess;
using System.Management;

namespace SelsaRen.Restore.Communication
{
    public class ServiceHelper
    {
        /// <summary>
        /// Format for named-instance services, with the instance name in {0}.
        /// </summary>
        private const string SQL_SERVICE_PREFIX = "MSSQL${0}";
        private const string RESTORE_SERVICE_NAME = "SelsaRenRestoreService";
        private const string DEFAULT_SERVICE_NAME = "MSSQLServer";

        /// <summary>
        /// Returns true only when the dependency was added and Change reported success. Returns
        /// false when the service is not found or already depends on the restore service.
        /// </summary>
        public static Boolean AddRestoreServiceDependencies(string sqlServerInstanceName)
        {
            var sqlService = GetSqlServerService(sqlServerInstanceName);
            if (sqlService != null)
            {
                if (!sqlService.Depending.Contains(RESTORE_SERVICE_NAME))
                {
                    sqlService.Depending.Add(RESTORE_SERVICE_NAME);
                    // Change replaces the whole dependency list, so the existing names are sent
                    // along with the new one.
                    return ChangeDependencies(sqlService.ServiceName, sqlService.Depending.ToArray());
                }
                return false;
            }
            return false;
        }

        public static void RemoveAllDependencies()
        {
            var services = GetAllServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName.StartsWith("MSSQL"))
                {
                    // The rewrite sends the service's full list with every restore-service entry
                    // removed, so a single call clears it.
                    foreach(var dependOn in service.ServicesDependedOn)
                    {
                        if(dependOn.ServiceName == RESTORE_SERVICE_NAME)
                            ChangeDependencies(service.ServiceName, RemoveRestoreServiceFromList(service.ServicesDependedOn));
                    }
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Returns whether Change answered 0. A null or empty list is sent as an array holding a
        /// single empty string. Any exception, including one for a missing service, is rethrown as
        /// DependencyException carrying only the message.
        /// </summary>
        private static Boolean ChangeDependencies(string serviceName, string[] dependencies)
        {
            Boolean removeAll = (dependencies == null) || (dependencies.Length == 0);

            try
            {
                using (var managementService = new ManagementObject(new ManagementPath(string.Format("Win32_Service.Name='{0}'", serviceName))))
                {
                    // The arguments follow Change's parameter order: the nulls leave the other
                    // settings as they are, and only the eleventh, the dependency list, is set.
                    if (managementService != null)
                    {
                        // Change answers 0 on success and an error code otherwise.
                        object status = managementService.InvokeMethod("Change",
                            new object[]
							{
								null, //dont change any info except
								null, //dependencies
								null,
								null,
								null,
								null,
								null,
								null,
								null,
								null,
								removeAll ? new string[]{string.Empty} : dependencies //dependencies
								});

                        return Convert.ToUInt32(status) == 0;
                    }
                }
            }
            catch (Exception e)
            {
                throw new DependencyException(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Other failures are rethrown as DependencyException with the original message.
        /// </summary>
        private static ServiceController[] GetAllServices()
        {
            try
            {
                return ServiceController.GetServices();
            }
            catch (NotImplementedException)
            {
                // A runtime without a service control manager (Mono) has no services to depend on.
                return new ServiceController[0];
            }
            catch (Exception e)
            {
                throw new DependencyException(e.Message);
            }
        }

        /// <summary>
        /// Returns the service whose name matches the instance, ignoring case, with the names of
        /// the services it depends on copied into Depending; null when no service matches.
        /// </summary>
        private static ServiceInfo GetSqlServerService(string sqlServerInstanceName)
        {
            var services = GetAllServices();
            string sqlServiceName = GetSqlServiceNameFromServerName(sqlServerInstanceName);

            foreach (var service in services)
            {
                if (service.ServiceName.Equals(sqlServiceName, StringComparison.OrdinalIgnoreCase))
                {
                    var result = new ServiceInfo(service.ServiceName);
                    foreach (var dependService in service.ServicesDependedOn)
                        result.Depending.Add(dependService.ServiceName);
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// A detached snapshot of one service's name and dependency names, edited before being
        /// written back through ChangeDependencies.
        /// </summary>
        public class ServiceInfo
        {
            public ServiceInfo(string serviceName)
            {
                ServiceName = serviceName;
                Depending = new List<string>();
            }

            public List<String> Depending { get; set; }
            public string ServiceName { get; set; }
        }

        /// <summary>
        /// The last backslash-separated part is the instance: "HOST\SQLEXPRESS" gives
        /// "MSSQL$SQLEXPRESS", while "HOST" or "HOST\(local)" gives the default MSSQLServer.
        /// </summary>
        private static string GetSqlServiceNameFromServerName(string serverName)
        {
            var parts = serverName.Split(new char[] { '\\' });

            if (parts.Length > 0)
            {
                string instanceName = parts[parts.Length - 1];
                // A name without an instance part, or (local), is the default instance.
                if (parts.Length == 1 || instanceName.ToLower() == "(local)")
                    return DEFAULT_SERVICE_NAME;
                else
                    return string.Format(SQL_SERVICE_PREFIX, instanceName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps every name except exact, case-sensitive matches of the restore service name.
        /// </summary>
        private static string[] RemoveRestoreServiceFromList(ServiceController[] dependsOn)
        {
            List<string> result = new List<string>();

            for (int i = 0; i < dependsOn.Length; i++)
                if (dependsOn[i].ServiceName != RESTORE_SERVICE_NAME)
                    result.Add(dependsOn[i].ServiceName);

            return result.ToArray();
        }

        #endregion
    }

    public class ConfigurationException : Exception
    {
        public ConfigurationException(String message)
            : base(message)
        {
        }
    }

    public class DependencyException : Exception
    {
        public DependencyException(String message)
            : base(message)
        {
        }
    }
}
