using System;

namespace SelsaRen.Common.Cli
{
    /// <summary>A failure of a console command, with the exit code it ends the program with.</summary>
    public class CliException : Exception
    {
        public CliException(int exitCode, string message)
            : base(message)
        {
            ExitCode = exitCode;
        }

        public int ExitCode { get; private set; }
    }
}
