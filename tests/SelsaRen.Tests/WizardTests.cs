using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Engine;
using SelsaRen.Restore;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Controls;
using SelsaRen.Restore.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The client's wizard and database operations (005).</summary>
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// Every backup start date is an offset from this fixed moment, so the expected StopAt and
        /// StartDate values can be stated exactly.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// server and its own data folder.
        /// </summary>
        private readonly SqlServerFixture m_sql = new SqlServerFixture();
        private readonly List<string> m_messages = new List<string>();

        public WizardTests()
        {
            Ui.EnsureUserData();
            // Some tests point RestorePath at this folder directly, without going through
            // Parameters, so it is created up front.
            Directory.CreateDirectory(m_sql.Data.File("restore"));
        }

        public void Dispose()
        {
            // RestoreOptions.Instance is shared between tests. Clearing its History stops one
            // test's detached or loaded databases from reaching the next test.
            RestoreOptions.Instance.History.Clear();
            m_sql.Dispose();
        }

        private RestoreProject Project(string name, params BackupSet[] sets)
        {
            var project = new RestoreProject(RestoreEngine.Instance);
            project.Session = new CurrentSession { ServerName = m_sql.ServerName, Login = SqlServerFixture.Login, Password = SqlServerFixture.Password };
            project.DatabaseName = name;
            project.RestorePath = m_sql.Data.File("restore");
            // With no sets the project has no Backups. BackupSelectionRefusesEachMistake relies on
            // this and supplies its backups through the selection control instead.
            if (sets.Length > 0)
            {
                var backups = new RestoreBackupFileCollection();
                // All sets go into the one file name.bak, where they are told apart by Position.
                backups.AddItemCli(m_sql.Data.WriteBackup(name + ".bak", sets), null);
                project.Backups = backups;
            }
            return project;
        }

        /// <summary>Mounts a database of each name through the service, as an attach does.</summary>
        private void Mount(params string[] names)
        {
            foreach (var name in names)
            {
                // Parameters writes a new name.bak for each name, so each mounted database has its
                // own single-backup chain.
                RestoreClientController.AttachDatabase(m_sql.Connection(), m_sql.Parameters(name), null);
            }
        }

        /// <summary>Opens the main window, runs the step on it and waits until the operation it started has ended.</summary>
        private void OnMainWindow(Action<MainForm, TreeList> step, Action<Form> answer = null, DialogResult reply = DialogResult.Cancel)
        {
            // Dialogs go to answer, which defaults to Ui.Answer. Message boxes get reply, which is
            // Cancel unless a test passes another value.
            Ui.Run(() =>
            {
                using (var main = Ui.OpenMainForm())
                {
                    // The tree is the main grid's tlMain, reached through private fields, so steps
                    // can pick nodes by their caption.
                    step(main, Ui.Field<TreeList>(Ui.Field<MainGrid>(main, "mainGrid"), "tlMain"));
                    // Keeps the form open until the operation that step started has finished, so
                    // the test's asserts see its result.
                    Ui.WaitFor(() => !Ui.Field<Control>(main, "processRestore").Visible);
                }
            }, m_messages, answer ?? (form => Ui.Answer(form)), reply);
        }

        [Fact]
        public void WizardLogsInTakesTheTickedBackupsAndATypedMomentAndAttaches()
        {
            // One full backup at Day in one file. In a second file, two log backups two and four
            // hours later, the second at position 2.
            var full = m_sql.Data.WriteBackup("sales.bak", new BackupSet("Database", Day));
            var logs = m_sql.Data.WriteBackup("sales.trn", new BackupSet("TransactionLog", Day.AddHours(2)), new BackupSet("TransactionLog", Day.AddHours(4)) { Position = 2 });
            using (new ServiceHost())
            {
                OnMainWindow((main, tree) =>
                {
                    // First wizard page: type the server, log in, move on.
                    Ui.Click(main, "btnAddDatabase");
                    var wizard = Ui.Field<Wizard>(main, "wizard");
                    var next = Ui.Field<Button>(wizard, "m_next");
                    var logon = Ui.Field<LogonControl>(Ui.Field<Login>(wizard, "m_login"), "m_logon");
                    Ui.Field<TextBox>(logon, "m_server").Text = m_sql.ServerName;
                    Ui.LogIn(logon);
                    next.PerformClick();

                    var backups = Ui.Field<DatasourceSelection>(wizard, "m_backups");
                    // Adding backups raises a dialog. The answer callback below gives it both
                    // backup files.
                    Ui.Field<Button>(backups, "btnAdd").PerformClick();
                    // Ticking point in time makes the wizard show the moment page after this one.
                    Ui.Field<CheckBox>(backups, "chkPointInTime").Checked = true;
                    Ui.Field<Control>(backups, "txtRestorePath").Text = m_sql.Data.File("restore");
                    next.PerformClick();

                    var moment = Ui.Field<DateTimePicker>(Ui.Field<PointInTime>(wizard, "m_pointInTime"), "m_moment");
                    // Focus moves onto the picker before the value is set and onto Next before the
                    // click, as it would for a user typing the moment.
                    moment.Focus();
                    moment.Value = Day.AddHours(3);
                    next.Focus();
                    next.PerformClick();
                }, form =>
                {
                    // Any form Ui.Answer does not handle is treated as the file dialog and given
                    // both backup files.
                    if (!Ui.Answer(form))
                    {
                        Ui.OpenFiles(form, full, logs);
                    }
                });
            }
            Assert.Empty(m_messages);
            // The database appears on the server as Virtual_Sales, and exactly one database in the
            // engine is online.
            Assert.Contains("Virtual_Sales", m_sql.Databases());
            var attached = RestoreEngine.Instance.Backups.Single(database => database.Online).Parameters;
            Assert.Equal("Virtual_Sales", attached.RestoredDatabaseName);
            // The stop moment, Day+3h, falls between the two logs, so the chain keeps the full at
            // Day, the log at +2h and the log at +4h that covers +3h.
            Assert.Equal(Day.AddHours(3), attached.StopAt);
            Assert.Equal(new[] { Day, Day.AddHours(2), Day.AddHours(4) }, attached.Backups.Select(backup => backup.StartDate));
        }

        [Fact]
        public void RestoreParametersFollowTheChainUpToTheStopTime()
        {
            // Positions 1 to 7 hold: full at 0h, log at 1h, full at 2h, differential at 3h, logs
            // at 4h and 5h, and a log at 2.5h stored last.
            var sets = new[]
            {
                new BackupSet("Database", Day), new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 },
                new BackupSet("Database", Day.AddHours(2)) { Position = 3 }, new BackupSet("DifferentialDatabase", Day.AddHours(3)) { Position = 4 },
                new BackupSet("TransactionLog", Day.AddHours(4)) { Position = 5 }, new BackupSet("TransactionLog", Day.AddHours(5)) { Position = 6 },
                new BackupSet("TransactionLog", Day.AddHours(2.5)) { Position = 7 }
            };
            Func<DateTime?, RestoreParameters> chain = stopAt =>
            {
                var project = Project("Chain", sets);
                project.StopAt = stopAt;
                return Utilities.CreateRestoreParameters(project);
            };

            // At 4.5h the chain starts at the full at 2h (position 3), then takes the differential
            // at 3h and the logs at 4h and 5h. Positions 1, 2 and 7 are left out.
            var between = chain(Day.AddHours(4.5));
            Assert.Equal(new uint[] { 3, 4, 5, 6 }, between.Backups.Select(backup => backup.Position));
            Assert.Equal(Day.AddHours(4.5), between.StopAt);

            // A stop time equal to the 4h log's time ends the chain at that log and returns StopAt
            // as null.
            var exact = chain(Day.AddHours(4));
            Assert.Equal(new uint[] { 3, 4, 5 }, exact.Backups.Select(backup => backup.Position));
            Assert.Null(exact.StopAt);
            // At 3h, exactly the differential's time, no log is taken.
            Assert.Equal(new uint[] { 3, 4 }, chain(Day.AddHours(3)).Backups.Select(backup => backup.Position));

            // A project that has sets but no stop moment is refused.
            Assert.Throws<IncorrectRestoreParametersException>(() => chain(null));
        }

        [Fact]
        public void BackupSelectionRefusesEachMistake()
        {
            // Each case gives the database name, the restore folder (a subpath, or "/" for a drive
            // root), the full set's version (0 meaning the full set is unticked), and the text
            // expected in the single message, or null when the page should accept.
            var cases = new List<Tuple<string, string, int, string, string>>
            {
                Tuple.Create("Virtual_Sales", "restore", 0, "full", "full backup"),
                Tuple.Create("", "restore", 782, "full", "Enter a name"),
                Tuple.Create("a[b]", "restore", 782, "full", "[ or ]"),
                Tuple.Create("Virtual_Sales", "missing", 782, "full", "does not exist"),
                Tuple.Create("Virtual_Sales", "/", 782, "full", "root of a drive"),
                Tuple.Create("Virtual_Sales", "restore", 869, "full", "newer than the target server"),
                Tuple.Create("Virtual_Sales", "restore", 782, "full", (string)null)
            };
            foreach (var mistake in cases)
            {
                var messages = new List<string>();
                bool valid = true;
                RestoreProject project = null;
                Ui.Run(() =>
                {
                    using (var owner = new MainForm())
                    using (var selection = new DatasourceSelection())
                    {
                        project = Project("Sales");
                        // Cleared so that the accepting case proves the name comes from
                        // txtDatabase through ValidateAndSaveData.
                        project.DatabaseName = null;
                        var model = new WizardModel(owner, project);
                        selection.InitializeModel(model);

                        // Math.Max turns the 0 case into 782 too, so that case differs only in
                        // having its full set unticked. The third set belongs to database Other
                        // and predates the full.
                        var file = m_sql.Data.WriteBackup("selected.bak", new BackupSet("Database", Day) { Version = (short)Math.Max(mistake.Item3, 782) }, new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 },
                            new BackupSet("TransactionLog", Day.AddHours(-1)) { Position = 3, Database = "Other" });
                        // DataSourceWrapper is a private nested type, so it is built by reflection
                        // from the file and its backup source.
                        var wrapperType = typeof(DatasourceSelection).GetNestedType("DataSourceWrapper", BindingFlags.NonPublic);
                        var wrapper = Activator.CreateInstance(wrapperType, BindingFlags.Public | BindingFlags.Instance, null, new object[] { file, Restore.Engine.CreateBackupSource(file) }, null);
                        // Children index 2 is the set from database Other. It is unticked in every
                        // case, leaving only this database's sets selected.
                        wrapperType.GetProperty("Checked").SetValue(((IList)wrapperType.GetProperty("Children").GetValue(wrapper))[2], false);
                        if (mistake.Item3 == 0)
                        {
                            var full = ((IList)wrapperType.GetProperty("Children").GetValue(wrapper))[0];
                            wrapperType.GetProperty("Checked").SetValue(full, false);
                        }
                        ((IList)Ui.Field<object>(selection, "m_dataSource")).Add(wrapper);
                        typeof(DatasourceSelection).GetMethod("RefreshDataSource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selection, null);
                        Ui.Field<Control>(selection, "txtDatabase").Text = mistake.Item1;
                        // "/" is passed as is to reach the drive-root check. Other values are
                        // subpaths of the data folder, where "missing" was never created.
                        Ui.Field<Control>(selection, "txtRestorePath").Text = mistake.Item2 == "/" ? "/" : m_sql.Data.File(mistake.Item2);

                        // Returns whether the page accepts. On success the name and path are
                        // written into the project that the success branch reads.
                        valid = selection.ValidateAndSaveData();
                    }
                }, messages);

                if (mistake.Item5 == null)
                {
                    Assert.True(valid);
                    Assert.Empty(messages);
                    Assert.Equal("Virtual_Sales", project.DatabaseName);
                    Assert.Equal(m_sql.Data.File("restore"), project.RestorePath);
                }
                else
                {
                    Assert.False(valid);
                    // A refused case shows exactly one message, and that message contains the
                    // expected text.
                    Assert.Contains(mistake.Item5, messages.Single());
                }
            }
        }

        [Fact]
        public void DatabaseFromHistoryWhoseNameIsTakenAttachesUnderTheNewName()
        {
            // The history holds an Orders entry, while a database named Orders is restored on the
            // server directly, so attaching the entry meets a name that is already taken.
            Utility.SaveConfiguration(new[] { new RestoreParameters(m_sql.ServerName, "Orders",
                Restore.Engine.CreateBackupSource(m_sql.Data.WriteBackup("orders.bak", new BackupSet("Database", Day))), m_sql.Data.File("restore")) }, FileSystem.HistoryConfigurationName);
            // ignoreException is false, so a failed restore stops the test here.
            m_sql.Execute(m_sql.Properties(), string.Format("RESTORE DATABASE [Orders] FROM DISK = N'{0}' WITH FILE = 1, MOVE N'x' TO N'{1}'",
                m_sql.Data.File("orders.bak"), m_sql.Data.File("orders.mdf")), false);

            using (new ServiceHost())
            {
                OnMainWindow((main, tree) =>
                {
                    // Nodes[0] is the server node. Its children are databases, picked by their
                    // displayed caption.
                    tree.FocusedNode = tree.Nodes[0].Nodes.Single(node => Ui.Caption(tree, node) == "Orders");
                    Ui.Click(main, "btnAttach");
                }, form =>
                {
                    // The form Ui.Answer does not handle is the rename prompt: the new name goes
                    // into m_name and its accept button is pressed.
                    if (!Ui.Answer(form))
                    {
                        Ui.Field<TextBox>(form, "m_name").Text = "Orders_Copy";
                        ((Button)form.AcceptButton).PerformClick();
                    }
                });
                // Asked while the service host is still running.
                Assert.Equal("Orders_Copy", RestoreClientController.GetActiveDatabases().Single().RestoredDatabaseName);
            }
            Assert.Contains("Orders_Copy", m_sql.Databases());
        }

        [Fact]
        public void DetachTakesTheSelectedDatabaseOfflineIntoTheHistory()
        {
            using (new ServiceHost())
            {
                Mount("Mounted", "Kept");
                OnMainWindow((main, tree) =>
                {
                    tree.FocusedNode = tree.Nodes[0].Nodes.Single(node => Ui.Caption(tree, node) == "Mounted");
                    Ui.Click(main, "btnDetach");
                });
                // After Mounted is detached, only Kept is still active.
                Assert.Equal("Kept", RestoreClientController.GetActiveDatabases().Single().RestoredDatabaseName);
            }
            Assert.DoesNotContain("Mounted", m_sql.Databases());
            // Detaching keeps the database's parameters in History, which Dispose clears.
            Assert.Contains(RestoreOptions.Instance.History, database => database.RestoredDatabaseName == "Mounted");
        }

        [Fact]
        public void DetachAllTakesEveryDatabaseOfTheSelectedServerOffline()
        {
            using (new ServiceHost())
            {
                Mount("First", "Second");
                OnMainWindow((main, tree) =>
                {
                    // Focusing the server node itself, matched by its ServerName caption, limits
                    // Detach All to that server.
                    tree.FocusedNode = tree.Nodes.Single(node => Ui.Caption(tree, node) == m_sql.ServerName);
                    Ui.Click(main, "btnDetachAll");
                });
                Assert.Empty(RestoreClientController.GetActiveDatabases());
            }
            Assert.DoesNotContain("First", m_sql.Databases());
            Assert.DoesNotContain("Second", m_sql.Databases());
        }

        [Fact]
        public void RowButtonRemovesAnOfflineDatabaseFromTheHistoryOnceConfirmed()
        {
            Utility.SaveConfiguration(new[] { m_sql.Parameters("Old") }, FileSystem.HistoryConfigurationName);
            using (new ServiceHost())
            {
                OnMainWindow((main, tree) =>
                {
                    // OnMouseDown is protected, so it is invoked by reflection. The click lands
                    // five pixels from the tree's right edge at y 27, on the only row's button.
                    // The message box gets Yes, so the row is gone before the step returns.
                    typeof(TreeList).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, tree.ClientSize.Width - 5, 22 + 5, 0) });
                    Assert.Empty(tree.Nodes);
                }, null, DialogResult.Yes);
            }
            // The confirmation is the only message shown, and after Yes the saved history is
            // empty.
            Assert.Equal(new[] { "Remove the database from the history?" }, m_messages);
            Assert.Empty(Utility.LoadConfiguration(FileSystem.HistoryConfigurationName));
        }

        [Fact]
        public void DropAllDetachesEveryOnlineDatabase()
        {
            using (new ServiceHost())
            {
                Mount("First", "Second");
                // The form runs in its own message loop. Its dialogs go to Ui.Answer, and any
                // message it shows would fail the empty check below.
                Ui.Run(() => Application.Run(new DropAllDatabasesForm()), m_messages, form => Ui.Answer(form));
                Assert.Empty(RestoreClientController.GetActiveDatabases());
            }
            Assert.Empty(m_messages);
            Assert.DoesNotContain("First", m_sql.Databases());
            Assert.DoesNotContain("Second", m_sql.Databases());
        }
    }
}
