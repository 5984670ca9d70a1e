using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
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
        /// text is added to messages and the box is closed.
        /// </summary>
        public static void Run(Action action, List<string> messages = null, Action<Form> answer = null)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            if (messages != null)
                            {
                                messages.Add((string)text.GetValue(form));
                            }
                            form.Close();
                        }
                        else if (answer != null)
                        {
                            answer(form);
                        }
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
