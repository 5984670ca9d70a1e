using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SelsaRen.Restore
{
    /// <summary>
    /// Resolves third-party assemblies that are not correctly installed.
    /// </summary>
    public static class AssemblyResolver
    {
        #region Constants

        #region Private

        private const string CORE_ASSEMBLY_NAME = "SelsaRen.LogCore";
        private const string DLL_X86_SUFFIX = @"x86.dll";
        private const string DLL_X64_SUFFIX = @"x64.dll";

        #endregion

        #endregion

        #region Properties

        #region Private

        /// <summary>
        /// Determines whether the calling process is 64 bit platform or not.
        /// </summary>
        private static bool Is64BitProcess
        {
            get
            {
                return IntPtr.Size == 8;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Creates the handler for the AssemblyResolve event of the CurrentDomain in a specific AppDomain.
        /// </summary>
        public static void SetupAssemblyResolver()
        {
            // Each call adds another subscription, so calling this more than once runs the handler
            // several times per failed resolve.
            AppDomain.CurrentDomain.AssemblyResolve += LoadAssembly;
        }

        #endregion

        #region Private

        /// <summary>
        /// Implements load of the third-party assemblies not correctly installed.
        /// </summary>
        /// <param name="sender">An object calling this method.</param>
        /// <param name="args">Arguments related to loaded assembly.</param>
        /// <returns>Required assembly.</returns>
        private static Assembly LoadAssembly(object sender, ResolveEventArgs args)
        {
            Assembly assembly = null;
            // Only the first comma-separated part of the requested full name is compared, so any
            // version, culture or public key token of the core assembly is resolved here.
            if(args.Name.Split(new char[] { ',' }).First() == CORE_ASSEMBLY_NAME)
            {
                // The file is looked up next to the executing assembly, so the platform-specific
                // DLL must be deployed in the same folder.
                string dll_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\SelsaRen.LogCore";
                // A pointer size of 8 bytes means a 64-bit process, which cannot load a 32-bit
                // DLL, so the suffix must match the process.
                if (Is64BitProcess)
                {
                    dll_path += DLL_X64_SUFFIX;
                }
                else
                {
                    dll_path += DLL_X86_SUFFIX;
                }

                // LoadFrom throws if the file is missing, and the exception goes back to the
                // runtime's resolve request.
                assembly = Assembly.LoadFrom(dll_path);
            }

            // Null tells the runtime this handler does not resolve the name, so other handlers or
            // the normal failure apply.
            return assembly;
        }

        #endregion

        #endregion
    }
}
