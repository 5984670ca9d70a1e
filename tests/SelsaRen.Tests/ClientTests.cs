/*
 * Tests of the restore client, run against a SQL Server fixture and, where they need one, a
 * running service host. They cover the main window's tree and details, the ribbon's send-logs,
 * help, about and options tools, the options file's password handling, the trial and update
 * checks, and the console --attach and --detach commands. xUnit builds a new instance for each
 * test, so every test gets its own fixture, and Dispose clears the shared restore history.
 * RestoreOptions.Instance and the activation manager's trial file are shared between tests, so
 * tests delete the trial file or reset and save the options themselves. Console tests call the
 * client's Main through RunClient and read its exit code and standard error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using ICSharpCode.SharpZipLib.Zip;
using SelsaRen.Activation;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UpdaterService;
using SelsaRen.Restore;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Controls;
using SelsaRen.Restore.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The client (005 with the common and activation libraries): its main window, its ribbon's tools and its console version.</summary>
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// A fixed start time for the backup sets, so the start dates the console test expects are
        /// exact values.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();

        public ClientTests()
        {
            Ui.EnsureUserData();
        }

        public void Dispose()
        {
            // RestoreOptions.Instance outlives the test, and the detach test leaves an entry in
            // its history.
            RestoreOptions.Instance.History.Clear();
            m_sql.Dispose();
        }

        [Fact]
        public void MainWindowShowsEachServersDatabasesOnlineFirstWithTheirDetailsAndTheTrial()
        {
            // Deleting the trial file starts a fresh trial, so the window's trial label and the
            // notice both show all 14 days.
            File.Delete(DllActivationManager<Restore2016ActivationManager>.Instance.TrialFile);
            // Old reaches the window only through the saved history, yet the expected order puts
            // the two attached databases ahead of it.
            Utility.SaveConfiguration(new[] { m_sql.Parameters("Old") }, FileSystem.HistoryConfigurationName);
            using (new ServiceHost())
            {
                var mounted = m_sql.Parameters("Mounted");
                RestoreClientController.AttachDatabase(m_sql.Connection(), mounted, null);
                RestoreClientController.AttachDatabase(m_sql.Connection(), m_sql.Parameters("Nothing"), null);
                var nothing = RestoreClientController.GetActiveDatabases().Single(online => online.RestoredDatabaseName == "Nothing");
                // Removing Nothing's folder (RestorePath\RestoreGuid) hides its restore path and
                // disk space rows, which the checks after focusing the second node expect.
                Directory.Delete(string.Format(@"{0}\{1}", nothing.RestorePath, nothing.RestoreGuid), true);
                var notices = new List<string>();
                Ui.Run(() =>
                {
                    using (var main = Ui.OpenMainForm())
                    {
                        var grid = Ui.Field<MainGrid>(main, "mainGrid");
                        var tree = Ui.Field<TreeList>(grid, "tlMain");
                        Assert.Equal(m_sql.ServerName, Ui.Caption(tree, tree.Nodes.Single()));
                        Assert.Equal(new[] { "Mounted", "Nothing", "Old" }, tree.Nodes[0].Nodes.Select(node => Ui.Caption(tree, node)));

                        // Focusing Mounted fills the details with its restore path and a "% saved"
                        // disk space text.
                        tree.FocusedNode = tree.Nodes[0].Nodes[0];
                        var details = Ui.Field<Details>(grid, "details");
                        Assert.Equal(mounted.RestorePath, Ui.Field<Control>(details, "lblRestorePath").Text);
                        Assert.Contains("% saved", Ui.Field<string>(details, "m_diskSpaceText"));
                        Assert.Equal("Evaluation version: 14 days left", Ui.Field<BarItem>(main, "lblTrial").Caption);

                        tree.FocusedNode = tree.Nodes[0].Nodes[1];
                        Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Ui.Field<LayoutControlItem>(details, "layoutRestorePath").Visibility);
                        Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Ui.Field<LayoutControlItem>(details, "layoutDiskSpaceUsed").Visibility);
                    }
                }, null, form => { notices.Add(Ui.Texts(form)); form.Close(); });
                // The last lambda records the text of each form it receives and closes that form,
                // and only one such notice may appear.
                Assert.Contains("14 of 14 days left", notices.Single());
            }
        }

        [Fact]
        public void WithoutTheServiceTheWindowTriesToStartItOnceThenShowsOnlyHelp()
        {
            // No ServiceHost runs here, so the window must try once to start the service, report
            // exactly one failure, and show only the service-unavailable page.
            var messages = new List<string>();
            Ui.Run(() =>
            {
                using (var main = Ui.OpenMainForm())
                {
                    Assert.True(Ui.Field<RibbonPage>(main, "rpServiceUnavailable").Visible);
                    Assert.False(Ui.Field<RibbonPage>(main, "rpHome").Visible);
                    Assert.False(Ui.Field<MainGrid>(main, "mainGrid").Visible);
                }
            }, messages);
            Assert.Equal(new[] { "The SelsaRen Restore service could not be started." }, messages);
        }

        [Fact]
        public void OptionsKeepAPasswordOnlyEncryptedAndOnlyWhenAsked()
        {
            var options = RestoreOptions.Instance;
            options.LastUsedSession.Password = "s3cret";
            options.LastUsedSession.StoreEncryptedPassword = true;
            // With StoreEncryptedPassword set, the plain password stays in memory but never
            // reaches the file, and Deserialize recovers it.
            options.Serialize();

            Assert.Equal("s3cret", options.LastUsedSession.Password);
            Assert.DoesNotContain("s3cret", File.ReadAllText(options.OptionsFileName));
            options.LastUsedSession.Password = null;
            options.Deserialize();
            Assert.Equal("s3cret", options.LastUsedSession.Password);

            options.LastUsedSession.StoreEncryptedPassword = false;
            options.Serialize();
            options.Deserialize();
            // When the password is not stored, a round trip gives an empty string, not null.
            Assert.Equal(string.Empty, options.LastUsedSession.Password);

            var fileName = options.OptionsFileName;
            // An ordinary file sits where the options folder would have to be, so Serialize fails
            // with an IOException and the password in memory stays as it was.
            File.WriteAllText(m_sql.Data.File("file"), "");
            options.OptionsFileName = Path.Combine(m_sql.Data.File("file"), "Options.xml");
            options.LastUsedSession.Password = "s3cret";
            Assert.ThrowsAny<IOException>(() => options.Serialize());
            // The real file name goes back, so later tests read and write the usual options file.
            options.OptionsFileName = fileName;
            Assert.Equal("s3cret", options.LastUsedSession.Password);
        }

        [Fact]
        public void TrialRunsFromTheFirstRunAndEndsWhenItsDaysAreOverOrItsDateIsWrong()
        {
            var manager = DllActivationManager<Restore2016ActivationManager>.Instance;
            File.Delete(manager.TrialFile);

            // With no trial file the trial counts as just started: days left equal the total.
            Assert.Equal(ActivationState.EvaluationActive, manager.State);
            Assert.Equal(manager.TotalTrialDays, manager.TrialDaysLeft);
            Assert.True(manager.IsRunnable);

            // Two first-run dates must each end the trial: one day beyond the full length (15 days
            // ago for a 14-day trial) and one two days in the future.
            foreach (var firstRun in new[] { DateTime.UtcNow.AddDays(-manager.TotalTrialDays - 1), DateTime.UtcNow.AddDays(2) })
            {
                File.WriteAllText(manager.TrialFile, Crypto.Encrypt(firstRun.ToString("o")));
                Assert.Equal(ActivationState.EvaluationExpired, manager.State);
                Assert.False(manager.IsRunnable);
            }
            // A trial file that cannot be read as a date also makes the client not runnable.
            File.WriteAllText(manager.TrialFile, "not a date");
            Assert.False(manager.IsRunnable);

            string answer;
            Assert.False(manager.Activate("ABCD-1234", out answer));
            Assert.Contains("refused", answer);
            // The trial file is deleted so the next test starts a fresh trial.
            File.Delete(manager.TrialFile);
        }

        [Fact]
        public void SendLogsZipsTheClientAndServiceLogsAndSaysWhereTheZipIs()
        {
            // The empty using starts and stops the service host; the service log folder moved
            // further down must exist by then, or Directory.Move throws.
            using (new ServiceHost())
            {
            }
            Logger.LogFolder = Directory.CreateDirectory(Path.Combine(FileSystem.AppDataFolder, "LOG")).FullName;
            File.WriteAllText(Path.Combine(Logger.LogFolder, "SelsaRen.Restore.log"), "client log");
            var messages = new List<string>();

            Ui.Run(() =>
            {
                using (var main = new MainForm())
                {
                    Ui.Click(main, "btnSendLogs");
                }
            }, messages);

            var zip = Path.Combine(FileSystem.AppDataFolder, "MisaTiaLogs.zip");
            Assert.StartsWith("The logs are in " + zip, messages.Single());
            using (var archive = new ZipFile(zip))
            {
                // The zip holds the client's log and the service's log, in that order.
                Assert.Equal(new[] { "SelsaRen.Restore.log", "SelsaRen.Restore.Service.log" }, archive.Cast<ZipEntry>().Select(entry => entry.Name));
            }

            // A service that never ran has no log folder.
            var serviceLogs = ServiceHost.DataFolder + @"\LOG";
            // The finally block moves the folder back even when the run throws, so later tests
            // still find the service logs.
            Directory.Move(serviceLogs, serviceLogs + ".aside");
            try
            {
                Ui.Run(() =>
                {
                    using (var main = new MainForm())
                    {
                        Ui.Click(main, "btnSendLogs");
                    }
                }, messages);
            }
            finally
            {
                Directory.Move(serviceLogs + ".aside", serviceLogs);
            }
            // Last is needed because the list already holds the first run's message; the second
            // zip holds only the client's log.
            Assert.StartsWith("The logs are in " + zip, messages.Last());
            using (var archive = new ZipFile(zip))
            {
                Assert.Equal(new[] { "SelsaRen.Restore.log" }, archive.Cast<ZipEntry>().Select(entry => entry.Name));
            }
        }

        [Fact]
        public void HelpOpensTheKnowledgeBaseInTheHelpViewer()
        {
            var opened = m_sql.Data.File("opened.txt");
            var viewer = m_sql.Data.File("viewer.sh");
            // The viewer is a shell script that writes its arguments to opened.txt; chmod makes it
            // executable, and MONO_HELP_VIEWER points to it.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);

            Ui.Run(() =>
            {
                using (var main = new MainForm())
                {
                    Ui.Click(main, "btnHelp");
                    // The viewer runs as its own process, so the wait lasts until the file exists
                    // and has content; a file that is created but still empty does not count.
                    Ui.WaitFor(() => File.Exists(opened) && new FileInfo(opened).Length > 0);
                }
            });

            Assert.Equal(HelpTopics.KnowledgebaseLink, File.ReadAllText(opened).Trim());
        }

        [Fact]
        public void AboutShowsTheVersionAndTheTrial()
        {
            // A fresh trial makes the about box read "14 of 14 days left".
            File.Delete(DllActivationManager<Restore2016ActivationManager>.Instance.TrialFile);
            string about = null;
            Ui.Run(() =>
            {
                using (var main = new MainForm())
                {
                    Ui.Click(main, "btnAbout");
                }
            }, null, form => { about = Ui.Texts(form); form.Close(); });

            Assert.Contains("Version " + ProductInfo.Instance.FormatVersion, about);
            Assert.Contains("Evaluation version: 14 of 14 days left.", about);
        }

        [Fact]
        public void OptionsKeepAnExistingRestoreFolderAndTheTheme()
        {
            var options = RestoreOptions.Instance;
            var folder = Directory.CreateDirectory(m_sql.Data.File("restore")).FullName;
            var theme = Theming.Themes.First(name => name != options.Theme);
            var messages = new List<string>();
            int tries = 0;
            Ui.Run(() =>
            {
                using (var main = new MainForm())
                {
                    Ui.Click(main, "btnApplicationOptions");
                }
            }, messages, form =>
            {
                // On the first pass the form gets a folder that does not exist, which must give
                // exactly one "does not exist" message; on any later pass it gets the existing
                // folder, and the options then hold that folder and the other theme.
                Ui.Field<TextBox>(form, "m_restorePath").Text = tries++ == 0 ? m_sql.Data.File("missing") : folder;
                Ui.Field<ComboBox>(form, "m_theme").SelectedItem = theme;
                ((Button)form.AcceptButton).PerformClick();
            });

            Assert.Contains("does not exist", messages.Single());
            Assert.Equal(folder, options.RestorePath);
            Assert.Equal(theme, options.Theme);
            Assert.Contains(folder, File.ReadAllText(options.OptionsFileName));
            // Defaults are restored and saved, so later tests see neither this folder nor this
            // theme.
            options.SetDefaults();
            options.Serialize();
        }

        [Fact]
        public void UpdateCheckFindsOnlyANewerVersion()
        {
            var current = ProductInfo.Instance.Version;
            File.WriteAllText("/tmp/selsaren-tests-version.txt", current + "\n");
            // A version file naming the current version gives no update; one with the minor number
            // raised (3.2 becomes 3.3.0) gives that version and the download address on its second
            // line.
            Assert.Null(AutoUpdater.FindNewerVersion());

            File.WriteAllText("/tmp/selsaren-tests-version.txt", new Version(current.Major, current.Minor + 1, 0) + "\nhttps://www.vendor.example/restore/download\n");
            var newer = AutoUpdater.FindNewerVersion();
            Assert.Equal(current.Minor + 1, newer.Item1.Minor);
            Assert.Equal("https://www.vendor.example/restore/download", newer.Item2);
            // The fixed path is shared by every run, so it is deleted here.
            File.Delete("/tmp/selsaren-tests-version.txt");
        }

        /// <summary>Runs the client's Main as the console version is started; gives its exit code and its standard error.</summary>
        private static Tuple<int, string> RunClient(params string[] args)
        {
            var error = new StringWriter();
            var standardError = Console.Error;
            Console.SetError(error);
            try
            {
                // Main is a non-public static method of SelsaRen.Restore.Program in the assembly
                // that holds RestoreEngine; its int return is the exit code.
                var main = typeof(RestoreEngine).Assembly.GetType("SelsaRen.Restore.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                return Tuple.Create((int)main.Invoke(null, new object[] { args }), error.ToString());
            }
            finally
            {
                // Console.Error is put back even when Main throws, so later output is not captured
                // into a writer nobody reads.
                Console.SetError(standardError);
            }
        }

        /// <summary>The login the wizard's login step saves, with "Remember password".</summary>
        private void SaveLastSession()
        {
            // The console tests call this first, so the password goes to the options file
            // encrypted, as the password test shows.
            RestoreOptions.Instance.LastUsedSession = new CurrentSession { ServerName = m_sql.ServerName, Login = SqlServerFixture.Login, Password = SqlServerFixture.Password, StoreEncryptedPassword = true };
            RestoreOptions.Instance.Serialize();
        }

        [Fact]
        public void ConsoleAttachMountsTheChosenSetsUnderTheFirstFilesNameWhileTheTrialRuns()
        {
            SaveLastSession();
            var full = m_sql.Data.WriteBackup("sales_full.bak", new BackupSet("Database", Day));
            // The log file holds two sets at +1h and +2h at positions 1 and 2; "=1" chooses only
            // position 1, so the mounted backups start at Day and Day+1h.
            var logs = m_sql.Data.WriteBackup("sales_logs.trn", new BackupSet("TransactionLog", Day.AddHours(1)), new BackupSet("TransactionLog", Day.AddHours(2)) { Position = 2 });
            var manager = DllActivationManager<Restore2016ActivationManager>.Instance;
            using (new ServiceHost())
            {
                Assert.Equal(0, RunClient("--attach", full, logs + "=1").Item1);

                var mounted = RestoreClientController.GetActiveDatabases().Single();
                // The name comes from the first file, sales_full, not from the sets' database
                // name, Sales.
                Assert.Equal("sales_full", mounted.RestoredDatabaseName);
                Assert.Equal(new[] { Day, Day.AddHours(1) }, mounted.Backups.Select(backup => backup.StartDate));
                Assert.Contains("sales_full", m_sql.Databases());

                var taken = RunClient("--attach", full);
                Assert.NotEqual(0, taken.Item1);
                // A second attach under the same name must fail with "already exists".
                Assert.Contains("already exists", taken.Item2);
                File.WriteAllText(m_sql.Data.File("foreign.bak"), "not a backup");
                var foreign = RunClient("--attach", m_sql.Data.File("foreign.bak"));
                // A file that is not a backup gives exit code 1 and some text on standard error.
                Assert.Equal(1, foreign.Item1);
                Assert.NotEmpty(foreign.Item2.Trim());

                // An unreadable trial file must stop the attach, so Other never reaches the
                // server; the file is deleted straight after so the rest of the test runs with a
                // trial.
                File.WriteAllText(manager.TrialFile, "not a date");
                var expired = RunClient("--attach", m_sql.Data.WriteBackup("other.bak", new BackupSet("Database", Day) { Database = "Other" }));
                File.Delete(manager.TrialFile);
                Assert.NotEqual(0, expired.Item1);
                Assert.DoesNotContain("other", m_sql.Databases());
            }
            // Without a backup file the exit code is 2, unlike the 1 for an unreadable file.
            Assert.Equal(2, RunClient("--attach").Item1);
        }

        [Fact]
        public void ConsoleDetachTakesTheNamedDatabaseOfflineEvenAfterTheTrial()
        {
            SaveLastSession();
            var manager = DllActivationManager<Restore2016ActivationManager>.Instance;
            using (new ServiceHost())
            {
                RestoreClientController.AttachDatabase(m_sql.Connection(), m_sql.Parameters("Detached"), null);
                // The trial is broken before the detach, yet the detach must still succeed, and
                // the lowercase name still finds Detached.
                File.WriteAllText(manager.TrialFile, "not a date");

                Assert.Equal(0, RunClient("--detach", "detached").Item1);
                File.Delete(manager.TrialFile);

                Assert.DoesNotContain("Detached", m_sql.Databases());
                Assert.Empty(RestoreClientController.GetActiveDatabases());
                // The detached database leaves the server and the active list but stays in the
                // history.
                Assert.Contains(RestoreOptions.Instance.History, database => database.RestoredDatabaseName == "Detached");
                // A name that matches no database gives a nonzero exit code.
                Assert.NotEqual(0, RunClient("--detach", "nothing_here").Item1);
            }
        }
    }
}
