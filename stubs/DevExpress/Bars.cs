// Stand-in for the DevExpress WinForms suite, drawn with plain WinForms: bar items and the ribbon.
// The ribbon shows the headers of its visible pages (as ShowPageHeadersMode says), and under the
// selected page its visible groups with a button for each visible item; a click raises ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Skins.XtraForm;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>A command of the ribbon or the status bar; every change shows at once.</summary>
    public class BarItem : Component
    {
        private string m_caption = string.Empty;
        private Image m_glyph;
        private BarItemVisibility m_visibility;

        public event ItemClickEventHandler ItemClick;

        internal event EventHandler Changed;

        public int Id { get; set; }
        public string Name { get; set; }
        public SuperToolTip SuperTip { get; set; }

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; OnChanged(); }
        }

        public Image Glyph
        {
            get { return m_glyph; }
            set { m_glyph = value; OnChanged(); }
        }

        public BarItemVisibility Visibility
        {
            get { return m_visibility; }
            set { m_visibility = value; OnChanged(); }
        }

        internal bool Shown
        {
            get { return m_visibility == BarItemVisibility.Always || m_visibility == BarItemVisibility.OnlyInRuntime; }
        }

        public void PerformClick()
        {
            var handler = ItemClick;
            if (handler != null)
            {
                handler(this, new ItemClickEventArgs(this));
            }
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    public class BarButtonItem : BarItem
    {
        public RibbonItemStyles RibbonStyle { get; set; }
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }
    }

    /// <summary>Items shown in a group or a status bar; a change of the list or of an item shows at once.</summary>
    public class BarItemLinkCollection : ItemCollection<BarItem>
    {
        public BarItemLinkCollection()
            : base((item, changed) => item.Changed += (sender, e) => changed())
        {
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }

    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, MacOffice }

    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public enum RibbonQuickAccessToolbarLocation { Default, Above, Below, Hidden }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonPageGroup : Component
    {
        private bool m_visible = true;
        private string m_text = string.Empty;

        public RibbonPageGroup()
        {
            ItemLinks = new BarItemLinkCollection();
        }

        public BarItemLinkCollection ItemLinks { get; private set; }
        public string Name { get; set; }
        public bool ShowCaptionButton { get; set; }
        public bool AllowTextClipping { get; set; }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; ItemLinks.OnChanged(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; ItemLinks.OnChanged(); }
        }
    }

    public class RibbonPageGroupCollection : ItemCollection<RibbonPageGroup>
    {
        public RibbonPageGroupCollection()
            : base((group, changed) => group.ItemLinks.Changed += changed)
        {
        }
    }

    public class RibbonPage : Component
    {
        private bool m_visible = true;
        private string m_text = string.Empty;

        public RibbonPage()
        {
            Groups = new RibbonPageGroupCollection();
        }

        public RibbonPageGroupCollection Groups { get; private set; }
        public string Name { get; set; }

        public string Text
        {
            get { return m_text; }
            set { m_text = value; Groups.OnChanged(); }
        }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; Groups.OnChanged(); }
        }
    }

    public class RibbonPageCollection : ItemCollection<RibbonPage>
    {
        public RibbonPageCollection()
            : base((page, changed) => page.Groups.Changed += changed)
        {
        }
    }

    public class RibbonBarItemCollection : ItemCollection<BarItem>
    {
    }

    public class RibbonControl : Control, ISupportInitialize
    {
        private readonly FlowLayoutPanel m_headers = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26, WrapContents = false };
        private readonly FlowLayoutPanel m_groups = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(4) };
        private readonly ToolTip m_toolTip = new ToolTip();
        private RibbonPage m_selected;
        private bool m_pickedByUser;
        private bool m_initializing;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 130;
            Items = new RibbonBarItemCollection();
            Pages = new RibbonPageCollection();
            Pages.Changed += Rebuild;
            Toolbar = new RibbonQuickAccessToolbar();
            ExpandCollapseItem = new BarButtonItem();
            Controls.Add(m_groups);
            Controls.Add(m_headers);
        }

        public RibbonBarItemCollection Items { get; private set; }
        public RibbonPageCollection Pages { get; private set; }
        public BarButtonItem ExpandCollapseItem { get; private set; }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        public RibbonStatusBar StatusBar { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public bool AllowMinimizeRibbon { get; set; }
        public int MaxItemId { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }

        /// <summary>The page whose groups show; the first visible page unless the user picked another.</summary>
        public RibbonPage SelectedPage
        {
            get { return m_selected; }
            set { m_selected = value; m_pickedByUser = true; Rebuild(); }
        }

        public void BeginInit()
        {
            m_initializing = true;
        }

        public void EndInit()
        {
            m_initializing = false;
            Rebuild();
        }

        private void Rebuild()
        {
            if (m_initializing)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Rebuild));
                return;
            }

            var visible = Pages.Where(page => page.Visible).ToList();
            if (!visible.Contains(m_selected) || !m_pickedByUser)
            {
                m_selected = visible.FirstOrDefault();
                m_pickedByUser = false;
            }

            SuspendLayout();
            Clear(m_headers);
            Clear(m_groups);
            m_headers.Visible = ShowPageHeadersMode == ShowPageHeadersMode.Show || ShowPageHeadersMode == ShowPageHeadersMode.Default ||
                (ShowPageHeadersMode == ShowPageHeadersMode.ShowOnMultiplePages && visible.Count > 1);
            foreach (var page in visible)
            {
                var header = new Button { Text = page.Text, AutoSize = true, FlatStyle = FlatStyle.Flat, Tag = page };
                header.FlatAppearance.BorderSize = page == m_selected ? 1 : 0;
                header.Click += (sender, e) => SelectedPage = (RibbonPage)((Control)sender).Tag;
                m_headers.Controls.Add(header);
            }
            if (m_selected != null)
            {
                foreach (var group in m_selected.Groups.Where(group => group.Visible && group.ItemLinks.Any(item => item.Shown)))
                {
                    m_groups.Controls.Add(CreateGroup(group));
                }
            }
            ResumeLayout(true);
        }

        private static void Clear(Control parent)
        {
            foreach (Control child in parent.Controls.Cast<Control>().ToList())
            {
                child.Dispose();
            }
        }

        private Control CreateGroup(RibbonPageGroup group)
        {
            var panel = new Panel { Margin = new Padding(2, 0, 8, 0) };
            int x = 0;
            foreach (var item in group.ItemLinks.Where(item => item.Shown))
            {
                var button = new Button
                {
                    Text = item.Caption,
                    Image = item.Glyph,
                    TextImageRelation = TextImageRelation.ImageAboveText,
                    FlatStyle = FlatStyle.Flat,
                    Bounds = new Rectangle(x, 0, Math.Max(64, TextRenderer.MeasureText(item.Caption, Font).Width + 12), 70),
                    Tag = item
                };
                button.FlatAppearance.BorderSize = 0;
                button.Click += (sender, e) => ((BarItem)((Control)sender).Tag).PerformClick();
                if (item.SuperTip != null)
                {
                    m_toolTip.SetToolTip(button, item.SuperTip.Text);
                }
                panel.Controls.Add(button);
                x += button.Width;
            }
            panel.Controls.Add(new Label { Text = group.Text, Bounds = new Rectangle(0, 72, x, 18), TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.DimGray });
            panel.Size = new Size(x, 90);
            return panel;
        }
    }

    /// <summary>The status bar at the bottom of a ribbon form: the captions and glyphs of its visible items.</summary>
    public class RibbonStatusBar : Control
    {
        private readonly FlowLayoutPanel m_items = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        public RibbonStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 23;
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.Changed += Rebuild;
            Controls.Add(m_items);
        }

        public BarItemLinkCollection ItemLinks { get; private set; }
        public RibbonControl Ribbon { get; set; }

        private void Rebuild()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Rebuild));
                return;
            }
            foreach (Control child in m_items.Controls.Cast<Control>().ToList())
            {
                child.Dispose();
            }
            foreach (var item in ItemLinks.Where(item => item.Shown))
            {
                m_items.Controls.Add(new Label { Text = item.Caption, Image = item.Glyph, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight, AutoSize = false, Width = TextRenderer.MeasureText(item.Caption, Font).Width + 24, Height = 20 });
            }
        }
    }

    /// <summary>A form with a ribbon at its top and a status bar at its bottom.</summary>
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }

        protected virtual FormPainter CreateFormBorderPainter()
        {
            return new RibbonFormPainter(this, DevExpress.LookAndFeel.UserLookAndFeel.Default);
        }

        protected override void OnLoad(EventArgs e)
        {
            ShowIcon = CreateFormBorderPainter().CaptionIcon != null;
            base.OnLoad(e);
        }
    }
}
