using System;

namespace SelsaRen.Common.Db
{
    /// <summary>What a connection to a SQL Server needs: the server, the database and the credentials.</summary>
    public interface IDatabaseInfo
    {
        string ServerName { get; }
        string DatabaseName { get; }
        bool TrustedConnection { get; }
        string Login { get; }
        string Password { get; }
    }

    /// <summary>The connection the user chose; it is kept in the options with XmlSerializer.</summary>
    [Serializable]
    public class CurrentSession : IDatabaseInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public bool TrustedConnection { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string ApplicationName { get; set; }

        /// <summary>Whether the password is kept, encrypted, when the session is saved.</summary>
        public bool StoreEncryptedPassword { get; set; }

        /// <summary>Makes this session a copy of the given one.</summary>
        public void Clone(CurrentSession source)
        {
            ServerName = source.ServerName;
            DatabaseName = source.DatabaseName;
            TrustedConnection = source.TrustedConnection;
            Login = source.Login;
            Password = source.Password;
            ApplicationName = source.ApplicationName;
            StoreEncryptedPassword = source.StoreEncryptedPassword;
        }
    }
}
