/*
 * Entry point of the restore service executable, run either by the Windows service manager or from
 * a console. Every start first sets up assembly resolution, then logging and the restore engine
 * under the shared application data folder, so console runs are logged too. A console run acts
 * only on --install or --uninstall. Install removes any registered copy, registers the service
 * through the installer classes in this assembly and starts it; uninstall first drops service
 * dependencies. Without a console the process hosts RestoreService until the service stops.
 */
using System;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.IO.Compression;
using SelsaRen.Common.Logging;
using SelsaRen.Log;
using SelsaRen.Restore.Communication;

namespace SelsaRen.Restore.Service
{
    public static class Program
    {
        /// <summary>
        /// Has to equal the ServiceName that RestoreInstaller registers, since the
        /// ServiceController lookups here find the service by this name.
        /// </summary>
        private const string SERVICE_NAME = @"SelsaRenRestoreService";

        public static int Main(string[] args)
        {
            AssemblyResolver.SetupAssemblyResolver();

            ConfigureAndInitializeEngine();

            if (Environment.UserInteractive)
            {
                // The arguments are joined with no separator, so only arguments that join to
                // exactly --install or --uninstall match. Anything else, including no arguments,
                // falls through and returns 0 with nothing done.
                switch (String.Concat(args))
                {
                    case "--install":
                        return InstallAndStartService();
                    case "--uninstall":
                        // Written without a line break: UninstallService finishes the line with
                        // success., failed. or ignored.
                        Console.Write(@"Uninstalling SelsaRen Restore service: ");
                        Logger.Info("Uninstalling SelsaRen Restore service.");
                        return UninstallService();
                }

                return 0;
            }

            // Non-interactive means the service manager started the process; ServiceBase.Run
            // blocks until the service stops.
            ServiceBase[] ServicesToRun = new ServiceBase[] { new RestoreService() };

            // The handler only logs. It is attached before Run so that an unhandled exception on
            // any thread during the service lifetime reaches the log.
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler;

            ServiceBase.Run(ServicesToRun);

            return 0;
        }

        private static void ConfigureAndInitializeEngine()
        {
            // The folder must exist before logging and the engine are pointed at the LOG and Data
            // folders beneath it.
            if (!Directory.Exists(RestoreService.AppDataFolder))
            {
                Directory.CreateDirectory(RestoreService.AppDataFolder);
            }

            Config.ConfigureLogging(new CoreConfig.LoggingConfiguration
            {
                maximumLogSize = 104857600, // 100 MB = 100*1024*1024
                maximumNumberOfLogBackups = 1,
                logFileName = "SelsaRen.Restore.Service.log",
                logFolder = RestoreService.AppDataFolder + "\\LOG",
                loggingEnabled = true,
                logStatistics = false,
                useInterprocessLogger = true,
                logInBackground = true
            });

            CoreConfig.ConfigureIntermediateFilesPath(RestoreService.AppDataFolder + @"\Data");

            // Runs only after both paths are configured.
            Engine.Initialize();
        }

        private static void ExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Logger.Exception((Exception)args.ExceptionObject);
        }

        private static int InstallAndStartService()
        {
            try
            {
                // A registered copy is removed first, and installation goes ahead whatever that
                // uninstall returns.
                if (IsServiceInstalled())
                {
                    Console.WriteLine("Uninstalling previous version of SelsaRen Restore service.");
                    Logger.Info("Uninstalling previous version of SelsaRen Restore service.");
                    UninstallService();
                }

                string txt = string.Format(
                    "Installing SelsaRen Restore service {0}.{1}.{2}: ",
                        Assembly.GetExecutingAssembly().GetName().Version.Major,
                            Assembly.GetExecutingAssembly().GetName().Version.Minor,
                                Assembly.GetExecutingAssembly().GetName().Version.Build);
                Console.Write(txt);
                Logger.Info(txt);

                // Installs from this executable's own path, which runs the RunInstaller classes in
                // it, here RestoreInstaller. It passes an empty log file name and turns installer
                // console logging off.
                ManagedInstallerClass.InstallHelper(new string[]
                {
                    "/LogFile=",
                    "/LogToConsole=false", 
                    Assembly.GetExecutingAssembly().Location
                });

                Console.WriteLine(@"success.");
                Logger.Info(@"SelsaRen Restore service installed successfully.");
                Console.Write(@"Starting SelsaRen Restore service: ");
                Logger.Info(@"Starting SelsaRen Restore service.");
                // A service that is not Stopped, for example already Running, is left as it is and
                // still reported as started.
                using (ServiceController sc = new ServiceController(SERVICE_NAME))
                {
                    // Started only from Stopped. A service that does not report Running within a
                    // minute, for example one that stopped while starting, fails the install.
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    }
                }
                Console.WriteLine(@"success.");
                Logger.Info(@"SelsaRen Restore service started successfully.");
            }
            catch (Exception ex)
            {
                // An exception from the install, the start or the one-minute wait ends here with
                // exit code -1.
                Console.WriteLine(@"failed");
                Console.WriteLine(@"Exception: {0}", ex.ToString());

                Logger.Fatal("SelsaRen Restore service installation failed: {0}", ex.ToString());
                return -1;
            }

            return 0;
        }

        private static bool IsServiceInstalled()
        {
            try
            {
                using (ServiceController sc = new ServiceController(SERVICE_NAME))
                {
                    // exception is thrown only if the service isn't present
                    var status = sc.Status;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        private static int UninstallService()
        {
            // A service that is not installed counts as success, exit code 0.
            if (!IsServiceInstalled())
            {
                Console.WriteLine(@"ignored.");
                Console.WriteLine(@"SelsaRen Restore service is not installed. Skipping uninstallation.");
                Logger.Info(@"SelsaRen Restore service is not installed. Skipping uninstallation.");
                return 0;
            }

            // Failing to remove dependencies is only logged; the uninstall itself still runs.
            try
            {
                Logger.Info("Removing service dependencies.");
                ServiceHelper.RemoveAllDependencies();
                Logger.Info("Service dependencies removed successfully.");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            try
            {
                // /u runs the same installer classes in uninstall mode against this executable.
                ManagedInstallerClass.InstallHelper(new string[]
                {
                    "/u",
                    "/LogFile=",
                    "/LogToConsole=false",
                    Assembly.GetExecutingAssembly().Location
                });
                Console.WriteLine(@"success.");
                Logger.Info(@"SelsaRen Restore service uninstalled successfully.");
            }
            catch (Exception ex)
            {
                Console.WriteLine(@"failed.");
                Console.WriteLine(@"Exception: {0}", ex.ToString());
                Logger.Fatal("SelsaRen Restore service uninstallation failed: {0}", ex.ToString());
                return -1;
            }

            return 0;
        }
    }
}
