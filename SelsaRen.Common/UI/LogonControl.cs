/*
 * Lays the login fields out as caption and field rows in a two-column table and copies them to and
 * from a CurrentSession. ShowSession fills the fields, SaveSession writes them back, and
 * TestConnection opens and closes a Database with the saved values to check them. The
 * authentication list has Windows authentication at index 0 and SQL Server authentication at index
 * 1, and both the session's TrustedConnection flag and the enabled state of the login and password
 * fields follow that index.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>The fields of a SQL Server login: server, authentication, login, password, database, and whether to remember the password.</summary>
    public class LogonControl : UserControl
    {
        private readonly TableLayoutPanel m_table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
        private readonly TextBox m_server = new TextBox { Width = 260 };
        private readonly ComboBox m_authentication = new ComboBox { Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox m_login = new TextBox { Width = 260 };
        private readonly TextBox m_password = new TextBox { Width = 260, UseSystemPasswordChar = true };
        private readonly TextBox m_database = new TextBox { Width = 260 };
        private readonly CheckBox m_storePassword = new CheckBox { Text = "Remember password", AutoSize = true };
        private readonly Label m_databaseLabel;

        public LogonControl()
        {
            AutoSize = true;
            m_authentication.Items.AddRange(new object[] { "Windows authentication", "SQL Server authentication" });
            // Login and password are editable only for SQL Server authentication; the handler runs
            // when ShowSession changes the index, so the fields follow the session shown.
            m_authentication.SelectedIndexChanged += (sender, e) => m_login.Enabled = m_password.Enabled = m_authentication.SelectedIndex == 1;
            AddRow("Server:", m_server);
            AddRow("Authentication:", m_authentication);
            AddRow("Login:", m_login);
            AddRow("Password:", m_password);
            // The label is kept so DatabaseVisible can hide the caption together with the field.
            m_databaseLabel = AddRow("Database:", m_database);
            AddRow(string.Empty, m_storePassword);
            Controls.Add(m_table);
        }

        public bool DatabaseVisible
        {
            get { return m_database.Visible; }
            set { m_database.Visible = m_databaseLabel.Visible = value; }
        }

        public bool ServerFieldEnabled
        {
            get { return m_server.Enabled; }
            set { m_server.Enabled = value; }
        }

        public bool StorePasswordVisible
        {
            get { return m_storePassword.Visible; }
            set { m_storePassword.Visible = value; }
        }

        /// <summary>Shows the session's values.</summary>
        public void ShowSession(CurrentSession session)
        {
            m_server.Text = session.ServerName;
            m_authentication.SelectedIndex = session.TrustedConnection ? 0 : 1;
            m_login.Text = session.Login;
            m_password.Text = session.Password;
            m_database.Text = session.DatabaseName;
            m_storePassword.Checked = session.StoreEncryptedPassword;
        }

        /// <summary>Writes the values shown into the session.</summary>
        public void SaveSession(CurrentSession session)
        {
            session.ServerName = m_server.Text.Trim();
            session.TrustedConnection = m_authentication.SelectedIndex == 0;
            // Login and password are written whatever the authentication chosen; only the server
            // name is trimmed.
            session.Login = m_login.Text;
            session.Password = m_password.Text;
            // A hidden database field leaves the session's database name as it was.
            if (DatabaseVisible)
            {
                session.DatabaseName = m_database.Text;
            }
            // A hidden checkbox saves false, however it was ticked.
            session.StoreEncryptedPassword = StorePasswordVisible && m_storePassword.Checked;
        }

        /// <summary>Connects with the session, and tells the user why when that fails.</summary>
        public static bool TestConnection(IWin32Window owner, CurrentSession session)
        {
            var database = new Database(session);
            try
            {
                // The connection is closed in finally on success and failure alike, so the test
                // holds nothing open; any exception becomes a warning naming the server.
                database.Connect();
                return true;
            }
            catch (Exception exception)
            {
                MetroMessage.Warning(owner, string.Format("Cannot connect to {0}: {1}", session.ServerName, exception.Message), MessageBoxButtons.OK);
                return false;
            }
            finally
            {
                database.CloseConnection();
            }
        }

        private Label AddRow(string caption, Control control)
        {
            var label = new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left };
            // RowCount is the index of the next free row until it is increased, so rows fill in
            // call order: Server lands in row 0, Authentication in row 1.
            m_table.Controls.Add(label, 0, m_table.RowCount);
            m_table.Controls.Add(control, 1, m_table.RowCount);
            m_table.RowCount++;
            return label;
        }
    }
}
