using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Log;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Forms;

namespace SelsaRen.Restore
{
    internal static class Program
    {
        /// <summary>Starts the client; with --drop-all it detaches every online database and ends.</summary>
        [STAThread]
        private static void Main(string[] args)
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

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UserLookAndFeel.Default.SetSkinStyle(RestoreOptions.Instance.Theme);
            Application.Run(args.Contains("--drop-all") ? (Form)new DropAllDatabasesForm() : new MainForm());
        }
    }
}
