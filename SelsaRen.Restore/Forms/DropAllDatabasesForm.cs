/*
 * Shows a borderless progress window that, once displayed, refreshes the restore engine's backup
 * list on a thread-pool thread. It then switches back to the UI thread and either shows a warning
 * in support-only mode or detaches every online restored database. In both cases it closes itself
 * afterwards.
 */
using System;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication.Dal;
using DevExpress.XtraEditors;
using SelsaRen.Restore.Properties;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

namespace SelsaRen.Restore.Forms
{
    public partial class DropAllDatabasesForm : XtraForm
    {
        public DropAllDatabasesForm()
        {
            InitializeComponent();
            ppDropProgress.Caption = GuiStrings.MainFormTitle;
        }

        /// <summary>
        /// Online wrappers are gathered first, then one session per server name is opened and
        /// reused. A null session is not cached, so a later wrapper on the same server tries to
        /// connect again. Any exception stops the remaining detaches, and is then logged and shown.
        /// </summary>
        private void DropAllDatabases()
        {
            SetDropProgressText();
            try
            {
                List<RestoreDatabaseConfigWrapper> onlinedbs = new List<RestoreDatabaseConfigWrapper>();

                foreach (RestoreDatabaseConfigWrapper w in RestoreEngine.Instance.Backups)
                {
                    if (w != null && w.Online)
                    {
                        onlinedbs.Add(w);
                    }
                }

                Dictionary<string, CurrentSession> sessions = new Dictionary<string, CurrentSession>();

                foreach (RestoreDatabaseConfigWrapper w in onlinedbs)
                {
                    CurrentSession session;
                    if (!sessions.ContainsKey(w.ServerName)) //Open new session only if there is no open session already
                    {
                        session = Utilities.ConnectToServer(w.ServerName, string.Empty, this);
                        if (session != null)
                        {
                            sessions[w.ServerName] = session;
                        }
                    }
                    else
                    {
                        session = sessions[w.ServerName];
                    }

                    if (session != null) RestoreEngine.Instance.DetatchVirtualDatabase(session,w.Parameters);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>
        /// The work is queued so that this handler returns and the form can paint before the slower
        /// backup refresh runs.
        /// </summary>
        private void DropAllDatabasesForm_Shown(object sender, EventArgs e)
        {
            ppDropProgress.Description = GuiStrings.ConnectingToRestoreService;
            ThreadPool.QueueUserWorkItem(Initialize);
        }

        private void FinishInitialization()
        {
            if (RestoreOptions.Instance.SupportOnlyMode)
            {
                MetroMessage.Warning(this, GuiStrings.ServiceNotAvailableNoReinstallPrompt, MessageBoxButtons.OK);
            }
            else
            {
                DropAllDatabases();
            }
            Close();
        }

        private void Initialize(object o)
        {
            // A failed refresh turns on support-only mode, and FinishInitialization then skips
            // dropping.
            RestoreOptions.Instance.SupportOnlyMode = !RestoreEngine.Instance.RefreshBackups();
            // Invoke waits on the UI thread, which is needed because FinishInitialization shows
            // messages and closes the form.
            Invoke(new Action(FinishInitialization));
        }

        private void SetDropProgressText()
        {
            // Safe to call from any thread; a call from a worker thread re-enters through Invoke.
            if (InvokeRequired)
            {
                Invoke(new Action(SetDropProgressText));
                return;
            }
            ppDropProgress.Description = GuiStrings.RemovingAllRestoredDatabasesPleaseWait;
        }
    }
}
