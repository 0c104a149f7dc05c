using System;
using System.IO;
using System.Runtime.InteropServices;
using ITypeLib = System.Runtime.InteropServices.ComTypes.ITypeLib;
using SYSKIND = System.Runtime.InteropServices.ComTypes.SYSKIND;
using TYPELIBATTR = System.Runtime.InteropServices.ComTypes.TYPELIBATTR;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// Registers and unregisters the type library of the starter's interfaces (<see cref="IRWTelemodul"/>),
    /// so that COM clients can bind to them; used with the registry entries of <see cref="RWTelemodulServer"/>
    /// on "-RegServer" and "-UnregServer". Off Windows there are no type libraries, and nothing is registered.
    /// </summary>
    internal static class RegistrationHelper
    {
        /// <summary>
        /// Registers the type library; a relative name is taken from the program's folder.
        /// </summary>
        /// <param name="typeLibFile">The type library file.</param>
        internal static void RegTlb(string typeLibFile)
        {
            if (!HasTypeLibraries)
            {
                return;
            }

            ITypeLib typeLib;
            Marshal.ThrowExceptionForHR(LoadTypeLibEx(FullPath(typeLibFile), RegKind.Register, out typeLib));
            Marshal.ReleaseComObject(typeLib);
        }

        /// <summary>
        /// Removes the registration of the type library; a relative name is taken from the program's folder.
        /// </summary>
        /// <param name="typeLibFile">The type library file.</param>
        internal static void UnRegTlb(string typeLibFile)
        {
            if (!HasTypeLibraries)
            {
                return;
            }

            ITypeLib typeLib;
            Marshal.ThrowExceptionForHR(LoadTypeLibEx(FullPath(typeLibFile), RegKind.None, out typeLib));
            IntPtr attributes;
            typeLib.GetLibAttr(out attributes);
            try
            {
                TYPELIBATTR attr = (TYPELIBATTR)Marshal.PtrToStructure(attributes, typeof(TYPELIBATTR));
                Marshal.ThrowExceptionForHR(UnRegisterTypeLib(ref attr.guid, attr.wMajorVerNum, attr.wMinorVerNum, attr.lcid, attr.syskind));
            }
            finally
            {
                typeLib.ReleaseTLibAttr(attributes);
                Marshal.ReleaseComObject(typeLib);
            }
        }

        /// <summary>
        /// Whether the system has type libraries (oleaut32): only Windows; elsewhere registering one is skipped.
        /// </summary>
        private static bool HasTypeLibraries
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        private static string FullPath(string typeLibFile)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeLibFile);
        }

        private enum RegKind
        {
            Register = 1,
            None = 2
        }

        [DllImport("oleaut32.dll", CharSet = CharSet.Unicode)]
        private static extern int LoadTypeLibEx(string szFile, RegKind regKind, out ITypeLib typeLib);

        [DllImport("oleaut32.dll")]
        private static extern int UnRegisterTypeLib(ref Guid libId, short majorVersion, short minorVersion, int lcid, SYSKIND sysKind);
    }
}
