/*
 * Declares the COM interfaces, structure, flags and entry points used to enumerate, query, install
 * and uninstall assemblies in the Global Assembly Cache through fusion.dll. FusionImports creates
 * the enumerator and the cache object. IAssemblyEnum yields IAssemblyName items whose names and
 * versions can be read, and IAssemblyCache installs, removes or looks up an assembly by name. Each
 * method marked PreserveSig returns its HRESULT as an int instead of throwing, so callers must
 * check the result themselves.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrireTo.Shared.Gac.Fusion
{
    // Declarations of the Global Assembly Cache API of fusion.dll (Windows, .NET Framework), as
    // documented for the unmanaged API; only the members AssemblyCache calls are spelled out.

    [Flags]
    public enum ASM_CACHE_FLAGS
    {
        /// <summary>
        /// Bit values that choose which cache to search; being flags they can be combined, so ZAP |
        /// GAC is 3.
        /// </summary>
        ASM_CACHE_ZAP = 0x1,
        ASM_CACHE_GAC = 0x2,
        ASM_CACHE_DOWNLOAD = 0x4,
        ASM_CACHE_ROOT = 0x8
    }

    [Flags]
    public enum ASM_DISPLAY_FLAGS
    {
        VERSION = 0x1,
        CULTURE = 0x2,
        PUBLIC_KEY_TOKEN = 0x4,
        PUBLIC_KEY = 0x8,
        CUSTOM = 0x10,
        PROCESSORARCHITECTURE = 0x20,
        LANGUAGEID = 0x40,
        RETARGET = 0x80,
        CONFIG_MASK = 0x100,
        MVID = 0x200,
        /// <summary>
        /// ALL leaves out PUBLIC_KEY, CUSTOM, LANGUAGEID, CONFIG_MASK and MVID, so a display name
        /// built with it carries the public key token but not the full key.
        /// </summary>
        ALL = VERSION | CULTURE | PUBLIC_KEY_TOKEN | RETARGET | PROCESSORARCHITECTURE
    }

    /// <summary>
    /// Sequential layout with Unicode strings lets the struct be passed by reference to
    /// QueryAssemblyInfo with its fields in declared order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct ASSEMBLY_INFO
    {
        public int cbAssemblyInfo;
        public int assemblyFlags;
        public long assemblySizeInKB;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string currentAssemblyPath;
        public int cchBuf;
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
    public interface IAssemblyName
    {
        /// <summary>
        /// COM reaches these methods by their position in the interface, so the order of
        /// declaration must stay as it is.
        /// </summary>
        [PreserveSig] int SetProperty(int propertyId, IntPtr property, int propertySize);
        [PreserveSig] int GetProperty(int propertyId, IntPtr property, ref int propertySize);
        [PreserveSig] int Finalize();
        [PreserveSig] int GetDisplayName([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder displayName, ref int displayNameSize, ASM_DISPLAY_FLAGS displayFlags);
        /// <summary>
        /// Declared only to hold its slot, so that GetName and the methods after it sit where the
        /// COM object expects them.
        /// </summary>
        [PreserveSig] int Reserved(ref Guid refIID, IntPtr unkReserved1, IntPtr unkReserved2, string reserved, long reserved2, IntPtr reserved3, int reserved4, out IntPtr reserved5);
        [PreserveSig] int GetName(ref int bufferSize, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer);
        [PreserveSig] int GetVersion(out int versionHigh, out int versionLow);
        [PreserveSig] int IsEqual(IAssemblyName name, int compareFlags);
        [PreserveSig] int Clone(out IAssemblyName name);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("21b8916c-f28e-11d2-a473-00c04f8ef448")]
    public interface IAssemblyEnum
    {
        [PreserveSig] int GetNextAssembly(IntPtr reserved, out IAssemblyName name, int flags);
        [PreserveSig] int Reset();
        [PreserveSig] int Clone(out IAssemblyEnum assemblyEnum);
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
    public interface IAssemblyCache
    {
        [PreserveSig] int UninstallAssembly(int flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, IntPtr reference, out int disposition);
        [PreserveSig] int QueryAssemblyInfo(int flags, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName, ref ASSEMBLY_INFO assemblyInfo);
        [PreserveSig] int CreateAssemblyCacheItem(int flags, IntPtr reserved, out IntPtr item, [MarshalAs(UnmanagedType.LPWStr)] string assemblyName);
        [PreserveSig] int CreateAssemblyScavenger(out IntPtr scavenger);
        [PreserveSig] int InstallAssembly(int flags, [MarshalAs(UnmanagedType.LPWStr)] string manifestFilePath, IntPtr reference);
    }

    public static class FusionImports
    {
        [DllImport("fusion.dll")]
        public static extern int CreateAssemblyEnum(out IAssemblyEnum assemblyEnum, IntPtr appContext, IAssemblyName name, ASM_CACHE_FLAGS flags, IntPtr reserved);

        [DllImport("fusion.dll")]
        public static extern int CreateAssemblyCache(out IAssemblyCache assemblyCache, int reserved);
    }
}
