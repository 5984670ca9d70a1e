// Stand-in for SQL Server: starts the TDS server on the loopback port given by its settings
// (SqlServer.exe.config) or its arguments, and runs until it is stopped.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        /// <summary>Arguments: --port N, --data FOLDER, --logins "name=password;...", --version 12.0.2000.8</summary>
        public static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in ConfigurationManager.AppSettings)
            {
                settings[key] = ConfigurationManager.AppSettings[key];
            }
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                settings[args[i].TrimStart('-')] = args[i + 1];
            }

            var catalog = new Catalog(Path.GetFullPath(settings["data"]), settings["version"]);
            using (var server = new TdsServer(int.Parse(settings["port"]), ParseLogins(settings["logins"]), catalog))
            {
                server.Start();
                Console.WriteLine("SQL Server stand-in {0} listening on 127.0.0.1,{1}", catalog.ProductVersion, server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public static Dictionary<string, string> ParseLogins(string logins)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var login in logins.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int separator = login.IndexOf('=');
                result[login.Substring(0, separator)] = login.Substring(separator + 1);
            }
            return result;
        }
    }
}
