using System;
using SelsaRen.Common.Logging;
using SelsaRen.Log;

namespace SelsaRen.Restore
{
    /// <summary>
    /// Configures common logging libraries for internal use.
    /// </summary>
    public static class CommonLoggingConfig
    {
        public static void InterceptCommonLogging()
        {
            // Ensure that the enum values of the logging levels are the same.
            if (!EnforceCommonAndEngineLoggingLevelEquality())
            {
                // Equal enum values are a precondition for the direct cast in
                // ConvertFromCommonToEngineLoggingLevel, so a mismatch stops setup.
                throw new LogException("Internal error (30): Please contact support department at support@vendor.example");
            }

            // Set the common library logger to the highest possible level
            // to avoid duplicate checking.
            Logger.Level = (LoggingLevel)Int32.MaxValue;

            // Subtract any existing duplicate message intercepting routines.
            Logger.MessageLogged -= LoggerMessageLogged;
            Logger.MessageLogged += LoggerMessageLogged;
        }

        private static SelsaRen.Log.LogMessageLevel ConvertFromCommonToEngineLoggingLevel(LoggingLevel level)
        {
            // The common library's None level has no direct engine counterpart; map it explicitly.
            if(level == LoggingLevel.None)
            {
                return SelsaRen.Log.LogMessageLevel.None;
            }
            // Every level other than None is cast by its numeric value, which the equality check
            // at setup makes correct.
            return (SelsaRen.Log.LogMessageLevel)level;
        }

        private static bool CommonAndEngineLoggingLevelEquals(LoggingLevel commonLevel, SelsaRen.Log.LogMessageLevel engineLevel)
        {
            // Levels are compared only by their numeric values, not by name.
            return ((int)commonLevel == (int)engineLevel);
        }

        private static bool EnforceCommonAndEngineLoggingLevelEquality()
        {
            return CommonAndEngineLoggingLevelEquals(LoggingLevel.Critical, SelsaRen.Log.LogMessageLevel.Critical) &&
                CommonAndEngineLoggingLevelEquals(LoggingLevel.Failure, SelsaRen.Log.LogMessageLevel.Failure) &&
                CommonAndEngineLoggingLevelEquals(LoggingLevel.Error, SelsaRen.Log.LogMessageLevel.Error) &&
                CommonAndEngineLoggingLevelEquals(LoggingLevel.Warning, SelsaRen.Log.LogMessageLevel.Warning) &&
                CommonAndEngineLoggingLevelEquals(LoggingLevel.Information, SelsaRen.Log.LogMessageLevel.Information) &&
                CommonAndEngineLoggingLevelEquals(LoggingLevel.Debug, SelsaRen.Log.LogMessageLevel.Debug);
        }

        private static void LoggerMessageLogged(LoggingLevel level, string message)
        {
            Log.CoreEngineer.Log.Message(ConvertFromCommonToEngineLoggingLevel(level), message);
        }
    }
}
