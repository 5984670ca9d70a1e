using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using SelsaRen.Activation;
using SelsaRen.Common.Cli;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Log;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Forms;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore
{
    internal static class Program
    {
        /// <summary>
        /// Starts the client; with --drop-all it detaches every online database and ends; with
        /// --attach or --detach it runs the console version and ends with its exit code.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            AssemblyResolver.SetupAssemblyResolver();

            Logger.LogFolder = Path.Combine(FileSystem.AppDataFolder, "LOG");
            Config.ConfigureLogging(new CoreConfig.LoggingConfiguration
            {
                maximumLogSize = 10485760,
                maximumNumberOfLogBackups = 1,
                logFileName = "SelsaRen.Restore.log",
                logFolder = Logger.LogFolder,
                loggingEnabled = true,
                logInBackground = true
            });

            Engine.Initialize();

            if (args.Length > 0 && args[0] != "--drop-all")
            {
                return RunConsole(args);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UserLookAndFeel.Default.SetSkinStyle(RestoreOptions.Instance.Theme);
            Application.Run(args.Contains("--drop-all") ? (Form)new DropAllDatabasesForm() : new MainForm());
            return 0;
        }

        /// <summary>
        /// The console version, with the last used session: --attach FILE[=POSITION,...] ... mounts
        /// the backup files (all their sets, or those at the given positions) under the name the
        /// first file gives; --detach NAME takes that database offline. No window opens.
        /// </summary>
        private static int RunConsole(string[] args)
        {
            bool attach = args[0] == "--attach" && args.Length > 1;
            if (!attach && (args[0] != "--detach" || args.Length != 2))
            {
                Console.Error.WriteLine(GuiStrings.ConsoleUsage);
                return 2;
            }

            try
            {
                RestoreOptions.Instance.LoadHistory();
                if (!attach)
                {
                    RestoreEngine.Instance.DetatchVirtualDatabase(RestoreOptions.Instance.LastUsedSession, args[1]);
                    return 0;
                }

                // As the main window hides Add and Attach once the trial is over.
                if (!DllActivationManager<Restore2016ActivationManager>.Instance.IsRunnable)
                {
                    throw new CliException(1, GuiStrings.EvaluationExpiredShort);
                }

                var backups = new RestoreBackupFileCollection();
                foreach (string file in args.Skip(1))
                {
                    int positions = file.LastIndexOf('=');
                    backups.AddItemCli(Path.GetFullPath(positions < 0 ? file : file.Substring(0, positions)),
                        positions < 0 ? null : file.Substring(positions + 1).Split(',').Select(ulong.Parse).ToList());
                }
                return RestoreEngine.Instance.AttachVirtualDatabase(new RestoreProject(RestoreEngine.Instance) { Backups = backups }) ? 0 : 1;
            }
            catch (CliException exception)
            {
                Console.Error.WriteLine(exception.Message);
                return exception.ExitCode;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.Message);
                return 1;
            }
        }
    }
}
