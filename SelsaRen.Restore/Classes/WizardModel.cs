/*
 * Drives the restore wizard's page sequence using three things: an ordered list of steps (login,
 * backup sources, point in time), an index into that list, and one page control per step that the
 * form registers. GoNext validates and saves the current page and runs the final checks on
 * whichever page is last for this run. It then either advances and raises OnDisplayPage or reports
 * that the wizard is done. Controls must be registered with AddControl before InitializeWizard or
 * any step change, because the current page is looked up by step. PointInTime decides whether the
 * point-in-time page is shown.
 */
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Restore.Controls;
using SelsaRen.Restore.Forms;
using SelsaRen.Restore.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelsaRen.Restore.Classes
{
    /// <summary>
    /// Data model for the restore wizard
    /// </summary>
    public class WizardModel
    {
        public event System.Action OnHeaderUpdate;
        public event System.Action OnDisplayPage;

        /// <summary>
        /// Filled by AddControl; looking up a step with no registered control throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<WizardStep, WizardBase> m_controls = new Dictionary<WizardStep, WizardBase>();
        /// <summary>
        /// Index into m_wizardSteps. Once the wizard finishes it equals the step count, and reading
        /// the current step then throws.
        /// </summary>
        private int m_currentStep;
        private List<WizardStep> m_wizardSteps;

        public WizardModel(MainForm owner, RestoreProject project)
        {
            ParentForm = owner;
            Project = project;

            InitializeWizardSteps();
        }

        private WizardBase CurrentControl
        {
            get { return m_controls[CurrentStep]; }
        }

        public WizardStep CurrentStep
        {
            get { return m_wizardSteps[m_currentStep]; }
        }

        public string HeaderText
        {
            get { return CurrentControl.HeaderText; }
        }

        public RestoreParameters Parameters
        {
            get;
            private set;
        }

        public MainForm ParentForm
        {
            get;
            private set;
        }

        public bool PointInTime
        {
            get;
            set;
        }

        public RestoreProject Project
        {
            get;
            private set;
        }

        public bool ShowNext
        {
            get { return CurrentControl.ShowNext; }
        }

        public bool ShowPrev
        {
            get { return m_currentStep > 0; }
        }

        /// <summary>
        /// Attaches control to specific wizard step
        /// </summary>
        public void AddControl(WizardStep step, WizardBase control)
        {
            m_controls[step] = control;
        }

        /// <summary>
        /// Cancels the restore process
        /// </summary>
        public void Cancel()
        {
        }

        /// <summary>
        /// Invoked when user clicks on next button
        /// </summary>
        public bool GoNext()
        {
            if (m_currentStep >= m_wizardSteps.Count)
            {
                return false;
            }

            if (!ValidateCurrentStep())
            {
                return false;
            }

            // Without point in time, the point-in-time page is skipped. Example: from
            // ChooseBackupSources (index 1) the index jumps to 3, which equals the count, so the
            // method returns true; with PointInTime set it moves to 2 and shows that page.
            if (CurrentStep == WizardStep.ChooseBackupSources && !PointInTime)
            {
                m_currentStep++;
            }
            m_currentStep++;

            if (m_currentStep < m_wizardSteps.Count)
            {
                // The next page is initialized from the model before OnDisplayPage fires.
                // Returning false here means the wizard is still open, not that the step failed.
                CurrentControl.InitializeModel(this);

                if (OnDisplayPage != null)
                {
                    OnDisplayPage();
                }

                return false;
            }

            // True only once the index has passed the last step, so the caller can go on with the
            // restore using Parameters.
            return true;
        }

        /// <summary>
        /// Invoed when user clicks on previous button
        /// </summary>
        public void GoPrevious()
        {
            if (m_currentStep == 0)
            {
                return;
            }

            // Going back neither re-initializes the earlier page nor undoes data it already saved.
            m_currentStep--;

            if (OnDisplayPage != null)
            {
                OnDisplayPage();
            }
        }

        /// <summary>
        /// Makes header update
        /// </summary>
        public void HeaderUpdate()
        {
            if (OnHeaderUpdate != null)
            {
                OnHeaderUpdate();
            }
        }

        /// <summary>
        /// Initializes the restore wizard
        /// </summary>
        public void InitializeWizard()
        {
            // Index 0 is the login step, so its control must already be registered.
            CurrentControl.InitializeModel(this);
            if (OnDisplayPage != null)
            {
                OnDisplayPage();
            }
        }

        /// <summary>
        /// The engine reports the servers whose credentials are missing for these parameters, and
        /// one login dialog opens per server. Closing any dialog with a result other than OK stops
        /// the loop and blocks finishing. Engine errors are shown to the user and block finishing
        /// as well.
        /// </summary>
        private bool CheckCredentials(RestoreParameters parameters)
        {
            List<string> serverNames;
            try
            {
                serverNames = RestoreEngine.Instance.GetMissingCredentialsServerNames(parameters);
            }
            catch (Exception ex)
            {
                MetroMessage.Exception(ParentForm, ex);
                return false;
            }
            if (serverNames.Count == 0)
            {
                return true;
            }

            foreach (var serverName in serverNames)
            {
                using (ServerLoginForm form = new ServerLoginForm(serverName))
                {
                    if (form.ShowDialog(ParentForm) != DialogResult.OK)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckCurrentStep()
        {
            return m_currentStep >= 0 && m_currentStep < m_wizardSteps.Count;
        }

        private void GoToDatasourceSelction()
        {
            // Used when the name check fails, returning the user to the backup source page; no
            // page initialization runs.
            m_currentStep = m_wizardSteps.IndexOf(WizardStep.ChooseBackupSources);
            
            if (OnDisplayPage != null)
            {
                OnDisplayPage();
            }
        }

        private void InitializeWizardSteps()
        {
            m_currentStep = 0;

            // This order fixes the indexes GoNext relies on: 0 login, 1 backup sources, 2 point in
            // time; the skip in GoNext needs point in time right after backup sources.
            m_wizardSteps = new List<WizardStep>
                            {
                                WizardStep.Login,
                                WizardStep.ChooseBackupSources,
                                WizardStep.PointInTime
                            };
        }

        private bool ValidateCurrentStep()
        {
            if (!CheckCurrentStep())
            {
                return false;
            }

            // The page saves its inputs into the project first, so the checks below see the user's
            // latest choices.
            if (!CurrentControl.ValidateAndSaveData())
            {
                return false;
            }

            // Final checks run on the last page of this run: the backup source page when point in
            // time is off, otherwise the point-in-time page.
            switch (CurrentStep)
            {
                case WizardStep.Login:
                    return true;
                case WizardStep.ChooseBackupSources:
                    if (PointInTime)
                    {
                        return true;
                    }

                    return ValidateOnFinish();
                case WizardStep.PointInTime:
                    return ValidateOnFinish();

                default:
                    return true;
            }
        }

        private bool ValidateOnFinish()
        {
            string errorMessage;
            // A name clash or a failed check moves the wizard back to the backup source page
            // before returning false, and GoNext then leaves that index as it is.
            if (!Utilities.DatabaseNameIsUnique(Project.Session, Project.DatabaseName, out errorMessage))
            {
                MetroMessage.Warning(ParentForm, errorMessage, MessageBoxButtons.OK);
                GoToDatasourceSelction();
                return false;
            }

            try
            {
                // Parameters is assigned before the credential check, so it holds the new value
                // even when that check fails.
                Parameters = Utilities.CreateRestoreParameters(Project);
            }
            catch (IncorrectRestoreParametersException ex)
            {
                Logger.Exception(ex);
                MetroMessage.Warning(ParentForm,
                    Utilities.GetRestoreParamsExcpetionMessage(ex),
                    MessageBoxButtons.OK);
                return false;
            }

            if (!CheckCredentials(Parameters))
            {
                return false;
            }

            return true;
        }
    }
}
