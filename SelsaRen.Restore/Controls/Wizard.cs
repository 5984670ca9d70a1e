/*
 * Hosts the three wizard pages in one panel, with a header above and Cancel, Next and Previous
 * below, while a WizardModel decides which page is current. The buttons only forward to the model;
 * the model calls back through OnDisplayPage and OnHeaderUpdate, and this control raises OnCancel
 * or OnFinish to its owner. Initialize must be called before any button is clicked, since the
 * model doesn't exist until then.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Forms;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore.Controls
{
    /// <summary>Leads through the steps of adding a virtual database: login, backups, point in time.</summary>
    public class Wizard : DevExpress.XtraEditors.XtraUserControl
    {
        private readonly Label m_header = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(8, 8, 0, 0) };
        private readonly Panel m_page = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
        private readonly Button m_cancel = new Button { Text = GuiStrings.WizardCancel, AutoSize = true };
        private readonly Button m_next = new Button { Text = GuiStrings.WizardNext, AutoSize = true };
        private readonly Button m_previous = new Button { Text = GuiStrings.WizardPrevious, AutoSize = true };
        private readonly Login m_login = new Login { Dock = DockStyle.Fill };
        private readonly DatasourceSelection m_backups = new DatasourceSelection { Dock = DockStyle.Fill };
        private readonly PointInTime m_pointInTime = new PointInTime { Dock = DockStyle.Fill };
        private WizardModel m_model;

        public Wizard()
        {
            m_header.Font = new Font(Font.FontFamily, Font.Size + 4, FontStyle.Bold);
            // The right-to-left flow puts Cancel at the right edge and Previous leftmost.
            m_buttons.Controls.AddRange(new Control[] { m_cancel, m_next, m_previous });
            // The fill panel is added before the docked header and buttons, so the edges are laid
            // out first and the page gets the rest.
            Controls.Add(m_page);
            Controls.Add(m_buttons);
            Controls.Add(m_header);

            m_cancel.Click += (sender, e) =>
            {
                m_model.Cancel();
                if (OnCancel != null)
                {
                    OnCancel();
                }
            };
            m_previous.Click += (sender, e) => m_model.GoPrevious();
            m_next.Click += (sender, e) =>
            {
                // OnFinish is raised only when GoNext returns true, passing the project's session
                // and the model's parameters.
                if (m_model.GoNext() && OnFinish != null)
                {
                    OnFinish(m_model.Project.Session, m_model.Parameters);
                }
            };
        }

        public event Action OnCancel;
        public event Action<CurrentSession, RestoreParameters> OnFinish;

        /// <summary>Starts a new project at the first step.</summary>
        public void Initialize(MainForm owner)
        {
            // Each call builds a fresh project on the restore engine, so earlier answers are
            // discarded.
            m_model = new WizardModel(owner, new RestoreProject(RestoreEngine.Instance));
            m_model.AddControl(WizardStep.Login, m_login);
            m_model.AddControl(WizardStep.ChooseBackupSources, m_backups);
            m_model.AddControl(WizardStep.PointInTime, m_pointInTime);
            m_model.OnDisplayPage += DisplayPage;
            m_model.OnHeaderUpdate += () => m_header.Text = m_model.HeaderText;
            m_model.InitializeWizard();
        }

        private void DisplayPage()
        {
            m_page.Controls.Clear();
            // Any step other than Login or ChooseBackupSources shows the point-in-time page.
            m_page.Controls.Add(m_model.CurrentStep == WizardStep.Login ? (Control)m_login
                : m_model.CurrentStep == WizardStep.ChooseBackupSources ? (Control)m_backups : m_pointInTime);
            m_header.Text = m_model.HeaderText;
            // Previous and Next are hidden rather than disabled where the model says a step has
            // none.
            m_previous.Visible = m_model.ShowPrev;
            m_next.Visible = m_model.ShowNext;
        }
    }
}
