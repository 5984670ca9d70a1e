/*
 * Describes the Windows service registration that the installer run from Program applies: one
 * service process running under LocalSystem, and one service named SelsaRenRestoreService, shown
 * as SelsaRen Restore Service and started automatically.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SelsaRen.Restore.Service
{
    /// <summary>
    /// RunInstaller(true) is what lets ManagedInstallerClass.InstallHelper find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class RestoreInstaller : Installer
    {
        private IContainer components;

        public RestoreInstaller()
        {
            InitializeComponent();

            ServiceProcessInstaller processInstaller = new ServiceProcessInstaller();
            ServiceInstaller serviceInstaller = new ServiceInstaller();

            //set the privileges
            processInstaller.Account = ServiceAccount.LocalSystem;

            serviceInstaller.DisplayName = "SelsaRen Restore Service";
            // Program looks the service up by this same name.
            serviceInstaller.ServiceName = "SelsaRenRestoreService";
            serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(processInstaller);
            Installers.Add(serviceInstaller);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
         
        }
    }
}
