using SelsaRen.Restore.Classes;

namespace SelsaRen.Restore.Controls
{
    /// <summary>A step of the wizard: it shows the model's project and saves what the user chose back into it.</summary>
    public class WizardBase : DevExpress.XtraEditors.XtraUserControl
    {
        public WizardModel Model { get; private set; }

        public virtual string HeaderText
        {
            get { return string.Empty; }
        }

        public virtual bool ShowNext
        {
            get { return true; }
        }

        /// <summary>Takes the model and shows the step anew.</summary>
        public void InitializeModel(WizardModel model)
        {
            Model = model;
            Initialize();
        }

        /// <summary>Checks the step's values and saves them in the project; false keeps the wizard on the step.</summary>
        public virtual bool ValidateAndSaveData()
        {
            return true;
        }

        protected virtual void Initialize()
        {
        }
    }
}
