/*
 * Three small dialogs for the restore tool, each checking its input in a callback passed to
 * AddOkCancel that returns true when the input is accepted. ServerLoginForm passes a server's
 * share credentials to the restore engine and warns when they are refused. RenameForm asks for a
 * new database name and hands it back through a ref parameter. OptionsForm edits the restore
 * folder and theme held in RestoreOptions, saving and applying them only once the folder is found
 * to exist.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Properties;

namespace SelsaRen.Restore.Forms
{
    /// <summary>Asks for the credentials of a server's shares and gives them to the service, which checks them.</summary>
    public class ServerLoginForm : DialogForm
    {
        private readonly TextBox m_user = new TextBox { Width = 220 };
        private readonly TextBox m_password = new TextBox { Width = 220, UseSystemPasswordChar = true };

        public ServerLoginForm(string serverName)
            : base(string.Format(GuiStrings.ServerCredentialsTitleFmt, serverName))
        {
            AddRow(null, new Label { Text = string.Format(GuiStrings.ServerCredentialsNeededFmt, serverName), AutoSize = true });
            AddRow(GuiStrings.ServerCredentialsUser, m_user);
            AddRow(GuiStrings.ServerCredentialsPassword, m_password);
            AddOkCancel(() =>
            {
                // The engine decides whether the credentials are valid; a refusal shows a warning
                // naming the server and returns false.
                if (RestoreEngine.Instance.AddCredentials(new ServerCredentials(serverName, m_user.Text, m_password.Text)))
                {
                    return true;
                }
                MetroMessage.Warning(this, string.Format(GuiStrings.ServerCredentialsRefusedFmt, serverName), MessageBoxButtons.OK);
                return false;
            });
        }
    }

    /// <summary>Asks for another name for a database whose name is taken.</summary>
    public class RenameForm : DialogForm
    {
        private readonly TextBox m_name = new TextBox { Width = 260 };

        private RenameForm(string databaseName)
            : base(GuiStrings.MainFormTitle)
        {
            m_name.Text = databaseName;
            AddRow(null, new Label { Text = string.Format(GuiStrings.RenameDatabaseFmt, databaseName), AutoSize = true, MaximumSize = new System.Drawing.Size(360, 0) });
            AddRow(GuiStrings.RenameDatabaseName, m_name);
            AddOkCancel(() =>
            {
                // A blank name and any square bracket are rejected: "  " and "Sales]Old" both
                // fail, while " Sales " passes and is trimmed.
                if (m_name.Text.Trim().Length == 0 || m_name.Text.IndexOfAny(new[] { '[', ']' }) >= 0)
                {
                    MetroMessage.Warning(this, GuiStrings.LoginWizardValidateDatabaseNameSpecialChars, MessageBoxButtons.OK);
                    return false;
                }
                return true;
            });
        }

        /// <summary>True, with the new name, when the user chose one.</summary>
        public static bool ShowRenameForm(IWin32Window owner, ref string databaseName)
        {
            using (var form = new RenameForm(databaseName))
            {
                // The ref argument is changed only on OK, and then gets the trimmed text; on any
                // other result it keeps the caller's name.
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                databaseName = form.m_name.Text.Trim();
                return true;
            }
        }
    }

    /// <summary>The default restore folder and the theme, saved in the options.</summary>
    public class OptionsForm : DialogForm
    {
        private readonly TextBox m_restorePath = new TextBox { Width = 300 };
        private readonly ComboBox m_theme = new ComboBox { Width = 300, DropDownStyle = ComboBoxStyle.DropDownList };

        public OptionsForm()
            : base(GuiStrings.Options)
        {
            var options = RestoreOptions.Instance;
            m_restorePath.Text = options.RestorePath;
            // The list holds the known theme names; a saved theme not among them leaves nothing
            // selected.
            m_theme.Items.AddRange(Theming.Themes.Cast<object>().ToArray());
            m_theme.SelectedItem = options.Theme;

            var browse = new Button { Text = GuiStrings.Browse, Width = 30 };
            browse.Click += (sender, e) =>
            {
                // The browser opens at the folder typed so far and changes the box only on OK.
                using (var dialog = new FolderBrowserDialog { SelectedPath = m_restorePath.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        m_restorePath.Text = dialog.SelectedPath;
                    }
                }
            };
            var folder = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            folder.Controls.AddRange(new Control[] { m_restorePath, browse });
            AddRow(GuiStrings.DatabaseOptionsRestorePath, folder);
            AddRow(GuiStrings.DatabaseOptionsTheme, m_theme);
            AddOkCancel(() =>
            {
                // Nothing is saved until the folder exists, so a bad path leaves the options
                // untouched.
                if (!System.IO.Directory.Exists(m_restorePath.Text))
                {
                    MetroMessage.Warning(this, string.Format(GuiStrings.DatabaseOptionsValidateRestorePathInvalid0, m_restorePath.Text), MessageBoxButtons.OK);
                    return false;
                }
                options.RestorePath = m_restorePath.Text;
                // With no theme selected the old theme is kept; the options are written, then the
                // skin is applied at once.
                options.Theme = (string)m_theme.SelectedItem ?? options.Theme;
                options.Serialize();
                UserLookAndFeel.Default.SetSkinStyle(options.Theme);
                return true;
            });
        }
    }
}
