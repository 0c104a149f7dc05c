/*
 * Defines a twenty-nine-string interop record, marshalled the same way as the twenty-field struct
 * beside it but under its own Guid, so COM treats it as a distinct type. It keeps that struct's
 * twenty fields in the same order, inserts three after Bankbezeichnung_1 and three after
 * Bankbezeichnung_oertlich, and appends three at the end. The two layouts therefore share offsets
 * only up to Bankbezeichnung_1, and neither can be read as the other.
 */
namespace Torderel.Interop.ERiCCom
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("85310B1F-C103-47AE-91E0-A68E5760C090"), StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct TMFinanzamtsdatenstruktur_V2
    {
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
        /// <summary>
        /// This is the first inserted field, so every field from here to Bankbezeichnung_oertlich
        /// sits three slots later than in the twenty-field struct.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string IBAN_1;
        [MarshalAs(UnmanagedType.BStr)]
        public string BIC_1;
        [MarshalAs(UnmanagedType.BStr)]
        public string Kontoinhaber_1_BUFA_NR;
        /// <summary>
        /// For example, BLZ_oertlich is field 17 here but field 14 there. With 4-byte BSTR pointers
        /// in a 32-bit process, its offset is therefore 68 bytes instead of 56.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string BLZ_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Kontonummer_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Bankbezeichnung_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string IBAN_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string BIC_oertlich;
        [MarshalAs(UnmanagedType.BStr)]
        public string Kontoinhaber_oertlich_BUFA_NR;
        [MarshalAs(UnmanagedType.BStr)]
        public string Oeffnungszeiten;
        [MarshalAs(UnmanagedType.BStr)]
        public string EMail_Adresse;
        [MarshalAs(UnmanagedType.BStr)]
        public string URL;
        /// <summary>
        /// Fields appended from here on leave every earlier offset unchanged.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public string Bemerkung;
        [MarshalAs(UnmanagedType.BStr)]
        public string Hauptstelle_BUFA_NR;
        [MarshalAs(UnmanagedType.BStr)]
        public string Hauptstelle_Aussenstellen;
    }
}
