using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Controls;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>
    /// Asks for a SQL Server and how to log in to it, and edits the session it is given. With
    /// testConnection it connects with the values first and says OK only when that works.
    /// </summary>
    public class FormLogonEx : DialogForm
    {
        private readonly LogonControl m_logon = new LogonControl();

        public FormLogonEx(CurrentSession session, bool testConnection)
            : base("Connect to SQL Server")
        {
            m_logon.ShowSession(session);
            AddRow(null, m_logon);
            AddOkCancel(() =>
            {
                var edited = new CurrentSession();
                edited.Clone(session);
                m_logon.SaveSession(edited);
                if (testConnection && !LogonControl.TestConnection(this, edited))
                {
                    return false;
                }
                session.Clone(edited);
                return true;
            });
        }

        public bool DatabaseVisible
        {
            get { return m_logon.DatabaseVisible; }
            set { m_logon.DatabaseVisible = value; }
        }

        public bool ServerFieldEnabled
        {
            get { return m_logon.ServerFieldEnabled; }
            set { m_logon.ServerFieldEnabled = value; }
        }

        public bool StorePasswordVisible
        {
            get { return m_logon.StorePasswordVisible; }
            set { m_logon.StorePasswordVisible = value; }
        }
    }
}
