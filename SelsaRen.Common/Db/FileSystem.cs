using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SelsaRen.Common.Db
{
    /// <summary>The folders and files the client keeps its data in.</summary>
    public static class FileSystem
    {
        /// <summary>The user's data folder of the product; it is made when first asked for.</summary>
        public static string AppDataFolder
        {
            get
            {
                return Directory.CreateDirectory(Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelsaRen", "SelsaRenRestore")).FullName;
            }
        }

        /// <summary>The encrypted file of the databases taken offline.</summary>
        public static string HistoryConfigurationName
        {
            get { return Path.Combine(AppDataFolder, "History.cfg"); }
        }

        /// <summary>The folder restored databases go to unless the user picks another; it is made when first asked for.</summary>
        public static string DefultRestorePath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppDataFolder, "Databases")).FullName; }
        }

        /// <summary>Lets every account, SQL Server's among them, use the files in the folder.</summary>
        public static void AddFolderSecurity(string path)
        {
            if (Path.DirectorySeparatorChar == '\\')
            {
                var security = Directory.GetAccessControl(path);
                security.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                    FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                Directory.SetAccessControl(path, security);
            }
            else if (chmod(path, Convert.ToInt32("777", 8)) != 0)
            {
                throw new UnauthorizedAccessException("Cannot open the folder to every account: " + path);
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int chmod(string path, int mode);
    }
}
