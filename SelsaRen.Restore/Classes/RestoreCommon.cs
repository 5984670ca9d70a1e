/*
 * Holds the support helpers of the restore client: building a connection description from a
 * session, installing the restore service, and sending logs. Sending logs zips the client log
 * folder and the service's log folder into one archive in the app data folder. It then tries to
 * mail the archive through a MAPI compose window when a mail client's COM class is registered and
 * the archive is under the size limit. Otherwise it shows the archive path and support address,
 * and opens both folders once the user confirms. Installing the service runs its executable with
 * an install switch, elevated when the user is not an administrator.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using SelsaRen.Common.Misc;
using SelsaRen.Common.Db;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Restore.Communication;
using SelsaRen.Restore.Properties;
using SelsaRen.Common.Win32.Mapi2;
using SelsaRen.Common.Compress.Zip;

namespace SelsaRen.Restore.Classes
{
    public class RestoreCommon
    {
        public const string SEND_LOGS_EMAIL = "bugs@vendor.example";
        private const string LOGS_FILENAME = "MisaTiaLogs.zip";
        /// <summary>
        /// Archives at or above this many bytes (20 × 1024 × 1024 = 20,971,520) skip the mail
        /// attempt and go straight to the manual path in SendLogs.
        /// </summary>
        private const long MAIL_SIZE_LIMIT = 20 * 1024 * 1024; //20 MB

        /// <summary>
        /// Copies the session's server, database, authentication mode and credentials into a fresh
        /// ConnectionInfo; the application name comes from the GUI resources and names are matched
        /// case-insensitively.
        /// </summary>
        public static ConnectionInfo CreateConnectionInfo(CurrentSession session)
        {
            ConnectionInfo info = new ConnectionInfo();
            info.Server = session.ServerName;
            info.Database = session.DatabaseName;
            info.Application = GuiStrings.ConnectionApplicationName;
            info.CaseSensitive = false;
            info.NtAuthentication = session.TrustedConnection;
            info.Username = session.Login;
            info.Password = session.Password;

            return info;
        }

        public static void SendLogs(IWin32Window owner)
        {
            string serviceLogsPath = String.Format(
                CultureInfo.InvariantCulture,
                @"{0}\SelsaRen\SelsaRenRestore\LOG",
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
            // ZipLogs returns null when the old archive cannot be deleted; fileSize then stays 0,
            // so no mail or prompt is tried and both log folders are simply opened.
            string logsZipPath = ZipLogs(Logger.LogFolder, serviceLogsPath);
            long fileSize = 0;
            if (!string.IsNullOrEmpty(logsZipPath))
            {
                fileSize = new FileInfo(logsZipPath).Length;
            }

            // Every non-empty archive starts on the manual path; only a successful mail attempt
            // below clears it.
            bool manualMailSend = fileSize > 0;
            bool openFolder = true;
            
            // The && chain short-circuits, so the COM lookup and the mail window run only for a
            // non-empty archive under the limit; a true result from SendLogMail means no prompt
            // and no folders opened.
            if (fileSize > 0 && fileSize < MAIL_SIZE_LIMIT && IsOutlookInstalled() && SendLogMail(logsZipPath, owner))
            {
                openFolder = false;
                manualMailSend = false;
            }

            // Manual path: the warning shows the archive path and support address, and anything
            // but OK leaves the folders closed. Example: a 25 MB archive skips mailing, shows this
            // prompt, and on OK opens both folders.
            if (manualMailSend &&
                MetroMessage.Warning(
                    owner, 
                    string.Format(GuiStrings.SendLogsInfoMessage, logsZipPath, RestoreCommon.SEND_LOGS_EMAIL), 
                    MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                openFolder = false;
            }

            if (openFolder)
            {
                try
                {
                    // If the client folder cannot be opened, the exception also skips opening the
                    // service folder.
                    Process.Start(Logger.LogFolder);
                    Process.Start(serviceLogsPath);
                }
                catch (System.ComponentModel.Win32Exception e)
                {
                    // A runtime that cannot open folders with the desktop's shell (Mono without one) leaves them closed.
                    Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Runs the service executable that sits beside this program with --install, waits for it
        /// to exit, and reports success only for exit code 0; any failure to start it, including
        /// the user declining the elevation prompt, yields false.
        /// </summary>
        public static bool StartRestoreService()
        {
            ProcessStartInfo info = new ProcessStartInfo();

            // Shell execution is required for the "runas" verb set below to take effect.
            info.UseShellExecute = true;
            info.WorkingDirectory = Environment.CurrentDirectory;
            info.FileName = Path.GetDirectoryName(Application.ExecutablePath) + "\\SelsaRen.Restore.Service.exe";
            info.Arguments = String.Format(CultureInfo.InvariantCulture, "--install");
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.CreateNoWindow = true;

            if (ElevationNeeded())
            {
                info.Verb = "runas";
            }

            try
            {
                Process p = Process.Start(info);
                p.WaitForExit();
                return p.ExitCode == 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Elevation is requested only on Windows major version 6 or higher (Vista onward) when the
        /// current identity is not in the Administrators role; under UAC a non-elevated
        /// administrator token also reports false here, so it is elevated too.
        /// </summary>
        private static bool ElevationNeeded()
        {
            //Windows XP treats elevation as NOP
            if (Environment.OSVersion.Version.Major < 6)
            {
                return false;
            }

            return !new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(
                WindowsBuiltInRole.Administrator);
        }


        #region Send Logs
        /// <summary>
        /// Tries the version-independent ProgID first; if that is absent, it scans the current
        /// user's Office registry key for the highest numeric subkey name and tries the versioned
        /// ProgID for it. Returns true when either lookup finds a registered COM type.
        /// </summary>
        private static bool IsOutlookInstalled()
        {
            Type type;
            try
            {
                type = Type.GetTypeFromProgID("Outlook.Application", false);
            }
            catch (NotImplementedException)
            {
                // A runtime without COM (Mono) has no Outlook to send the mail with.
                return false;
            }
            if (type == null)
            {
                using (var k =
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office", false))
                {
                    if (k != null)
                    {
                        double maxVersion = 0;
                        double trialVersion = 0;
                        var versions = k.GetSubKeyNames();
                        // Subkey names that do not parse as numbers are ignored. Example, where
                        // '.' is the decimal separator: subkeys "15.0", "16.0" and "Common" give
                        // maxVersion 16 and the ProgID "Outlook.Application.16".
                        for (int i = 0; i < versions.Length; i++)
                        {
                            trialVersion = 0;
                            if (double.TryParse(versions[i], out trialVersion))
                            {
                                if (trialVersion > maxVersion)
                                {
                                    maxVersion = trialVersion;
                                }
                            }
                        }

                        // Zero means no numeric subkey was found, so no versioned lookup is made
                        // and type stays null.
                        if (maxVersion != 0)
                        {
                            type = Type.GetTypeFromProgID("Outlook.Application." + maxVersion.ToString(CultureInfo.InvariantCulture).Replace(",", "."), false);
                        }
                    }
                }
            }

            return type != null;
        }

        /// <summary>
        /// Opens the mail client's compose window with the archive attached, addressed to the
        /// support mailbox. The subject is the product name and version, plus a marker in
        /// support-only mode. Any result code other than the three accepted ones returns false,
        /// which sends SendLogs down the manual path.
        /// </summary>
        private static bool SendLogMail(string logsZipPath, IWin32Window owner)
        {
            Mapi2 mapi = new Mapi2();
            mapi.AddRecipientTo(SEND_LOGS_EMAIL);
            mapi.AddAttachment(logsZipPath);

            string mailSubject = String.Format("{0} {1} Logs {2}",
                ProductInfo.Instance.ProductName,
                ProductInfo.Instance.FormatVersion,
                RestoreOptions.Instance.SupportOnlyMode ? "(service unavailable)" : string.Empty);

            var mailResult = mapi.SendMailPopup(mailSubject, string.Empty, owner);
            return 
                mailResult == 0x0 
                || mailResult == 0x1 
                || mailResult == 0x3; //success|user_selected_cancel|logon_failed_use_default_profile
        }

        /// <summary>
        /// Each file becomes one entry named by its file name alone, without its folder. Files that
        /// are locked or unreadable are skipped and the rest are still zipped.
        /// </summary>
        private static void ZipFolder(ZipOutputStream zos, string[] fileList)
        {
            foreach (var file in fileList)
            {
                try
                {
                    using (FileStream fs = File.Open(file, 
                        FileMode.Open, 
                        FileAccess.Read))
                    {
                        // The whole file is buffered in memory and then written as a single entry.
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, (int)fs.Length);

                        ZipEntry zeOut = new ZipEntry(Path.GetFileName(file));
                        zos.PutNextEntry(zeOut);
                        zos.Write(buffer, 0, buffer.Length);
                        zos.CloseEntry();
                    }
                }
                catch (IOException)
                {
                    continue;
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Rebuilds the archive at one fixed path in the app data folder. The old archive is
        /// deleted first; a missing file is not an error, and null is returned if it cannot be
        /// removed. Listing the client folder is not guarded, so that folder must exist; the
        /// service folder is optional.
        /// </summary>
        private static string ZipLogs(string clientLogsPath, string serviceLogsPath)
        {
            string zipFileName = Path.Combine(FileSystem.AppDataFolder, LOGS_FILENAME);

            try
            {
                File.Delete(zipFileName);
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }

            // Because the file was just deleted, OpenOrCreate starts from an empty file.
            ZipOutputStream zos = new ZipOutputStream(new FileStream(
                zipFileName, FileMode.OpenOrCreate, FileAccess.Write));

            string defaultDir = Directory.GetCurrentDirectory();
            try
            {
                zos.SetLevel(5);

                // For Client logs folder
                ZipFolder(zos, Directory.GetFiles(clientLogsPath));

                // For Service logs folder; a service that has never run has none yet
                if (Directory.Exists(serviceLogsPath))
                {
                    ZipFolder(zos, Directory.GetFiles(serviceLogsPath));
                }

                // Finish writes the archive's closing directory. Close in finally releases the
                // file even when listing a folder throws, and that exception then propagates to
                // SendLogs.
                zos.Finish();
            }
            finally
            {
                zos.Close();
            }
            // Restores the working directory captured before zipping; this line is not reached
            // when zipping throws.
            Directory.SetCurrentDirectory(defaultDir);

            return zipFileName;
        } 
        #endregion

    }
}
