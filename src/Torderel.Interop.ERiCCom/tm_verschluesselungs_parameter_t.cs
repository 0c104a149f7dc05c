/*
 * Couples a native pointer-sized handle with one BSTR-marshalled string for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("814DB557-A820-45E2-8BDA-980356058D6E")]
    public struct tm_verschluesselungs_parameter_t
    {
        /// <summary>
        /// IntPtr is 4 or 8 bytes, depending on process bitness.
        /// </summary>
        public IntPtr zertfikatHandle;
        [MarshalAs(UnmanagedType.BStr)]
        public string pin;
    }
}
