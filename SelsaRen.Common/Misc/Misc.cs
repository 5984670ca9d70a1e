using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace SelsaRen.Common.Misc
{
    /// <summary>Encrypts strings for the current user (Windows' data protection; Mono keeps the user's key in its own store).</summary>
    public static class Crypto
    {
        private static readonly byte[] s_entropy = Encoding.UTF8.GetBytes("SelsaRen.Common.Misc.Crypto");

        public static string Encrypt(string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? string.Empty), s_entropy, DataProtectionScope.CurrentUser));
        }

        public static string Decrypt(string text)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), s_entropy, DataProtectionScope.CurrentUser));
        }
    }

    /// <summary>The product's name and version.</summary>
    public class ProductInfo
    {
        private static readonly ProductInfo s_instance = new ProductInfo();

        public static ProductInfo Instance
        {
            get { return s_instance; }
        }

        public string ProductName
        {
            get { return "SelsaRen Restore"; }
        }

        public Version Version
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version; }
        }

        /// <summary>The version as major.minor.build.</summary>
        public string FormatVersion
        {
            get { return Version.ToString(3); }
        }
    }

    /// <summary>Options that hold the user's theme.</summary>
    public interface IThemeOptions
    {
        string Theme { get; set; }
    }

    /// <summary>The themes the user can pick; their names are the skins'.</summary>
    public static class Theming
    {
        public static readonly string[] Themes = { "Office 2013", "Office 2013 Light Gray", "Visual Studio 2013 Dark", "Office 2010 Black" };

        public static string GetDefaultTheme()
        {
            return "Office 2013";
        }
    }
}
