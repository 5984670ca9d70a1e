/*
 * Test helpers that give each test its own temporary folder and write backup files into it in a
 * line-based text format. WriteBackup starts the file with a format line, then writes each
 * BackupSet as a [backupset] section of key = value lines, followed by one data-file line and one
 * log-file line. The assembly attribute turns off parallel test runs, so tests that share
 * singletons and fixed file paths never overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelsaRen.Tests
{
    /// <summary>One backup set in the stand-in backup format.</summary>
    public class BackupSet
    {
        public uint Position = 1;
        public string Server = "SQL01";
        public string Database = "Sales";
        public string Type = "Database";
        public DateTime Start;
        public DateTime End;
        public Guid SetGuid = Guid.NewGuid();
        public Guid MediaSet = Guid.NewGuid();
        public int FamilyCount = 1;
        public int FamilySequence = 1;
        public short Version = 782;

        public BackupSet(string type, DateTime start)
        {
            Type = type;
            Start = start;
            // The end is always five minutes after the start: a start of 08:00 ends at 08:05.
            End = start.AddMinutes(5);
        }
    }

    /// <summary>A temporary folder that tests write backup files and restored files into.</summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            // A new GUID in N form (32 hex digits) gives every folder its own name.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "selsaren-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        /// <summary>Writes the sets into one stand-in backup file and returns its path.</summary>
        public string WriteBackup(string name, params BackupSet[] sets)
        {
            var text = new StringBuilder("SELSAREN-BACKUP 1\n");
            foreach (var set in sets)
            {
                text.Append("[backupset]\n");
                // The invariant culture and the s format write sortable times such as
                // 2020-01-05T08:00:00, whatever the machine's culture.
                text.AppendFormat(CultureInfo.InvariantCulture,
                    "position = {0}\nserver = {1}\ndatabase = {2}\ntype = {3}\nstart = {4:s}\nend = {5:s}\nbackupsetguid = {6}\nmediasetid = {7}\nfamilycount = {8}\nfamilysequence = {9}\nversion = {10}\n",
                    set.Position, set.Server, set.Database, set.Type, set.Start, set.End, set.SetGuid, set.MediaSet,
                    set.FamilyCount, set.FamilySequence, set.Version);
                // Each set lists a data file (D, 104857600 bytes) with its database's name and a
                // log file (L, 10485760 bytes) with _log added.
                text.AppendFormat("file = {0} D 104857600\nfile = {0}_log L 10485760\n", set.Database);
            }
            System.IO.File.WriteAllText(File(name), text.ToString());
            return File(name);
        }

        public void Dispose()
        {
            try
            {
                // An IOException, such as a file that is still open, leaves the folder behind
                // instead of failing the test.
                Directory.Delete(Path, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
