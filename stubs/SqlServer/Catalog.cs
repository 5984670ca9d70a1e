// Stand-in for SQL Server's catalog: the databases with their state and their physical files,
// kept in a file in the stand-in's data folder so that a restart keeps them. It runs the
// statements that the project sends: the server's version, the list of databases, a database's
// files, RESTORE (with its "N percent processed." messages) and DROP DATABASE. Anything else, and
// any clash, is an error of severity 16, as SQL Server would report it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class Catalog
    {
        private const string Online = "ONLINE";
        private const string Restoring = "RESTORING";
        private const string CatalogFileName = "catalog.txt";

        private static readonly RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        /// <summary>
        /// These patterns match only this exact wording with single spaces, case aside; SQL Server
        /// also accepts other spacing and equivalent forms, which end in error 102 here.
        /// </summary>
        private static readonly Regex VersionQuery = new Regex(@"^SELECT SERVERPROPERTY\('ProductVersion'\)$", Options);
        private static readonly Regex DatabasesQuery = new Regex(@"^SELECT name FROM sys\.databases$", Options);
        private static readonly Regex FilesQuery = new Regex(@"^SELECT physical_name FROM sys\.master_files WHERE database_id = DB_ID\((@\w+)\)$", Options);
        private static readonly Regex Restore = new Regex(
            @"^RESTORE (?<kind>DATABASE|LOG) (?<name>\[(?:[^\]]|\]\])+\])(?: FROM (?<disk>DISK = N'(?:[^']|'')*')(?:, (?<disk>DISK = N'(?:[^']|'')*'))*)? WITH (?<options>.*)$", Options);
        private static readonly Regex Move = new Regex(@"^MOVE N'(?:[^']|'')*' TO N'(?<path>(?:[^']|'')*)'$", Options);
        private static readonly Regex Drop = new Regex(@"^DROP DATABASE (?<name>\[(?:[^\]]|\]\])+\])$", Options);

        private readonly object m_lock = new object();
        private readonly string m_file;
        private readonly Dictionary<string, Entry> m_databases = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);

        private class Entry
        {
            public string Name;
            public string State;
            public List<string> Files = new List<string>();
        }

        public Catalog(string dataFolder, string productVersion)
        {
            ProductVersion = productVersion;
            Directory.CreateDirectory(dataFolder);
            m_file = Path.Combine(dataFolder, CatalogFileName);

            foreach (var system in new[] { "master", "model", "msdb", "tempdb" })
            {
                var entry = new Entry { Name = system, State = Online };
                entry.Files.Add(Path.Combine(dataFolder, system + ".mdf"));
                entry.Files.Add(Path.Combine(dataFolder, system + "_log.ldf"));
                m_databases[system] = entry;
            }
            if (File.Exists(m_file))
            {
                foreach (var line in File.ReadAllLines(m_file))
                {
                    var fields = line.Split('\t');
                    m_databases[fields[0]] = new Entry { Name = fields[0], State = fields[1], Files = fields.Skip(2).ToList() };
                }
            }
        }

        public string ProductVersion { get; private set; }

        public bool Exists(string name)
        {
            lock (m_lock)
            {
                return m_databases.ContainsKey(name);
            }
        }

        public void Execute(string statement, IDictionary<string, string> parameters, Session session, TokenWriter reply)
        {
            statement = statement.Trim().TrimEnd(';');
            Match match;
            if (VersionQuery.IsMatch(statement))
            {
                reply.Rows(new[] { "" }, new[] { new[] { ProductVersion } });
            }
            else if (DatabasesQuery.IsMatch(statement))
            {
                lock (m_lock)
                {
                    reply.Rows(new[] { "name" }, m_databases.Values.Select(entry => new[] { entry.Name }).ToList());
                }
            }
            else if ((match = FilesQuery.Match(statement)).Success)
            {
                string name;
                // A parameter the client did not send gives no rows here, while SQL Server fails
                // with error 137 instead.
                parameters.TryGetValue(match.Groups[1].Value, out name);
                lock (m_lock)
                {
                    Entry entry;
                    var files = name != null && m_databases.TryGetValue(name, out entry) ? entry.Files : new List<string>();
                    reply.Rows(new[] { "physical_name" }, files.Select(file => new[] { file }).ToList());
                }
            }
            else if ((match = Restore.Match(statement)).Success)
            {
                RunRestore(match, reply);
            }
            else if ((match = Drop.Match(statement)).Success)
            {
                string name = Unquote(match.Groups["name"].Value);
                lock (m_lock)
                {
                    // Only the catalog entry goes and the files stay on disk, unlike SQL Server,
                    // which deletes the dropped database's files.
                    if (m_databases.Remove(name))
                    {
                        Save();
                        reply.Done(0, 0);
                    }
                    else
                    {
                        Fail(reply, 3701, string.Format("Cannot drop the database '{0}', because it does not exist or you do not have permission.", name));
                    }
                }
            }
            else
            {
                Fail(reply, 102, "Incorrect syntax: the SQL Server stand-in does not run this statement: " + statement);
            }
        }

        private void RunRestore(Match match, TokenWriter reply)
        {
            string name = Unquote(match.Groups["name"].Value);
            var disks = match.Groups["disk"].Captures.Cast<Capture>().Select(c => Unquote(c.Value.Substring("DISK = N".Length))).ToList();
            var options = match.Groups["options"].Value.Split(',').Select(option => option.Trim()).ToList();
            var moves = options.Select(option => Move.Match(option)).Where(m => m.Success).Select(m => Unquote("'" + m.Groups["path"].Value + "'")).ToList();
            bool recover = !options.Any(option => option.Equals("NORECOVERY", StringComparison.OrdinalIgnoreCase));
            int stats = options.Where(option => option.StartsWith("STATS", StringComparison.OrdinalIgnoreCase))
                .Select(option => int.Parse(option.Split('=')[1].Trim(), CultureInfo.InvariantCulture)).DefaultIfEmpty(0).First();

            // Backups are only checked to exist; unlike SQL Server, nothing is read from them, so
            // FILE and the MOVE logical names go unchecked and STOPAT is ignored.
            string missing = disks.FirstOrDefault(disk => !File.Exists(disk));
            if (missing != null)
            {
                Fail(reply, 3201, string.Format("Cannot open backup device '{0}'. Operating system error 2(The system cannot find the file specified.).", missing));
                return;
            }

            lock (m_lock)
            {
                Entry entry;
                bool exists = m_databases.TryGetValue(name, out entry);
                // Unlike SQL Server, any statement with disks and MOVE creates the database,
                // RESTORE LOG included, and a full restore without MOVE fails with 3117.
                if (disks.Count > 0 && moves.Count > 0)
                {
                    if (exists)
                    {
                        Fail(reply, 1801, string.Format("Database '{0}' already exists. Choose a different database name.", name));
                        return;
                    }
                    // Only the paths are recorded here, while SQL Server would create these files.
                    entry = new Entry { Name = name, State = Restoring, Files = moves };
                    m_databases[name] = entry;
                }
                else if (!exists || entry.State != Restoring)
                {
                    Fail(reply, 3117, string.Format("The log or differential backup cannot be restored because no files are ready to rollforward for database '{0}'.", name));
                    return;
                }
                if (recover)
                {
                    entry.State = Online;
                }
                Save();
            }

            if (disks.Count > 0)
            {
                // Progress messages come on a fixed 20 ms timer after the catalog is already
                // updated, not as data is copied.
                for (int percent = stats; stats > 0 && percent <= 100; percent += stats)
                {
                    Thread.Sleep(20);
                    reply.Info(3211, string.Format(CultureInfo.InvariantCulture, "{0} percent processed.", percent));
                    reply.Flush(false);
                }
            }
            reply.Info(3014, string.Format("RESTORE {0} successfully processed the backup of database '{1}'.", match.Groups["kind"].Value.ToUpperInvariant(), name));
            reply.Done(0, 0);
        }

        private static void Fail(TokenWriter reply, int number, string message)
        {
            reply.Error(number, 16, message);
            reply.Done(0x0002, 0);
        }

        private static string Unquote(string quoted)
        {
            return quoted[0] == '['
                ? quoted.Substring(1, quoted.Length - 2).Replace("]]", "]")
                : quoted.Substring(1, quoted.Length - 2).Replace("''", "'");
        }

        private void Save()
        {
            File.WriteAllLines(m_file, m_databases.Values.Where(entry => !IsSystem(entry.Name))
                .Select(entry => entry.Name + "\t" + entry.State + "\t" + string.Join("\t", entry.Files)));
        }

        private static bool IsSystem(string name)
        {
            return new[] { "master", "model", "msdb", "tempdb" }.Contains(name, StringComparer.OrdinalIgnoreCase);
        }
    }
}
