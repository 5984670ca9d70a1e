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
using SelsaRen.Common.UI.Forms;
using SelsaRen.Engine;
using SelsaRen.Restore;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Controls;
using SelsaRen.Restore.Forms;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>The client's wizard and database operations (005).</summary>
    public class WizardTests : IDisposable
    {
        private static readonly DateTime Day = new DateTime(2026, 3, 2, 8, 0, 0);
        private readonly SqlServerFixture m_sql = new SqlServerFixture();
        private readonly List<string> m_messages = new List<string>();

        public WizardTests()
        {
            Ui.EnsureUserData();
            Directory.CreateDirectory(m_sql.Data.File("restore"));
        }

        public void Dispose()
        {
            RestoreOptions.Instance.History.Clear();
            m_sql.Dispose();
        }

        private RestoreProject Project(string name, params BackupSet[] sets)
        {
            var project = new RestoreProject(RestoreEngine.Instance);
            project.Session = new CurrentSession { ServerName = m_sql.ServerName, Login = SqlServerFixture.Login, Password = SqlServerFixture.Password };
            project.DatabaseName = name;
            project.RestorePath = m_sql.Data.File("restore");
            if (sets.Length > 0)
            {
                var backups = new RestoreBackupFileCollection();
                backups.AddItemCli(m_sql.Data.WriteBackup(name + ".bak", sets), null);
                project.Backups = backups;
            }
            return project;
        }

        private class Step : WizardBase
        {
            public bool Valid = true;

            public override bool ValidateAndSaveData()
            {
                return Valid;
            }
        }

        [Fact]
        public void WizardSkipsThePointInTimeStepWithoutTheBoxAndStaysOnAFailingStep()
        {
            m_sql.Execute(m_sql.Properties(), string.Format("RESTORE DATABASE [Taken] FROM DISK = N'{0}' WITH FILE = 1, MOVE N'x' TO N'{1}'",
                m_sql.Data.WriteBackup("taken.bak", new BackupSet("Database", Day)), m_sql.Data.File("taken.mdf")), false);
            Ui.Run(() =>
            {
                using (var owner = new MainForm())
                {
                    var steps = new[] { new Step(), new Step(), new Step() };
                    Func<RestoreProject, WizardModel> start = project =>
                    {
                        var model = new WizardModel(owner, project);
                        model.AddControl(WizardStep.Login, steps[0]);
                        model.AddControl(WizardStep.ChooseBackupSources, steps[1]);
                        model.AddControl(WizardStep.PointInTime, steps[2]);
                        model.InitializeWizard();
                        return model;
                    };

                    var wizard = start(Project("Wizarded", new BackupSet("Database", Day)));
                    Assert.False(wizard.GoNext());
                    Assert.Equal(WizardStep.ChooseBackupSources, wizard.CurrentStep);
                    steps[1].Valid = false;
                    Assert.False(wizard.GoNext());
                    Assert.Equal(WizardStep.ChooseBackupSources, wizard.CurrentStep);
                    steps[1].Valid = true;
                    Assert.True(wizard.GoNext());
                    Assert.Equal("Wizarded", wizard.Parameters.RestoredDatabaseName);

                    wizard = start(Project("Timed", new BackupSet("Database", Day)));
                    wizard.PointInTime = true;
                    wizard.GoNext();
                    Assert.False(wizard.GoNext());
                    Assert.Equal(WizardStep.PointInTime, wizard.CurrentStep);

                    wizard = start(Project("Taken", new BackupSet("Database", Day)));
                    wizard.GoNext();
                    Assert.False(wizard.GoNext());
                    Assert.Equal(WizardStep.ChooseBackupSources, wizard.CurrentStep);
                }
            }, m_messages);
            Assert.Contains(m_messages, message => message.Contains("Taken already exists"));
        }

        [Fact]
        public void RestoreParametersFollowTheChainUpToTheStopTime()
        {
            var sets = new[]
            {
                new BackupSet("Database", Day), new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 },
                new BackupSet("Database", Day.AddHours(2)) { Position = 3 }, new BackupSet("DifferentialDatabase", Day.AddHours(3)) { Position = 4 },
                new BackupSet("TransactionLog", Day.AddHours(4)) { Position = 5 }, new BackupSet("TransactionLog", Day.AddHours(5)) { Position = 6 }
            };
            Func<DateTime?, RestoreParameters> chain = stopAt =>
            {
                var project = Project("Chain", sets);
                project.StopAt = stopAt;
                return Utilities.CreateRestoreParameters(project);
            };

            var between = chain(Day.AddHours(4.5));
            Assert.Equal(new uint[] { 3, 4, 5, 6 }, between.Backups.Select(backup => backup.Position));
            Assert.Equal(Day.AddHours(4.5), between.StopAt);

            var exact = chain(Day.AddHours(4));
            Assert.Equal(new uint[] { 3, 4, 5 }, exact.Backups.Select(backup => backup.Position));
            Assert.Null(exact.StopAt);

            Assert.Throws<IncorrectRestoreParametersException>(() => chain(null));
        }

        [Fact]
        public void BackupSelectionRefusesEachMistake()
        {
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
                        project.DatabaseName = null;
                        var model = new WizardModel(owner, project);
                        selection.InitializeModel(model);

                        var file = m_sql.Data.WriteBackup("selected.bak", new BackupSet("Database", Day) { Version = (short)Math.Max(mistake.Item3, 782) }, new BackupSet("TransactionLog", Day.AddHours(1)) { Position = 2 });
                        var wrapperType = typeof(DatasourceSelection).GetNestedType("DataSourceWrapper", BindingFlags.NonPublic);
                        var wrapper = Activator.CreateInstance(wrapperType, BindingFlags.Public | BindingFlags.Instance, null, new object[] { file, Restore.Engine.CreateBackupSource(file) }, null);
                        if (mistake.Item3 == 0)
                        {
                            var full = ((IList)wrapperType.GetProperty("Children").GetValue(wrapper))[0];
                            wrapperType.GetProperty("Checked").SetValue(full, false);
                        }
                        ((IList)Ui.Field<object>(selection, "m_dataSource")).Add(wrapper);
                        typeof(DatasourceSelection).GetMethod("RefreshDataSource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selection, null);
                        Ui.Field<Control>(selection, "txtDatabase").Text = mistake.Item1;
                        Ui.Field<Control>(selection, "txtRestorePath").Text = mistake.Item2 == "/" ? "/" : m_sql.Data.File(mistake.Item2);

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
                    Assert.Contains(mistake.Item5, messages.Single());
                }
            }
        }

        [Fact]
        public void DatabaseFromHistoryWhoseNameIsTakenAttachesUnderTheNewName()
        {
            var history = new RestoreParameters(m_sql.ServerName, "Orders",
                Restore.Engine.CreateBackupSource(m_sql.Data.WriteBackup("orders.bak", new BackupSet("Database", Day))), m_sql.Data.File("restore"));
            RestoreOptions.Instance.History.Add(history);
            RestoreEngine.Instance.RefreshBackups();
            m_sql.Execute(m_sql.Properties(), string.Format("RESTORE DATABASE [Orders] FROM DISK = N'{0}' WITH FILE = 1, MOVE N'x' TO N'{1}'",
                m_sql.Data.File("orders.bak"), m_sql.Data.File("orders.mdf")), false);

            string attached = null;
            Ui.Run(() =>
            {
                using (var grid = new MainGrid())
                {
                    grid.OnSelectionChanged += (attach, detach, detachAll) => { };
                    grid.OnShowAttach += (session, parameters) => attached = parameters.RestoredDatabaseName;
                    grid.Initiatlize();
                    var tree = Ui.Field<TreeList>(grid, "tlMain");
                    tree.FocusedNode = tree.Nodes[0].Nodes[0];
                    grid.PutDatabaseOnline();
                }
            }, m_messages, form =>
            {
                if (form is FormLogonEx)
                {
                    var logon = Ui.Field<LogonControl>(form, "m_logon");
                    Ui.Field<ComboBox>(logon, "m_authentication").SelectedIndex = 1;
                    Ui.Field<TextBox>(logon, "m_login").Text = SqlServerFixture.Login;
                    Ui.Field<TextBox>(logon, "m_password").Text = SqlServerFixture.Password;
                }
                else
                {
                    Ui.Field<TextBox>(form, "m_name").Text = "Orders_Copy";
                }
                ((Button)form.AcceptButton).PerformClick();
            });

            Assert.Equal("Orders_Copy", attached);
        }
    }
}
