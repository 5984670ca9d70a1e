using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace SelsaRen.Restore
{
    /// <summary>
    /// Implements the Restore configuration.
    /// </summary>
    public class Config: SelsaRen.Log.CoreConfig
    {
        /// <summary>
        /// Initializes an instance of the Config.
        /// </summary>
        static Config()
        {
            // The static constructor runs once per AppDomain before first use of Config, so
            // logging interception is set up once.
            Initialize();
        }

        /// <summary>
        /// Configures the logging module by recieving the desired configuration.
        /// </summary>
        /// <param name="config">A configuration which is going to be applied.</param>
        /// <remarks>Logging in background is the only supported logging mode in Restore i.e. configuration
        /// with logInBackground = false is not supported.</remarks>
        public static void ConfigureLogging(LoggingConfiguration config)
        {
            // Only background logging is accepted; config must not be null, or reading its field
            // throws NullReferenceException.
            if (!config.logInBackground)
            {
                throw new System.ArgumentException(@"Restore doesn't support foreground logging. Set ""logInBackground"" to true.");
            }
            // Validation happens first so an unsupported configuration never reaches the base
            // configuration.
            SelsaRen.Log.CoreConfig.ConfigureLogging(config);
        }

        /// <summary>
        /// Initializes the config by applying all neccessary transformations. 
        /// </summary>
        /// <remarks>Accessing this routine more than once doesn't have any effect.</remarks>
        private static void Initialize()
        {
            CommonLoggingConfig.InterceptCommonLogging();
        }
    }
}
