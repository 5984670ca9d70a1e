/*
 * Carries the SQL Server connection settings that client and service pass through remoting.
 * Utility.CreateConnectionProperties turns it into ConnectionProperties and copies Username and
 * Password only when NtAuthentication is false.
 */
using System;

namespace SelsaRen.Restore.Communication
{
    [Serializable]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ConnectionInfo : MarshalByRefObject
    {
        public ConnectionInfo()
        {
        }

        public bool CaseSensitive { get; set; }
        public bool DisableSerialization { get; set; }
        public bool NtAuthentication { get; set; }
        public string AdditionalOptions { get; set; }
        public string Application { get; set; }
        public string Database { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// A null lease means the remoted instance never expires while it is referenced.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
