// Stand-in for the DevExpress WinForms suite, drawn with plain WinForms: the layout control. Its
// items keep the places the designer gave them; a hidden item gives its rows to the items below,
// and the control's extra width and height go to the items that cross its middle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
            : this()
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; private set; }
        public int Right { get; private set; }
        public int Top { get; private set; }
        public int Bottom { get; private set; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize, AutoSizeInGroup }

    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility m_visibility;

        protected BaseLayoutItem()
        {
            TextVisible = true;
            Text = string.Empty;
            AppearanceItemCaption = new AppearanceObject();
            Padding = new Utils.Padding(2, 2, 2, 2);
        }

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public string Text { get; set; }
        public bool TextVisible { get; set; }
        public Size TextSize { get; set; }
        public int TextToControlDistance { get; set; }
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public AppearanceObject AppearanceItemCaption { get; private set; }
        public Utils.Padding Padding { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlignment { get; set; }
        public bool AllowHotTrack { get; set; }

        public LayoutVisibility Visibility
        {
            get { return m_visibility; }
            set
            {
                m_visibility = value;
                if (Owner != null)
                {
                    Owner.PerformLayout();
                }
            }
        }

        internal LayoutControl Owner { get; set; }

        internal bool Shown
        {
            get { return m_visibility == LayoutVisibility.Always || m_visibility == LayoutVisibility.OnlyInRuntime; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>A control with its caption.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }

        internal Label Caption { get; set; }
    }

    public class EmptySpaceItem : BaseLayoutItem
    {
    }

    public class LayoutItemCollection : ItemCollection<BaseLayoutItem>
    {
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup()
        {
            Items = new LayoutItemCollection();
        }

        public LayoutItemCollection Items { get; private set; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
    }

    public class LayoutControl : Control, ISupportInitialize
    {
        private LayoutControlGroup m_root;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public bool AllowCustomization { get; set; }

        public LayoutControlGroup Root
        {
            get { return m_root; }
            set { m_root = value; m_root.Owner = this; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (m_root == null)
            {
                return;
            }

            var items = m_root.Items.ToList();
            foreach (var item in items)
            {
                item.Owner = this;
            }
            var controlItems = items.OfType<LayoutControlItem>().Where(item => item.Control != null).ToList();
            foreach (var item in controlItems)
            {
                bool shown = m_root.Shown && item.Shown;
                item.Control.Visible = shown;
                if (item.Caption == null && item.TextVisible && item.Text.Trim().Length > 0)
                {
                    item.Caption = new Label { Text = item.Text, Image = item.Image, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight, AutoSize = false, BackColor = Color.Transparent };
                    Controls.Add(item.Caption);
                }
                if (item.Caption != null)
                {
                    item.Caption.Visible = shown;
                }
            }
            if (!m_root.Shown)
            {
                return;
            }

            // The designer's places, with the rows of hidden items taken out.
            var visible = items.Where(item => item.Shown).ToList();
            var places = visible.ToDictionary(item => item, item => new Rectangle(item.Location, item.Size));
            int height = m_root.Size.Height;
            foreach (var hidden in items.Where(item => !item.Shown).OrderByDescending(item => item.Location.Y))
            {
                int top = hidden.Location.Y, bottom = top + hidden.Size.Height;
                if (places.Values.Any(place => place.Top < bottom && place.Bottom > top))
                {
                    continue;
                }
                foreach (var item in visible)
                {
                    var place = places[item];
                    int newTop = place.Top >= bottom ? place.Top - (bottom - top) : place.Top;
                    int newBottom = place.Bottom >= bottom ? place.Bottom - (bottom - top) : place.Bottom;
                    places[item] = Rectangle.FromLTRB(place.Left, newTop, place.Right, newBottom);
                }
                height -= bottom - top;
            }

            // The extra room goes to the items that cross the middle of the width, and of the tallest item.
            int extraWidth = ClientSize.Width - m_root.Size.Width, extraHeight = ClientSize.Height - height;
            int middleX = m_root.Size.Width / 2;
            var tallest = visible.OfType<LayoutControlItem>().OrderByDescending(item => places[item].Height).FirstOrDefault();
            int middleY = tallest == null ? height : places[tallest].Top + places[tallest].Height / 2;
            foreach (var item in controlItems.Where(item => item.Shown))
            {
                var place = places[item];
                place = Rectangle.FromLTRB(
                    place.Left + (place.Left > middleX ? extraWidth : 0), place.Top + (place.Top > middleY ? extraHeight : 0),
                    place.Right + (place.Right > middleX ? extraWidth : 0), place.Bottom + (place.Bottom > middleY ? extraHeight : 0));
                place = Rectangle.FromLTRB(place.Left + item.Padding.Left, place.Top + item.Padding.Top, place.Right - item.Padding.Right, place.Bottom - item.Padding.Bottom);
                if (item.Caption != null)
                {
                    int width = Math.Max(item.TextSize.Width, TextRenderer.MeasureText(item.Text, item.Caption.Font).Width + (item.Image == null ? 0 : 20));
                    item.Caption.Bounds = new Rectangle(place.Left, place.Top, width, place.Height);
                    place = Rectangle.FromLTRB(place.Left + width + 4, place.Top, place.Right, place.Bottom);
                }
                item.Control.Bounds = place;
            }
        }
    }
}
