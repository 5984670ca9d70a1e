/*
 * Converts ConnectionInfo into ConnectionProperties and stores lists of restored databases and
 * server credentials in encrypted files. The Save methods serialize a List with BinaryFormatter
 * through a CryptoStream, and the Load methods reverse this with the same setup from
 * GetCryptoAlgorithm, whose fixed key and IV let a later run read a file written earlier.
 * LoadConfiguration goes through TypeConverter, so lists saved under other assembly-qualified type
 * names still bind. Missing files load as null, and any other load failure becomes
 * ConfigurationException.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using SelsaRen.Log.Database;
using SelsaRen.Common.Logging;
using System.Reflection;
using System.Runtime.Serialization;

namespace SelsaRen.Restore.Communication
{
    public static class Utility
    {
        /// <summary>
        /// 32 bytes, matching the 256-bit KeySize set in GetCryptoAlgorithm.
        /// </summary>
        private static readonly byte[] s_encryptionKey = { 
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };
        /// <summary>
        /// 16 bytes, one block at the 128-bit block size, and the same for every file.
        /// </summary>
        private static readonly byte[] s_fixedInitializationVector = { 
                0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x30, 0x31, 0x32, 0x33, 0x34, 0x35
        };

        /// <summary>
        /// disableSerialization is always true. User and password are copied only for SQL
        /// authentication; with NtAuthentication they keep whatever ConnectionProperties starts
        /// with.
        /// </summary>
        public static ConnectionProperties CreateConnectionProperties(ConnectionInfo connectionInfo)
        {
            var connectionProperties = new ConnectionProperties();
            connectionProperties.server = connectionInfo.Server;
            connectionProperties.database = connectionInfo.Database;
            connectionProperties.ntAuthentication = connectionInfo.NtAuthentication;
            connectionProperties.application = connectionInfo.Application;
            connectionProperties.additionalOptions = connectionInfo.AdditionalOptions;
            connectionProperties.caseSensitive = connectionInfo.CaseSensitive;
            connectionProperties.disableSerialization = true;

            if (!connectionProperties.ntAuthentication)
            {
                connectionProperties.user = connectionInfo.Username;
                connectionProperties.password = connectionInfo.Password;
            }

            return connectionProperties;
        }

        /// <summary>
        /// Returns false without touching the file when the list is null; otherwise FileMode.Create
        /// truncates any old file. The items are copied into a List first because LoadConfiguration
        /// casts the result to List&lt;RestoreParameters&gt;.
        /// </summary>
        public static bool SaveConfiguration(IEnumerable<RestoreParameters> restoredDatabases, string fileName)
        {
            SymmetricAlgorithm crypto = GetCryptoAlgorithm();
            if ((crypto == null) || (restoredDatabases == null))
                return false;
            List<RestoreParameters> databaseList = new List<RestoreParameters>(restoredDatabases);

            // Disposing the CryptoStream before the FileStream writes the final padded block.
            // Exceptions from opening the file propagate unwrapped; only serialization errors
            // become ConfigurationException.
            using (FileStream fs = File.Open(fileName, FileMode.Create))
            using (CryptoStream cs = new CryptoStream(fs, crypto.CreateEncryptor(), CryptoStreamMode.Write))
            {
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(cs, databaseList);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    // Logged here as well as wrapped, because the wrapper keeps only the message.
                    throw new ConfigurationException(string.Format("SelsaRen Restore service failed to serialize: {0}", e.Message));
                }
            }
            return true;
        }

        /// <summary>
        /// Same scheme as SaveConfiguration, for credentials that LoadServerCredentials casts back
        /// to List&lt;ServerCredentials&gt;.
        /// </summary>
        public static bool SaveServerCredentials(IEnumerable<ServerCredentials> serverCredentials, string fileName)
        {
            SymmetricAlgorithm crypto = GetCryptoAlgorithm();
            if ((crypto == null) || (serverCredentials == null))
                return false;
            List<ServerCredentials> serverList = new List<ServerCredentials>(serverCredentials);

            using (FileStream fs = File.Open(fileName, FileMode.Create))
            using (CryptoStream cs = new CryptoStream(fs, crypto.CreateEncryptor(), CryptoStreamMode.Write))
            {
                try
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    
                    formatter.Serialize(cs, serverList);
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    throw new ConfigurationException(string.Format("SelsaRen Restore service failed to serialize: {0}", e.Message));
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null when the file does not exist. A deserialization error is wrapped twice, so
        /// its message carries both the deserialize prefix and the load prefix.
        /// </summary>
        public static IEnumerable<ServerCredentials> LoadServerCredentials(string fileName)
        {
            List<ServerCredentials> result = null;
            SymmetricAlgorithm crypto = GetCryptoAlgorithm();

            if (!File.Exists(fileName))
                return null;

            try
            {
                using (FileStream fs = File.Open(fileName, FileMode.Open))
                {
                    if (fs == null)
                        return null;

                    using (CryptoStream cs = new CryptoStream(fs, crypto.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        try
                        {
                            var formatter = new BinaryFormatter();
                            result = (List<ServerCredentials>)formatter.Deserialize(cs);
                        }
                        catch (Exception e)
                        {
                            throw new ConfigurationException(string.Format("SelsaRen Restore service failed to deserialize: {0}", e.Message));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new ConfigurationException(string.Format("SelsaRen Restore service failed to load configuration data: {0}", e.Message));
            }
            return result;
        }

        /// <summary>
        /// Mirrors LoadServerCredentials but installs TypeConverter as the binder before
        /// deserializing.
        /// </summary>
        public static IEnumerable<RestoreParameters> LoadConfiguration(string fileName)
        {
            List<RestoreParameters> result = null;
            SymmetricAlgorithm crypto = GetCryptoAlgorithm();

            if (!File.Exists(fileName))
                return null;

            try
            {
                using (FileStream fs = File.Open(fileName, FileMode.Open))
                {
                    if (fs == null)
                        return null;

                    using (CryptoStream cs = new CryptoStream(fs, crypto.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        try
                        {
                            BinaryFormatter formatter = new BinaryFormatter();
                            formatter.Binder = new TypeConverter();
                            result = (List<RestoreParameters>)formatter.Deserialize(cs);
                        }
                        catch (Exception e)
                        {
                            throw new ConfigurationException(string.Format("SelsaRen Restore service failed to deserialize: {0}", e.Message));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new ConfigurationException(string.Format("SelsaRen Restore service failed to load configuration data: {0}", e.Message));
            }
            return result;
        }

        /// <summary>
        /// Maps serialized type names by prefix onto the current types: a generic List of
        /// RestoreParameters from the assembly named in the first prefix, then RestoreParameters
        /// and RestorationType. Returning null leaves the formatter's own resolution of
        /// assemblyName and typeName in place.
        /// </summary>
        private class TypeConverter : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName.StartsWith("System.Collections.Generic.List`1[[SelsaRen.Restore.RestoreParameters, SelsaRen.Engine"))
                {
                    Logger.Debug("Autobind list");
                    return typeof(List<RestoreParameters>);
                }
                if (typeName.StartsWith("SelsaRen.Restore.RestoreParameters"))
                {
                    Logger.Debug("Autobind restoreparams");
                    return typeof(RestoreParameters);
                }
                if (typeName.StartsWith("SelsaRen.Restore.RestorationType"))
                {
                    Logger.Debug("Autobind: SelsaRen.Restore.RestorationType");
                    return typeof(RestorationType);
                }
                Logger.Debug("Type is not changed: {0}, {1}", typeName, assemblyName);
                return null;
            }
        }

        /// <summary>
        /// Prefers RijndaelManaged and falls back to AesCryptoServiceProvider; a failure there
        /// becomes ConfigurationException. Save and Load each build a fresh instance, and a file
        /// decrypts only because every instance gets the same mode, padding, key and IV.
        /// </summary>
        private static SymmetricAlgorithm GetCryptoAlgorithm()
        {
            SymmetricAlgorithm result = null;
            try
            {
                result = new RijndaelManaged();
            }
            catch
            {
                //if RijndaelManaged is not available
                try
                {
                    result = new AesCryptoServiceProvider();
                }
                catch (Exception e)
                {
                    throw new ConfigurationException(string.Format("SelsaRen Restore service failed to create CryptoAlgorithm : {0}", e.Message));
                }
            }

            // Zero padding fills the last block with zero bytes, so a 100-byte stream is written
            // as 112 bytes and decrypts back to 112 bytes with the zeros still in place.
            result.Padding = PaddingMode.Zeros;
            result.Mode = CipherMode.CBC;

            // KeySize is set before Key, and the 32-byte key fits the 256-bit size.
            result.KeySize = 256;
            result.Key = s_encryptionKey;
            result.IV = s_fixedInitializationVector;

            return result;
        }
    }
}
