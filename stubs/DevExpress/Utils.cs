// Stand-in for the DevExpress WinForms suite, drawn with plain WinForms: utilities, look-and-feel
// and skins. Only the types and members the client calls; what its designers merely set is kept
// as plain properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum Locations { Default, Left, Top, Right, Bottom }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>Colours and font size of an element; Changed tells its owner to apply them.</summary>
    public class AppearanceObject
    {
        private Color m_backColor;
        private int m_fontSizeDelta;

        public AppearanceObject()
        {
            Options = new AppearanceOptions();
        }

        public event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }

        public Color BackColor
        {
            get { return m_backColor; }
            set { m_backColor = value; OnChanged(); }
        }

        public int FontSizeDelta
        {
            get { return m_fontSizeDelta; }
            set { m_fontSizeDelta = value; OnChanged(); }
        }

        private void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    /// <summary>A list the designers fill with AddRange; its owner hears of new items and of changes to them.</summary>
    public class ItemCollection<T> : System.Collections.ObjectModel.Collection<T>
    {
        private readonly Action<T, Action> m_watch;

        public ItemCollection()
        {
        }

        /// <param name="watch">Given each new item, and the action to call when the item changes.</param>
        internal ItemCollection(Action<T, Action> watch)
        {
            m_watch = watch;
        }

        internal event Action<T> Added;

        internal event Action Changed;

        public void AddRange(T[] items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        internal void OnChanged()
        {
            if (Changed != null)
            {
                Changed();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (m_watch != null)
            {
                m_watch(item, OnChanged);
            }
            if (Added != null)
            {
                Added(item);
            }
            OnChanged();
        }
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    /// <summary>The images a designer stored; the client adds its images in code.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
    }

    /// <summary>A list of images that trees and editors pick by index.</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly List<Image> m_images = new List<Image>();

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        public ImageCollectionStreamer ImageStream { get; set; }

        public IList<Image> Images
        {
            get { return m_images; }
        }

        public void AddImage(Image image)
        {
            m_images.Add(image);
        }

        public void Clear()
        {
            m_images.Clear();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class SuperToolTipSetupArgs
    {
        public SuperToolTipSetupArgs()
        {
            Contents = new ToolTipItem();
        }

        public ToolTipItem Contents { get; private set; }
    }

    /// <summary>A tooltip; ribbon buttons show its text.</summary>
    public class SuperToolTip
    {
        public string Text { get; private set; }

        public void Setup(SuperToolTipSetupArgs args)
        {
            Text = args.Contents.Text;
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum ObjectState { Normal, Hot, Pressed, Disabled }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>The skin the application is drawn with; changing it repaints the open forms.</summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel s_default = new UserLookAndFeel();
        private string m_skinName = "Office 2013";

        public static UserLookAndFeel Default
        {
            get { return s_default; }
        }

        public event EventHandler StyleChanged;

        public string SkinName
        {
            get { return m_skinName; }
        }

        public void SetSkinStyle(string skinName)
        {
            m_skinName = skinName;
            var handler = StyleChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.Skins
{
    using DevExpress.LookAndFeel;
    using DevExpress.Utils.Drawing;

    /// <summary>A skin's colours: the dark skins' names contain "Dark" or "Black".</summary>
    public class Skin
    {
        internal Skin(string name)
        {
            IsDark = name.Contains("Dark") || name.Contains("Black");
        }

        public bool IsDark { get; private set; }

        public Color BackColor
        {
            get { return IsDark ? Color.FromArgb(45, 45, 48) : Color.FromArgb(250, 250, 250); }
        }

        public SkinElement this[string element]
        {
            get { return new SkinElement(this); }
        }

        /// <summary>The skin's colour for a system colour.</summary>
        public Color TranslateColor(Color color)
        {
            if (!IsDark)
            {
                return color;
            }
            return color == SystemColors.ControlText || color == SystemColors.WindowText ? Color.Gainsboro : Color.FromArgb(45, 45, 48);
        }
    }

    public class SkinElement
    {
        private readonly Skin m_skin;

        internal SkinElement(Skin skin)
        {
            m_skin = skin;
        }

        public Color GetForeColor(ObjectState state)
        {
            return m_skin.IsDark ? Color.FromArgb(62, 62, 66) : Color.FromArgb(225, 225, 225);
        }
    }

    public static class CommonSkins
    {
        public const string SkinButton = "Button";

        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin(lookAndFeel.SkinName);
        }
    }
}

namespace DevExpress.Skins.XtraForm
{
    using DevExpress.LookAndFeel;

    /// <summary>Draws a form's border and caption; its icon is the form's icon unless GetIcon says otherwise.</summary>
    public class FormPainter
    {
        private readonly Form m_form;

        public FormPainter(Form form, UserLookAndFeel lookAndFeel)
        {
            m_form = form;
        }

        internal Icon CaptionIcon
        {
            get { return GetIcon(); }
        }

        protected virtual Icon GetIcon()
        {
            return m_form.Icon;
        }
    }

    public class RibbonFormPainter : FormPainter
    {
        public RibbonFormPainter(DevExpress.XtraBars.Ribbon.RibbonForm form, UserLookAndFeel lookAndFeel)
            : base(form, lookAndFeel)
        {
        }
    }
}
