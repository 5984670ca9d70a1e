using SelsaRen.Activation;
using SelsaRen.Activation.UI;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.UpdaterService;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Properties;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using SelsaRen.Common.Db;

namespace SelsaRen.Restore.Forms
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Set once, the first time the service is found unusable, so the window tries to start the
        /// service only once; any later failure shows the help-only ribbon instead of trying again.
        /// </summary>
        public bool m_restoreServiceRestartAttempted = false;

        private const string BUGS_EMAIL = "bugs@vendor.example";

        #region Private Properties

        /// <summary>
        /// Keeps the update check and the activation notice to once per window, because
        /// CheckActivationAndUpdates runs again each time Initialize is repeated after a service
        /// start.
        /// </summary>
        private bool m_activationPromptShown = false;
        private bool m_showAttach = false;
        private bool m_showDetach = false;
        private bool m_showDetachAll = false;
        /// <summary>
        /// Set only by UpdateTrial from IsRunnable. It hides Add and Attach but never Detach or
        /// Detach all, so databases can still be taken offline after the trial ends.
        /// </summary>
        private bool m_trialExpired = false;

        #endregion Private Properties

        #region Constructor

        public MainForm()
        {
            InitializeComponent();

            // Page headers are shown only when more than one page is visible, so the single help
            // page of the service-unavailable state appears without a tab.
            ribbon.ShowPageHeadersMode = ShowPageHeadersMode.ShowOnMultiplePages;

            // ProcessRestore disables the ribbon through StartProgress, and both its finish event
            // and the grid refresh must go through HideProgress to enable it again.
            processRestore.OnProgressStart += new Action(StartProgress);
            processRestore.OnProgressFinish += new Action(HideProgress);
            wizard.OnCancel += new Action(Wizard_OnCancel);
            wizard.OnFinish += new Action<CurrentSession, RestoreParameters>(OnShowAttach);
            mainGrid.OnShowAttach += new Action<CurrentSession, RestoreParameters>(OnShowAttach);
            mainGrid.OnShowDetach += new Action<CurrentSession, RestoreParameters>(OnShowDetach);
            mainGrid.OnShowDetachAll += new Action<CurrentSession, List<RestoreParameters>>(OnShowDetachAll);
            // The grid reports which of Attach, Detach and Detach all the current selection
            // allows.
            mainGrid.OnSelectionChanged += new Action<bool, bool, bool>(UpdateButtons);
            mainGrid.OnRefresh += new Action(HideProgress);
            
            ApplyUILanguage();
        }
        #endregion Constructor

        /// <summary>
        /// Supplies a border painter that draws the caption without an icon.
        /// </summary>
        protected override DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter()
        {
            return new MainRibbonFormPainter(this, DevExpress.LookAndFeel.UserLookAndFeel.Default);
        }

        public class MainRibbonFormPainter : DevExpress.Skins.XtraForm.RibbonFormPainter
        {
            public MainRibbonFormPainter(RibbonForm f, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
            : base(f, lookAndFeel)
            {
            }

            protected override System.Drawing.Icon GetIcon()
            {
                //no icon for this form
                return null;
            }
        }
        #region Methods

        /// <summary>
        /// Applies selected UI language.
        /// </summary>
        private void ApplyUILanguage()
        {
            rgRestore.Text = GuiStrings.Restore;

            SetButtonTooltip(btnAddDatabase, GuiStrings.AddVirtualDatabase, GuiStrings.AddVirtualDatabaseTooltip);
            SetButtonTooltip(btnAttach, GuiStrings.Attach, GuiStrings.AttachTooltip);
            SetButtonTooltip(btnDetach, GuiStrings.Detach, GuiStrings.DetachTooltip);
            SetButtonTooltip(btnDetachAll, GuiStrings.DetachAll, GuiStrings.DetachAllTooltip);

            SetButtonTooltip(btnServiceGetHelp, GuiStrings.GetHelp, GuiStrings.GetHelpTooltip);
            SetButtonTooltip(btnContactUs, GuiStrings.ContactUs, GuiStrings.ContactUsTooltip);

            //Tools
            rpgTools.Text = GuiStrings.Tools;
            SetButtonTooltip(btnApplicationOptions, GuiStrings.Options, GuiStrings.TooltipOptions);

            //Resources
            rpResources.Text = GuiStrings.Resources;

            //Support
            rpgSupport.Text = GuiStrings.Support;

            SetButtonTooltip(btnHelp, GuiStrings.Help, GuiStrings.HelpTooltip);
            SetButtonTooltip(btnSupportCenter, GuiStrings.SupportCenter, GuiStrings.SupportCenterTooltip);
            SetButtonTooltip(btnSendLogs, GuiStrings.SendLogs, GuiStrings.SendLogsTooltip);
            SetButtonTooltip(btnProductPage, GuiStrings.ProductPage, GuiStrings.ProductPageTooltip);

            //About
            rpgAbout.Text = GuiStrings.AboutMain;
            SetButtonTooltip(btnAbout, GuiStrings.AboutMain, GuiStrings.AboutMainTooltip);

            //Purchase & upgrade
            rpgPurchaseAndUpgrade.Text = GuiStrings.PurchaseUpgrade;

            SetButtonTooltip(btnActivate, GuiStrings.ActivateMain, GuiStrings.ActivateTooltip);
            SetButtonTooltip(btnContactUs, GuiStrings.ContactUs, GuiStrings.ContactUsTooltip);
            SetButtonTooltip(btnGetUpdates, GuiStrings.GetUpdates, GuiStrings.GetUpdatesTooltip);
        }

        /// <summary>
        /// Handles all tasks to be done after backup list is refreshed.
        /// </summary>
        /// <param name="ar"></param>
        private void BackupsRefreshed(IAsyncResult ar)
        {
            // Delegate BeginInvoke runs this callback on a thread-pool thread, so the work is
            // moved to the UI thread. Invoke blocks that pool thread until FinishInitialization
            // returns.
            if (InvokeRequired)
            {
                Invoke(new Action(FinishInitialization));
                return;
            }

            FinishInitialization();
        }

        /// <summary>
        /// Processes click on <strong>About</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            AboutForm.Show(this, DllActivationManager<Restore2016ActivationManager>.Instance, null);
        }

        /// <summary>
        /// Processes click on <strong>Activate</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnActivate_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActivationForm.Show(this, DllActivationManager<Restore2016ActivationManager>.Instance, null);

            // The activation state may have changed in the form, so the trial label is refreshed
            // first and the button visibility, which reads m_trialExpired, second.
            UpdateTrial();
            UpdateButtons();
        }

        /// <summary>
        /// Processes click on <strong>Add backup</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAddDatabase_ItemClick(object sender, ItemClickEventArgs e)
        {
            mainGrid.Visible = false;
            // The wizard is initialized before it is shown. It replaces the grid until it is
            // cancelled or finished.
            wizard.Initialize(this);
            wizard.Visible = true;
        }

        /// <summary>
        /// Processes click on <strong>Options</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnApplicationOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (OptionsForm form = new OptionsForm())
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Processes click on <strong>Attach</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnAttach_ItemClick(object sender, ItemClickEventArgs e)
        {
            mainGrid.PutDatabaseOnline();
        }

        /// <summary>
        /// Processes click on <strong>Contact us</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnContactUs_ItemClick(object sender, ItemClickEventArgs e)
        {
            Help.ShowHelp(this, HelpTopics.ContactUsLink);
        }

        /// <summary>
        /// Processes click on <strong>Detach</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnDetach_ItemClick(object sender, ItemClickEventArgs e)
        {
            mainGrid.PutDatabaseOffline();
        }

        /// <summary>
        /// Processes click on <strong>Detach all</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnDetachAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            mainGrid.PutAllServerDatabasesOffline();
        }

        /// <summary>
        /// Processes click on <strong>Get updates</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnGetUpdates_ItemClick(object sender, ItemClickEventArgs e)
        {
            AutoUpdater.CheckForUpdates(base.ParentForm);
        }

        /// <summary>
        /// Processes click on <strong>Help</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
            Help.ShowHelp(this, HelpTopics.KnowledgebaseLink);
        }

        /// <summary>
        /// Processes click on <strong>Product page</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnProductPage_ItemClick(object sender, ItemClickEventArgs e)
        {
            Help.ShowHelp(this, HelpTopics.ProductPageLink);
        }

        /// <summary>
        /// Processes click on <strong>Send logs</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnSendLogs_ItemClick(object sender, ItemClickEventArgs e)
        {
            RestoreCommon.SendLogs(this);
        }

        /// <summary>
        /// Processes click on <strong>Support center</strong> button.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void btnSupportCenter_ItemClick(object sender, ItemClickEventArgs e)
        {
            Help.ShowHelp(this, HelpTopics.SupportCenter);
        }

        /// <summary>
        /// Checks application activation and updates state.
        /// </summary>
        private void CheckActivationAndUpdates()
        {
            // Show activation notice reminder
            if (!m_activationPromptShown)
            {
                m_activationPromptShown = true;

                Restore2016ActivationManager activationManager = DllActivationManager<Restore2016ActivationManager>.Instance;

                // Runs on the background thread started in FinishInitialization.
                AutoUpdater.CheckForUpdatesAtStart(3000);

                //if activation status is missing, or trial expired, show Activation form
                if (string.IsNullOrEmpty(activationManager.RegistrationInformation) ||
                     !activationManager.IsRunnable ||
                     activationManager.State != ActivationState.Registered)
                {
                    Logger.Info(GuiStrings.TrialDaysLeft, activationManager.TrialDaysLeft,
                        activationManager.TotalTrialDays);

                    // check if activation window should be shown then
                    Invoke(new Action<Restore2016ActivationManager>(ShowActivationForm), activationManager);
                }

                if (activationManager.State == ActivationState.Registered)
                {
                    Logger.Info(GuiStrings.RegisteredTo, activationManager.RegistrationInformation);
                }
            }

            // UpdateTrial and ShowInterface move themselves to the UI thread.
            UpdateTrial();

            ShowInterface();
        }

        /// <summary>
        /// Creates <strong>SuperToolTip</strong> from the string.
        /// </summary>
        /// <param name="text">Text to be displayed in tooltip.</param>
        /// <returns>Formatted tooltip.</returns>
        private SuperToolTip CreateSuperTip(string text)
        {
            SuperToolTip tooltip = new SuperToolTip();
            SuperToolTipSetupArgs args = new SuperToolTipSetupArgs();

            args.Contents.Text = text;

            tooltip.Setup(args);

            return tooltip;
        }

        /// <summary>
        /// Completes initialization of main form.
        /// </summary>
        private void FinishInitialization()
        {
            // Support-only mode means the last backup refresh failed (see RefreshBackups). The
            // activation check, update check and trial label are skipped in this mode.
            if (RestoreOptions.Instance.SupportOnlyMode)
            {
                FinishInitializationSupportOnly();
                return;
            }

            //when backups are successfully loaded or, if no backups are found
            //hide wait progress interface, darken home ribbon group and display neccessary UI elements
            ppConnecting.Visible = false;

            //check activation and updates on a background thread
            Thread thread = new Thread(CheckActivationAndUpdates);
            // Apartment state can only be set before Start. IsBackground keeps this thread from
            // holding the process open after the window closes.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
        
        /// <summary>
        /// Re-finishes opening main form after an attempt to launch 
        /// the service if it wasn't at first found to be functional.
        /// </summary>
        private void FinishInitializationSupportOnly()
        {
            // First failure: start the service. StartRestoreServiceResult then repeats Initialize
            // on success, or calls back here on failure. Second time: show the help-only
            // interface.
            if (!m_restoreServiceRestartAttempted)
            {
                m_restoreServiceRestartAttempted = true;

                StartService();
                return;
            }
            // The interface is set up before the progress panel is hidden, so the area is never
            // left empty.
            ShowInterface();
            ppConnecting.Visible = false;
        }

        /// <summary>
        /// Hides progress and displays database grid.
        /// </summary>
        private void HideProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(HideProgress));
                return;
            }

            // Undoes StartProgress: enables the ribbon, puts the grid back in place of the process
            // control and reloads its data.
            ribbon.Enabled = true;
            processRestore.Visible = false;
            mainGrid.Visible = true;

            mainGrid.RefreshDataSource();
        }

        /// <summary>
        /// Initializes backup list, ribbon custom items and other important properties.
        /// </summary>
        private void Initialize()
        {
            // The ribbon pages are hidden and the progress panel is shown before loading starts.
            // The history is loaded on the UI thread.
            StartInlineProgress(GuiStrings.ConnectingToRestoreService);

            RestoreOptions.Instance.LoadHistory();

            // The backup refresh runs on a thread-pool thread so the window stays responsive, and
            // BackupsRefreshed continues when it completes.
            new Action(RefreshBackups).BeginInvoke(BackupsRefreshed, null);
        }

        /// <summary>
        /// Handles <strong>Shown</strong> event of the main form.
        /// </summary>
        /// <param name="sender">Object which has raised the event.</param>
        /// <param name="e">Event arguments.</param>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Loading starts on Shown, not Load, so the window and its progress panel are already
            // visible while the service is contacted.
            Initialize();
        }

        /// <summary>
        /// Shows control which is used to start database attach operation.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="parameters">Restore operation parameters.</param>
        private void OnShowAttach(CurrentSession session, RestoreParameters parameters)
        {
            wizard.Visible = false;
            mainGrid.Visible = false;

            processRestore.ShowAttach(session, parameters, null);
        }

        /// <summary>
        /// Shows control which is used to start database detach operation.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="parameters">Restore operation parameters.</param>
        private void OnShowDetach(CurrentSession session, RestoreParameters parameters)
        {
            wizard.Visible = false;
            mainGrid.Visible = false;

            processRestore.ShowDetach(session, parameters);
        }

        /// <summary>
        /// Shows control which is used to start detach all databases operation.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="paramList">List of restore operation parameters.</param>
        private void OnShowDetachAll(CurrentSession session, List<RestoreParameters> paramList)
        {
            wizard.Visible = false;
            mainGrid.Visible = false;

            processRestore.ShowDetachAll(session, paramList);
        }

        /// <summary>
        /// Refreshes backup list.
        /// </summary>
        private void RefreshBackups()
        {
            // Written on the pool thread before BackupsRefreshed runs. A failed refresh switches
            // the window to support-only mode.
            RestoreOptions.Instance.SupportOnlyMode =
                !RestoreEngine.Instance.RefreshBackups();
        }

        /// <summary>
        /// Sets caption and tooltip for button in ribbon.
        /// </summary>
        /// <param name="button">Reference to ribbon button instance.</param>
        /// <param name="caption">Text to be displayed in ribbon.</param>
        /// <param name="tooltipText">Text to be displayed as tooltip.</param>
        private void SetButtonTooltip(BarButtonItem button, string caption, string tooltipText)
        {
            button.Caption = caption;
            button.SuperTip = CreateSuperTip(tooltipText);
        }

        /// <summary>
        /// If necessary shows a specific activation notice form.
        /// </summary>
        /// <param name="activationManager">Restore activation manager instance.</param>
        private void ShowActivationForm(Restore2016ActivationManager activationManager)
        {
            ActivationNoticeForm.CheckActivation(this, activationManager, null, 0, false);
        }

        /// <summary>
        /// Displays user interface controls which are used to show backups.
        /// </summary>
        private void ShowInterface()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(ShowInterface));
                return;
            }

            // The warning and help page show only in support-only mode, and the home page,
            // resources page and grid only outside it, so the two sets are never visible together.
            gtWarning.Visible =
                rpServiceUnavailable.Visible =
                    RestoreOptions.Instance.SupportOnlyMode;

            rpHome.Visible =
            rpResources.Visible = 
            mainGrid.Visible = !RestoreOptions.Instance.SupportOnlyMode;

            // Activate stays visible in every state except Registered, including active and
            // extended evaluations.
            btnActivate.Visibility =
                DllActivationManager<Restore2016ActivationManager>.Instance.State == ActivationState.Registered
                    ? BarItemVisibility.Never
                    : BarItemVisibility.Always;
            
            if (!RestoreOptions.Instance.SupportOnlyMode)
            {
                // The grid is initialized only when the service answered, because it reads from
                // it.
                mainGrid.Initiatlize();
            }
        }

        /// <summary>
        /// Displays progress overlay of ribbon user interface during initialization.
        /// </summary>
        /// <param name="progressMessage">Progress message to be displayed.</param>
        private void StartInlineProgress(string progressMessage)
        {
            // Hides every page so that no command can be used while connecting. ShowInterface
            // decides which pages come back.
            rpHome.Visible = false;
            rpServiceUnavailable.Visible = false;
            rpResources.Visible = false;

            gtWarning.Visible = false;
            ppConnecting.Visible = true;

            ppConnecting.Caption = progressMessage;
        }

        /// <summary>
        /// Starts progress display.
        /// </summary>
        private void StartProgress()
        {

            if (InvokeRequired)
            {
                Invoke(new Action(StartProgress));
                return;
            }

            ribbon.Enabled = false;
            processRestore.Visible = true;
            mainGrid.Visible = false;
        }

        /// <summary>
        /// Handles result of service start.
        /// </summary>
        /// <param name="ar"></param>
        private void StartRestoreServiceResult(IAsyncResult ar)
        {
            // AsyncState holds the delegate passed in StartService. EndInvoke is called on the
            // pool thread before moving to the UI thread, and it rethrows any exception from
            // StartRestoreService here.
            bool started = (ar.AsyncState as Func<bool>).EndInvoke(ar);

            if (InvokeRequired)
            {
                Invoke(new Action<bool>(StartRestoreServiceResult), started);
                return;
            }

            StartRestoreServiceResult(started);
        }

        /// <summary>
        /// Handles result of service start.
        /// </summary>
        /// <param name="started">Value indicating whether service has started or not.</param>
        private void StartRestoreServiceResult(bool started)
        {
            // On failure SupportOnlyMode is still true and the restart flag is set, so
            // FinishInitialization goes straight to the help-only interface.
            if (!started)
            {
                MetroMessage.Warning(this, GuiStrings.ServiceCouldnotBeStarted, MessageBoxButtons.OK);

                FinishInitialization();
                return;
            }

            // On success the whole loading sequence runs again, and a good backup refresh clears
            // support-only mode.
            Initialize();
        }

        /// <summary>
        /// Starts SelsaRen Restore service.
        /// </summary>
        private void StartService()
        {
            StartInlineProgress(GuiStrings.StartingService);

            Func<bool> method = new Func<bool>(RestoreCommon.StartRestoreService);
            // The delegate is passed as the state so the callback can call EndInvoke on it.
            method.BeginInvoke(StartRestoreServiceResult, method);
        }

        /// <summary>
        /// Updates ribbon button visibility according to specified parameters.
        /// </summary>
        /// <param name="showAttach">Value indicating whether <strong>Attach</strong> button should be displayed.</param>
        /// <param name="showDetach">Value indicating whether <strong>Detach</strong> button should be displayed.</param>
        /// <param name="showDetachAll">Value indicating whether <strong>Detach all</strong> button should be displayed.</param>
        private void UpdateButtons(bool showAttach, bool showDetach, bool showDetachAll)
        {
            // The selection flags are kept so the parameterless overload can apply them again when
            // only the trial state changes.
            m_showAttach = showAttach;
            m_showDetach = showDetach;
            m_showDetachAll = showDetachAll;

            UpdateButtons();
        }

        /// <summary>
        /// Updates ribbon button visiblity according to current selection.
        /// </summary>
        private void UpdateButtons()
        {
            // m_trialExpired is read here but set in UpdateTrial, so UpdateTrial must run first
            // for a trial change to show.
            btnAddDatabase.Visibility = m_trialExpired ? BarItemVisibility.Never : BarItemVisibility.Always;
            btnAttach.Visibility = m_showAttach && !m_trialExpired ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnDetach.Visibility = m_showDetach ? BarItemVisibility.Always : BarItemVisibility.Never;
            btnDetachAll.Visibility = m_showDetachAll ? BarItemVisibility.Always : BarItemVisibility.Never;
            // The Restore group is hidden when none of its four buttons is visible, so no empty
            // group appears.
            rgRestore.Visible = btnAddDatabase.Visibility == BarItemVisibility.Always ||
                btnAttach.Visibility == BarItemVisibility.Always ||
                btnDetach.Visibility == BarItemVisibility.Always ||
                btnDetachAll.Visibility == BarItemVisibility.Always;
        }

        /// <summary>
        /// Updates trial message according to current evaluation status.
        /// </summary>
        private void UpdateTrial()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(UpdateTrial));
                return;
            }

            Restore2016ActivationManager ra = DllActivationManager<Restore2016ActivationManager>.Instance;

            // Changing this alone does not alter the ribbon. UpdateButtons has to run afterwards.
            m_trialExpired = !ra.IsRunnable;

            // In the Registered state the caption is left unchanged, because the label is hidden.
            lblTrial.Visibility = ra.State == ActivationState.Registered
                                      ? BarItemVisibility.Never
                                      : BarItemVisibility.Always;

            switch (ra.State)
            {
                case ActivationState.EvaluationActive:
                    // The second argument is a plural suffix: 1 day gives "", 5 days give "s".
                    lblTrial.Caption = string.Format(GuiStrings.EvaluationFmt,
                        ra.TrialDaysLeft, ra.TrialDaysLeft > 1 ? "s" : "");
                    break;
                case ActivationState.EvaluationExpired:
                    lblTrial.Caption = GuiStrings.EvaluationExpiredShort;
                    break;
                case ActivationState.EvaluationExtended:
                    lblTrial.Caption = string.Format(GuiStrings.ExtendedEvaluationFmt,
                        ra.KeyExpirationDate);
                    break;
            }
        }

        /// <summary>
        /// Processes <strong>OnCancel</strong> event of the wizard control.
        /// </summary>
        private void Wizard_OnCancel()
        {
            // Cancel returns to the grid without refreshing it.
            wizard.Visible = false;
            mainGrid.Visible = true;
        }

        #endregion Methods
    }
}
