using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.UpdaterService
{
    /// <summary>
    /// Compares the product's version with the latest one, which the update server publishes in a
    /// version file: its first line is the version, its second the address to download it from. The
    /// setting UpdateVersionFile of the program's configuration points at that file.
    /// </summary>
    public static class AutoUpdater
    {
        private static System.Threading.Timer s_startTimer;

        /// <summary>The newer version and its download address, or null when the product is up to date.</summary>
        public static Tuple<Version, string> FindNewerVersion()
        {
            var lines = File.ReadAllLines(ConfigurationManager.AppSettings["UpdateVersionFile"]);
            var latest = Version.Parse(lines[0].Trim());
            return latest > ProductInfo.Instance.Version ? Tuple.Create(latest, lines.Length > 1 ? lines[1].Trim() : string.Empty) : null;
        }

        /// <summary>Checks once, after the delay, and tells the user only of a newer version.</summary>
        public static void CheckForUpdatesAtStart(int delay)
        {
            s_startTimer = new System.Threading.Timer(state =>
            {
                try
                {
                    var newer = FindNewerVersion();
                    if (newer != null)
                    {
                        Announce(null, newer);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Warning("The update check failed: {0}", exception.Message);
                }
            }, null, delay, Timeout.Infinite);
        }

        /// <summary>Checks now and tells the user the result.</summary>
        public static void CheckForUpdates(IWin32Window owner)
        {
            Tuple<Version, string> newer;
            try
            {
                newer = FindNewerVersion();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(owner, "The update server cannot be reached: " + exception.Message, MessageBoxButtons.OK);
                return;
            }

            if (newer == null)
            {
                MetroMessage.Information(owner, string.Format("{0} {1} is the latest version.", ProductInfo.Instance.ProductName, ProductInfo.Instance.FormatVersion));
                return;
            }
            Announce(owner, newer);
        }

        private static void Announce(IWin32Window owner, Tuple<Version, string> newer)
        {
            MetroMessage.Information(owner, string.Format("{0} {1} is available; you have {2}. Download it from {3}",
                ProductInfo.Instance.ProductName, newer.Item1.ToString(3), ProductInfo.Instance.FormatVersion, newer.Item2));
        }
    }
}
