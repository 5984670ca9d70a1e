using System;
using System.Windows.Forms;
using SelsaRen.Common.Misc;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>A fixed dialog: rows of captioned controls over a bar of buttons.</summary>
    public class DialogForm : Form
    {
        private readonly TableLayoutPanel m_rows = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10), AutoSize = true };
        private readonly FlowLayoutPanel m_buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };

        public DialogForm(string title)
        {
            Text = string.IsNullOrEmpty(title) ? ProductInfo.Instance.ProductName : title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            Controls.Add(m_rows);
            Controls.Add(m_buttons);
        }

        /// <summary>Fits the dialog to its rows and buttons.</summary>
        protected override void OnLoad(EventArgs e)
        {
            var rows = m_rows.GetPreferredSize(System.Drawing.Size.Empty);
            var buttons = m_buttons.GetPreferredSize(System.Drawing.Size.Empty);
            ClientSize = new System.Drawing.Size(Math.Max(420, Math.Max(rows.Width, buttons.Width)), rows.Height + buttons.Height);
            base.OnLoad(e);
        }

        /// <summary>Adds a row: the caption left of the control, or the control alone across the row when there is no caption.</summary>
        protected Label AddRow(string caption, Control control)
        {
            Label label = null;
            if (caption == null)
            {
                m_rows.SetColumnSpan(control, 2);
            }
            else
            {
                label = new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left };
                m_rows.Controls.Add(label, 0, m_rows.RowCount);
            }
            m_rows.Controls.Add(control, caption == null ? 0 : 1, m_rows.RowCount);
            m_rows.RowCount++;
            return label;
        }

        /// <summary>Adds a button at the left of the ones added before.</summary>
        protected Button AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            m_buttons.Controls.Add(button);
            return button;
        }

        /// <summary>Adds Cancel and OK; OK closes the dialog only when accept says the values are good.</summary>
        protected void AddOkCancel(Func<bool> accept)
        {
            CancelButton = AddButton("Cancel", (sender, e) => DialogResult = DialogResult.Cancel);
            AcceptButton = AddButton("OK", (sender, e) =>
            {
                if (accept())
                {
                    DialogResult = DialogResult.OK;
                }
            });
        }
    }
}
