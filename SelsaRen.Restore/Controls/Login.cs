using SelsaRen.Common.UI.Controls;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore.Controls
{
    /// <summary>The wizard's first step: the SQL Server to mount on and how to log in to it.</summary>
    public class Login : WizardBase
    {
        private readonly LogonControl m_logon = new LogonControl { DatabaseVisible = false, Location = new System.Drawing.Point(12, 12) };

        public Login()
        {
            Controls.Add(m_logon);
        }

        public override string HeaderText
        {
            get { return GuiStrings.LoginWizardHeader; }
        }

        protected override void Initialize()
        {
            m_logon.ShowSession(Model.Project.Session);
        }

        /// <summary>Keeps the login in the project once a connection with it works, and remembers it for the next time.</summary>
        public override bool ValidateAndSaveData()
        {
            var session = Model.Project.Session;
            m_logon.SaveSession(session);
            if (!LogonControl.TestConnection(this, session))
            {
                return false;
            }
            RestoreOptions.Instance.LastUsedSession.Clone(session);
            RestoreOptions.Instance.Serialize();
            return true;
        }
    }
}
