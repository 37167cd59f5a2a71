/*
 * Lists the assemblies in the Global Assembly Cache and finds where one of them is installed.
 * Under Mono it walks the gac folder tree and builds display names from the folder names.
 * Elsewhere it enumerates the cache through the Fusion interfaces and reads each entry's display
 * string. Each result becomes an AssemblyInfo, and GetAssemblyPath later looks up one of those by
 * its display name. Every Fusion call whose HRESULT is negative throws an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using BrireTo.Shared.Gac.Fusion;

namespace BrireTo.Shared.Gac
{
    /// <summary>
    /// Provides access to the Global Assembly Cache (GAC)
    /// </summary>
    public static class AssemblyCache
    {
        /// <summary>
        /// Gets all of the assemblies registered in the GAC
        /// </summary>
        public static AssemblyInfo[] GetAssemblies()
        {
            // Mono has no fusion.dll: its cache is the folders gac/<name>/<version>_<culture>_<token>
            // beside the folder of its mscorlib.
            if (Type.GetType("Mono.Runtime") != null)
                return GetMonoAssemblies();

            List<AssemblyInfo> assemblies = new List<AssemblyInfo>();

            int hr;
            IAssemblyEnum assemblyEnum;
            hr = FusionImports.CreateAssemblyEnum(out assemblyEnum, IntPtr.Zero, null, ASM_CACHE_FLAGS.ASM_CACHE_GAC, IntPtr.Zero);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            while (true)
            {
                IAssemblyName assemblyName;
                hr = assemblyEnum.GetNextAssembly(IntPtr.Zero, out assemblyName, 0);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }
                // A null name with a non-negative HRESULT marks the end of the enumeration; this
                // is the loop's only normal exit.
                if (assemblyName == null)
                {
                    break;
                }

                // Get assembly display name
                int nameMaxCount = 2048;
                StringBuilder sb = new StringBuilder(nameMaxCount);
                // nameMaxCount is passed by reference and tells the call that the buffer holds
                // 2048 characters.
                hr = assemblyName.GetDisplayName(sb, ref nameMaxCount, ASM_DISPLAY_FLAGS.ALL);
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // Add to the list
                assemblies.Add(new AssemblyInfo(sb.ToString()));
            }

            return assemblies.ToArray();
        }

        private static AssemblyInfo[] GetMonoAssemblies()
        {
            List<AssemblyInfo> assemblies = new List<AssemblyInfo>();
            // The first GetDirectoryName call takes mscorlib's folder and the second its parent,
            // where the gac folder is expected.
            DirectoryInfo gac = new DirectoryInfo(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(object).Assembly.Location)), "gac"));
            foreach (DirectoryInfo name in gac.GetDirectories())
            {
                foreach (DirectoryInfo version in name.GetDirectories())
                {
                    string[] parts = version.Name.Split('_');
                    if (parts.Length == 3)
                        assemblies.Add(new AssemblyInfo(string.Format("{0}, Version={1}, Culture={2}, PublicKeyToken={3}", name.Name, parts[0], parts[1].Length == 0 ? "neutral" : parts[1], parts[2])));
                }
            }
            return assemblies.ToArray();
        }

        /// <summary>
        /// Gets the install path of the specified assembly in the GAC
        /// </summary>
        /// <param name="assembly">Assembly</param>
        public static string GetAssemblyPath(AssemblyInfo assembly)
        {
            int hr;
            IAssemblyCache cache;
            hr = FusionImports.CreateAssemblyCache(out cache, 0);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            ASSEMBLY_INFO info = new ASSEMBLY_INFO();
            // The cache writes the path into the supplied string, so it is pre-filled with 1024
            // null characters to match cchBuf.
            info.cchBuf = 1024;
            info.currentAssemblyPath = new string('\0', info.cchBuf);

            // The assembly is looked up by the full display name that AssemblyInfo stores.
            hr = cache.QueryAssemblyInfo(0, assembly.DisplayName, ref info);
            if (hr < 0)
            {
                Marshal.ThrowExceptionForHR(hr);
            }

            return info.currentAssemblyPath;
        }
    }
}
