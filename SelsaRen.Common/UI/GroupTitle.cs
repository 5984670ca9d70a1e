/*
 * Draws a bold title, two points larger than the control's font, with an optional image at its
 * left, and sets the group's room above and below through Padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelsaRen.Common.UI.Controls
{
    /// <summary>A title with its image over a group of controls, with room above and below it if asked for.</summary>
    public class GroupTitle : UserControl
    {
        private readonly Label m_title = new Label { AutoSize = true, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight };

        public GroupTitle()
        {
            m_title.Font = new Font(Font.FontFamily, Font.Size + 2, FontStyle.Bold);
            m_title.Dock = DockStyle.Fill;
            Controls.Add(m_title);
        }

        public string Title
        {
            get { return m_title.Text; }
            // Six spaces push the text past a left-aligned image; set Image before Title, since
            // changing Image later doesn't redo the padding and the getter returns the padded
            // text.
            set { m_title.Text = (m_title.Image == null ? string.Empty : "      ") + value; }
        }

        public Image Image
        {
            get { return m_title.Image; }
            set { m_title.Image = value; }
        }

        public bool TopSpacing
        {
            get { return Padding.Top > 0; }
            // On gives 8 pixels; left and right padding are reset to 0 by both spacing setters.
            set { Padding = new Padding(0, value ? 8 : 0, 0, Padding.Bottom); }
        }

        public bool BottomSpacing
        {
            get { return Padding.Bottom > 0; }
            set { Padding = new Padding(0, Padding.Top, 0, value ? 8 : 0); }
        }
    }
}
