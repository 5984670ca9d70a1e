using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SelsaRen.Activation.UI;
using SelsaRen.Common.UI.Controls;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Restore.Forms;
using SelsaRen.Restore.Service;

namespace SelsaRen.Tests
{
    /// <summary>Runs client code on an STA thread and answers the dialogs it opens.</summary>
    public static class Ui
    {
        /// <summary>The client's user data goes to a folder of the tests, set before the client first asks for it.</summary>
        public static readonly string UserData = Path.Combine(Path.GetTempPath(), "selsaren-tests-user-" + Guid.NewGuid().ToString("N"));

        static Ui()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", UserData);
        }

        public static void EnsureUserData()
        {
            Directory.CreateDirectory(UserData);
        }

        /// <summary>
        /// Runs the action on an STA thread. Each dialog it shows goes to answer; a message box's
        /// text is added to messages and the box is closed, or given the reply.
        /// </summary>
        public static void Run(Action action, List<string> messages = null, Action<Form> answer = null, DialogResult reply = DialogResult.Cancel)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // Only the newest dialog is answered: a dialog that another one opened is answered first.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(open => open.Modal);
                    var text = form == null ? null : form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        if (messages != null)
                        {
                            messages.Add((string)text.GetValue(form));
                        }
                        form.DialogResult = reply;
                    }
                    else if (form != null && answer != null)
                    {
                        // Answered after the tick: Mono ticks no timer while its tick runs, so a dialog the answer opens would wait for ever.
                        form.BeginInvoke(answer, form);
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new TargetInvocationException(failure);
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Pumps the calling thread's window messages, as the client's message loop would, until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    throw new System.TimeoutException();
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Opens the client's main window as Program does and waits until it shows its ribbon pages.</summary>
        public static MainForm OpenMainForm()
        {
            var main = new MainForm();
            main.Show();
            WaitFor(() => Field<RibbonPage>(main, "rpHome").Visible || Field<RibbonPage>(main, "rpServiceUnavailable").Visible);
            return main;
        }

        /// <summary>The caption a tree's row shows.</summary>
        public static string Caption(TreeList tree, TreeListNode node)
        {
            var record = tree.GetDataRecordByNode(node);
            return (string)record.GetType().GetProperty("Caption").GetValue(record);
        }

        /// <summary>Clicks a ribbon button of the main window.</summary>
        public static void Click(MainForm main, string button)
        {
            Field<BarItem>(main, button).PerformClick();
        }

        /// <summary>
        /// Answers the dialogs every window meets, as the tests' user: the trial notice goes on, the
        /// login is the SQL Server stand-in's. False for any other dialog.
        /// </summary>
        public static bool Answer(Form form)
        {
            if (form is ActivationNoticeForm)
            {
                form.Close();
                return true;
            }
            if (!(form is FormLogonEx))
            {
                return false;
            }
            var logon = Field<LogonControl>(form, "m_logon");
            LogIn(logon);
            ((Button)form.AcceptButton).PerformClick();
            return true;
        }

        /// <summary>Fills a login in with the SQL Server stand-in's login.</summary>
        public static void LogIn(LogonControl logon)
        {
            Field<ComboBox>(logon, "m_authentication").SelectedIndex = 1;
            Field<TextBox>(logon, "m_login").Text = SqlServerFixture.Login;
            Field<TextBox>(logon, "m_password").Text = SqlServerFixture.Password;
        }

        /// <summary>Answers a file dialog: the files' names, quoted, typed in, and Open.</summary>
        public static void OpenFiles(Form dialog, params string[] files)
        {
            Descendants(dialog).OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = string.Join(" ", files.Select(file => "\"" + file + "\""));
            ((Button)dialog.AcceptButton).PerformClick();
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }

        /// <summary>The text of every label in the control.</summary>
        public static string Texts(Control control)
        {
            return string.Concat(Descendants(control).OfType<Label>().Select(label => label.Text + "\n"));
        }
    }

    /// <summary>RestoreService started by its OnStart and stopped by its OnStop, as mono-service does; a stop frees its Remoting port as the end of its process would.</summary>
    public sealed class ServiceHost : IDisposable
    {
        public static readonly string DataFolder = string.Format(@"{0}\SelsaRen\SelsaRenRestore", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        private RestoreService m_service;

        public ServiceHost()
        {
            File.Delete(DataFolder + @"\RestoreConfig.cfg");
            File.Delete(DataFolder + @"\RestoreServerCredentials.cfg");
            Start();
        }

        public void Start()
        {
            // What Main does before it hands the service to mono-service.
            typeof(RestoreService).Assembly.GetType("SelsaRen.Restore.Service.Program")
                .GetMethod("ConfigureAndInitializeEngine", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            m_service = new RestoreService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_service, new object[] { new string[0] });
        }

        public void Stop()
        {
            if (m_service == null)
            {
                return;
            }
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_service, null);
            RemotingServer.Release(Ui.Field<MarshalByRefObject>(m_service, "m_restoreController"));
            m_service = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
