/*
 * Defines a value type that carries twenty strings across a COM interop boundary, each marshalled
 * as a BSTR. Sequential layout with Pack=4 makes declaration order the native memory order, so
 * fields must not be reordered, added or removed unless the native record changes to match.
 */
namespace Torderel.Interop.ERiCCom
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid gives the record a fixed COM identity, so native code that resolves the type by
    /// that identifier depends on it staying unchanged.
    /// </summary>
    [Guid("98C2C9F0-26F2-4A6C-9945-17077B8523D5"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct TMFinanzamtsdatenstruktur
    {
        /// <summary>
        /// Each field becomes one pointer-sized BSTR slot, and a null string crosses as a null
        /// pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string BUFA_NR;
        [MarshalAs(UnmanagedType.BStr)]
        public string Finanzamtsname;
        [MarshalAs(UnmanagedType.BStr)]
        public string Ergaenzung_FAName;
        [MarshalAs(UnmanagedType.BStr)]
        public string Strasse;
        [MarshalAs(UnmanagedType.BStr)]
        public string PLZ;
        [MarshalAs(UnmanagedType.BStr)]
        public string Ort;
        [MarshalAs(UnmanagedType.BStr)]
        public string Telefon;
        [MarshalAs(UnmanagedType.BStr)]
        public string FAX;
        [MarshalAs(UnmanagedType.BStr)]
        public string PLZ_Grosskunden;
        [MarshalAs(UnmanagedType.BStr)]
        public string PLZ_Postfach;
        [MarshalAs(UnmanagedType.BStr)]
        public string Postfach_Nr;
        [MarshalAs(UnmanagedType.BStr)]
        public string BLZ_1;
        [MarshalAs(UnmanagedType.BStr)]
        public string Kontonummer_1;
        [MarshalAs(UnmanagedType.BStr)]
        public string Bankbezeichnung_1;
        [MarshalAs(UnmanagedType.BStr)]
        public string BLZ_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Kontonummer_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Bankbezeichnung_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Oeffnungszeiten;
        [MarshalAs(UnmanagedType.BStr)]
        public string EMail_Adresse;
        [MarshalAs(UnmanagedType.BStr)]
        public string URL;
    }
}
