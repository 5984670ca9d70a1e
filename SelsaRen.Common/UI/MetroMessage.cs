/*
 * Shows message boxes titled with the product name, one method per icon, all through a single
 * Show.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Common.Misc;

namespace SelsaRen.Common.UI.Forms
{
    /// <summary>The product's message boxes, titled with the product's name.</summary>
    public static class MetroMessage
    {
        public static DialogResult Warning(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return Show(owner, text, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult Question(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return Show(owner, text, buttons, MessageBoxIcon.Question);
        }

        public static DialogResult Exception(IWin32Window owner, Exception exception)
        {
            // Only the exception's message is shown, with an OK button and the error icon.
            return Show(owner, exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult Information(IWin32Window owner, string text)
        {
            return Show(owner, text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            var control = owner as Control;
            // A Control owner created on another thread gets the box shown on its own thread
            // through Invoke, which waits for the user's answer and returns it here; an owner that
            // isn't a Control is used directly.
            if (control != null && control.InvokeRequired)
            {
                return (DialogResult)control.Invoke(new Func<DialogResult>(() => Show(owner, text, buttons, icon)));
            }
            return MessageBox.Show(owner, text, ProductInfo.Instance.ProductName, buttons, icon);
        }
    }
}
