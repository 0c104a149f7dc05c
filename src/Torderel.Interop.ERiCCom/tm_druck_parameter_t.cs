/*
 * Groups four unsigned integers and two strings marshalled as COM BSTRs in a fixed, 4-byte-packed
 * sequential layout for interop.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("2AF2A30E-CFC8-43CA-B2C3-BCC98703211B")]
    public struct tm_druck_parameter_t
    {
        public uint version;
        public uint vorschau;
        public uint ersteSeite;
        public uint duplexDruck;

        /// <summary>
        /// The order of these fields must match the native struct.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string pdfName;
        [MarshalAs(UnmanagedType.BStr)]
        public string fussText;
    }
}
