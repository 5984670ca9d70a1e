/*
 * Builds the product's activation dialogs on one base that puts a wrapped message with the logo
 * above the buttons. Status turns the activation manager's state into the line each dialog shows,
 * so the activation, notice and about forms describe the licence the same way. CheckActivation
 * shows the evaluation notice, whose Activate button closes it and opens the key form with the
 * same owner. Each Show method creates its form, runs it modally and disposes it when it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Activation.UI
{
    /// <summary>A dialog with a message, and buttons that lead on.</summary>
    public class ActivationDialog : DialogForm
    {
        protected ActivationDialog(string title, string message, Image logo)
            : base(title)
        {
            // A maximum height of 0 leaves the height free, so the message wraps at 420 pixels and
            // grows downwards; the bottom padding keeps it clear of the next row.
            AddRow(null, new Label { Text = message, AutoSize = true, MaximumSize = new Size(420, 0), Image = logo, Padding = new Padding(0, 0, 0, 8) });
        }

        /// <summary>
        /// Any state other than Registered or EvaluationActive reads as expired; for example 12
        /// days left of 30 gives "Evaluation version: 12 of 30 days left."
        /// </summary>
        internal static string Status(ActivationManager manager)
        {
            switch (manager.State)
            {
                case ActivationState.Registered:
                    return "Registered to " + manager.RegistrationInformation;
                case ActivationState.EvaluationActive:
                    return string.Format("Evaluation version: {0} of {1} days left.", manager.TrialDaysLeft, manager.TotalTrialDays);
                default:
                    return "The evaluation period has expired.";
            }
        }
    }

    /// <summary>Asks for an activation key and sends it to the licence server.</summary>
    public class ActivationForm : ActivationDialog
    {
        private readonly TextBox m_key = new TextBox { Width = 400 };

        private ActivationForm(ActivationManager manager, Image logo)
            : base("Activate " + ProductInfo.Instance.ProductName, Status(manager) + "\n\nEnter your activation key:", logo)
        {
            AddRow(null, m_key);
            AddButton("Close", (sender, e) => Close());
            AddButton("Activate", (sender, e) =>
            {
                string answer;
                // The key is trimmed before it is sent; on failure the manager's answer is shown
                // and the form stays open so the key can be corrected.
                if (manager.Activate(m_key.Text.Trim(), out answer))
                {
                    Close();
                    return;
                }
                MetroMessage.Warning(this, answer, MessageBoxButtons.OK);
            });
        }

        public static void Show(IWin32Window owner, ActivationManager manager, Image logo)
        {
            using (var form = new ActivationForm(manager, logo))
            {
                form.ShowDialog(owner);
            }
        }
    }

    /// <summary>Reminds an unregistered user of the evaluation, and leads to activation.</summary>
    public class ActivationNoticeForm : ActivationDialog
    {
        private ActivationNoticeForm(IWin32Window owner, ActivationManager manager, Image logo, int continueDelay)
            : base(ProductInfo.Instance.ProductName, Status(manager) + (manager.IsRunnable ? string.Empty : "\n\nActivate the product to go on adding and attaching databases."), logo)
        {
            // When the product can no longer run, this button reads Close and the message gains
            // the line asking for activation.
            var continueButton = AddButton(manager.IsRunnable ? "Continue" : "Close", (sender, e) => Close());
            AddButton("Activate...", (sender, e) => { Close(); ActivationForm.Show(owner, manager, logo); });
            if (continueDelay > 0)
            {
                continueButton.Enabled = false;
                // The delay is in seconds, so 5 gives a 5000 ms interval; a delay of zero or less
                // leaves the button usable at once.
                var timer = new Timer { Interval = continueDelay * 1000 };
                // The timer disposes itself on its first tick, so the button is enabled once and
                // not disabled again.
                timer.Tick += (sender, e) => { continueButton.Enabled = true; timer.Dispose(); };
                timer.Start();
            }
        }

        /// <summary>Shows the notice unless the product is registered (or always, when asked to).</summary>
        public static void CheckActivation(IWin32Window owner, ActivationManager manager, Image logo, int continueDelay, bool always)
        {
            // A registered product shows nothing unless always is set; every other state shows the
            // notice.
            if (manager.State == ActivationState.Registered && !always)
            {
                return;
            }
            using (var form = new ActivationNoticeForm(owner, manager, logo, continueDelay))
            {
                form.ShowDialog(owner);
            }
        }
    }

    /// <summary>The product's name, version and activation state.</summary>
    public class AboutForm : ActivationDialog
    {
        private AboutForm(ActivationManager manager, Image logo)
            : base("About " + ProductInfo.Instance.ProductName,
                string.Format("{0}\nVersion {1}\n\n{2}", ProductInfo.Instance.ProductName, ProductInfo.Instance.FormatVersion, Status(manager)), logo)
        {
            AddButton("OK", (sender, e) => Close());
        }

        public static void Show(IWin32Window owner, ActivationManager manager, Image logo)
        {
            using (var form = new AboutForm(manager, logo))
            {
                form.ShowDialog(owner);
            }
        }
    }
}
