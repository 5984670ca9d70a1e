/*
 * Runs one attach or detach job on a background thread while the control shows a caption, a
 * progress bar and a line of description. Run resets the display and raises OnProgressStart on the
 * caller's thread, then starts the job; the job reports through ProgressChanged and
 * SetDescription, which post their changes to the UI thread. OnProgressFinish is raised on the
 * worker thread after the job ends, failed or not, so its handlers must marshal any control access
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore.Controls
{
    /// <summary>Attaches or detaches databases on a worker thread and shows how far it got.</summary>
    public class ProcessRestore : DevExpress.XtraEditors.XtraUserControl
    {
        private readonly Label m_caption = new Label { AutoSize = true, Location = new Point(24, 40) };
        private readonly DevExpress.XtraEditors.ProgressBarControl m_progress = new DevExpress.XtraEditors.ProgressBarControl { Location = new Point(24, 72), Width = 400 };
        private readonly Label m_description = new Label { AutoSize = true, Location = new Point(24, 100) };

        public ProcessRestore()
        {
            m_caption.Font = new Font(Font.FontFamily, Font.Size + 4, FontStyle.Bold);
            m_progress.Properties.ShowTitle = true;
            Controls.AddRange(new Control[] { m_caption, m_progress, m_description });
        }

        public event Action OnProgressStart;
        public event Action OnProgressFinish;

        /// <summary>Also told of every percent the attach reports.</summary>
        public RestoreClientController.ReportProgressDelegate ProgressUpdate { get; set; }

        /// <summary>Attaches the database, under databaseName when it is given.</summary>
        public void ShowAttach(CurrentSession session, RestoreParameters parameters, string databaseName)
        {
            // A null databaseName falls back to the name stored in the parameters.
            string name = databaseName ?? parameters.RestoredDatabaseName;
            Run(string.Format(GuiStrings.ProcessAttachingFmt, name), () => RestoreEngine.Instance.AttachVirtualDatabase(session, parameters, name, ProgressChanged));
        }

        public void ShowDetach(CurrentSession session, RestoreParameters parameters)
        {
            // A single detach reports no percentages, so the bar stays at 0 until the finish
            // event.
            Run(string.Format(GuiStrings.ProcessDetachingFmt, parameters.RestoredDatabaseName), () => RestoreEngine.Instance.DetatchVirtualDatabase(session, parameters));
        }

        public void ShowDetachAll(CurrentSession session, List<RestoreParameters> parameters)
        {
            Run(string.Format(GuiStrings.ProcessDetachingAllFmt, session.ServerName), () =>
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    SetDescription(parameters[i].RestoredDatabaseName);
                    RestoreEngine.Instance.DetatchVirtualDatabase(session, parameters[i]);
                    // Integer percentages: with three databases the bar reads 33, 66 and 100; an
                    // empty list reports nothing.
                    ProgressChanged((i + 1) * 100 / parameters.Count);
                }
            });
        }

        /// <summary>
        /// Invoke and BeginInvoke need the control's handle to exist, so Run belongs after the
        /// control has been shown.
        /// </summary>
        private void Run(string caption, Action work)
        {
            m_caption.Text = caption;
            m_progress.Position = 0;
            m_description.Text = GuiStrings.PleaseWait;
            if (OnProgressStart != null)
            {
                OnProgressStart();
            }

            // A background thread doesn't keep the process alive if the application exits mid-job.
            new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                    // Failures are logged, then shown on the UI thread; Invoke blocks the worker
                    // until the message is dismissed, so OnProgressFinish follows it.
                    Invoke(new Action(() => MetroMessage.Exception(FindForm(), exception)));
                }
                finally
                {
                    if (OnProgressFinish != null)
                    {
                        OnProgressFinish();
                    }
                }
            }) { IsBackground = true, Name = "Restore process" }.Start();
        }

        private void ProgressChanged(int percent)
        {
            // BeginInvoke doesn't wait for the UI, and ProgressUpdate is called on the worker
            // thread.
            BeginInvoke(new Action(() => m_progress.Position = percent));
            if (ProgressUpdate != null)
            {
                ProgressUpdate(percent);
            }
        }

        private void SetDescription(string text)
        {
            BeginInvoke(new Action(() => m_description.Text = text));
        }
    }
}
