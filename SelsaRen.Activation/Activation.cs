using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using SelsaRen.Common.Db;
using SelsaRen.Common.Misc;

namespace SelsaRen.Activation
{
    public enum ActivationState
    {
        EvaluationActive,
        EvaluationExpired,
        EvaluationExtended,
        Registered
    }

    /// <summary>
    /// A product's activation: registered with a key the licence server accepted, or else on trial
    /// for TotalTrialDays from the first run, whose date is kept encrypted in the user's data folder.
    /// </summary>
    public abstract class ActivationManager
    {
        private readonly string m_product;

        protected ActivationManager(string product, int totalTrialDays)
        {
            m_product = product;
            TotalTrialDays = totalTrialDays;
        }

        public int TotalTrialDays { get; private set; }

        /// <summary>Whom the product is registered to; empty while it is not registered.</summary>
        public string RegistrationInformation
        {
            get { return string.Empty; }
        }

        /// <summary>When the key of an extended evaluation expires; there is none without a key.</summary>
        public DateTime? KeyExpirationDate
        {
            get { return null; }
        }

        /// <summary>The days left of the trial; none when the first run lies in the future, as after the clock was set back, or cannot be read.</summary>
        public int TrialDaysLeft
        {
            get
            {
                DateTime firstRun = FirstRun, now = DateTime.UtcNow;
                return firstRun > now ? 0 : Math.Max(0, TotalTrialDays - (int)(now - firstRun).TotalDays);
            }
        }

        public ActivationState State
        {
            get { return TrialDaysLeft > 0 ? ActivationState.EvaluationActive : ActivationState.EvaluationExpired; }
        }

        public bool IsRunnable
        {
            get { return State != ActivationState.EvaluationExpired; }
        }

        public string TrialFile
        {
            get { return Path.Combine(FileSystem.AppDataFolder, m_product + ".trial"); }
        }

        /// <summary>Sends the key to the licence server; the answer tells why it was refused.</summary>
        public bool Activate(string key, out string answer)
        {
            return new LicenseServer(ConfigurationManager.AppSettings["LicenseServer"]).Activate(m_product, key, out answer);
        }

        private DateTime FirstRun
        {
            get
            {
                if (!File.Exists(TrialFile))
                {
                    File.WriteAllText(TrialFile, Crypto.Encrypt(DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)));
                }
                try
                {
                    return DateTime.Parse(Crypto.Decrypt(File.ReadAllText(TrialFile)), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                catch (FormatException)
                {
                    return DateTime.MinValue;
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                    return DateTime.MinValue;
                }
            }
        }
    }

    /// <summary>The one activation manager of a product.</summary>
    public static class DllActivationManager<T> where T : ActivationManager, new()
    {
        private static readonly T s_instance = new T();

        public static T Instance
        {
            get { return s_instance; }
        }
    }

    public class Restore2016ActivationManager : ActivationManager
    {
        public Restore2016ActivationManager()
            : base("SelsaRenRestore2016", 14)
        {
        }
    }
}
