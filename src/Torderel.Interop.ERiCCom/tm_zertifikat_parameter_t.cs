/*
 * Carries an unsigned version number followed by eight strings, each marshalled as a BSTR, in a
 * sequential 4-byte-packed layout, so native code reads them in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Interop.ERiCCom
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    [Guid("A8F2B8F2-C0AE-4B7D-998B-9DB7BBC44A67")]
    public struct tm_zertifikat_parameter_t
    {
        public uint version;
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string land;
        /// <summary>
        /// The capitalised name Ort matters only in managed code, because sequential marshalling
        /// maps fields by position, not by name.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Ort;
        [MarshalAs(UnmanagedType.BStr)]
        public string adresse;
        [MarshalAs(UnmanagedType.BStr)]
        public string email;
        [MarshalAs(UnmanagedType.BStr)]
        public string organisation;
        [MarshalAs(UnmanagedType.BStr)]
        public string abteilung;
        [MarshalAs(UnmanagedType.BStr)]
        public string beschreibung;
    }
}
