/*
 * Holds a user name and password for one server. It is serializable, so it crosses remoting by
 * value and can be stored by Utility.SaveServerCredentials.
 */
using System;

namespace SelsaRen.Restore.Communication
{
    [Serializable]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class ServerCredentials
    {
        public ServerCredentials(string server, string username, string password)
        {
            Server = server;
            Username = username;
            Password = password;
        }

        /// <summary>
        /// Copies the three strings; creds must not be null.
        /// </summary>
        public ServerCredentials(ServerCredentials creds)
        {
            this.Server = creds.Server;
            this.Username = creds.Username;
            this.Password = creds.Password;
        }

        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
