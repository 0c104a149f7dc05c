using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    /// <summary>
    /// EMF-Datensätze als Strukturen (nach dem EMF-Format) und ihr Lesen und Schreiben aus den Datensatzpuffern eines
    /// <see cref="EMFStream"/>.
    /// </summary>
    public static class ModifyEmf
    {
        /// <summary>
        /// Ein Datensatz eines EMF-Streams: Typ, Gesamtlänge (mit dem 8-Byte-Präfix aus Typ und Länge) und Puffer.
        /// </summary>
        public struct EMRBuffer
        {
            public EmfPlusRecordType type;
            public int size;
            public byte[] buffer;
        }

        /// <summary>
        /// Rechteck mit ganzzahligen Kanten (links, oben, rechts, unten).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECTL
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public static RECTL fromRectangle(Rectangle rc)
            {
                return new RECTL { left = rc.Left, top = rc.Top, right = rc.Right, bottom = rc.Bottom };
            }

            public Rectangle ToRectangle()
            {
                return Rectangle.FromLTRB(left, top, right, bottom);
            }

            /// <summary>
            /// Skaliert die Kanten waagerecht mit <paramref name="factorx"/> und senkrecht mit <paramref name="factory"/>
            /// (abgeschnitten auf ganze Zahlen).
            /// </summary>
            public void Multiply(double factorx, double factory)
            {
                left = (int)(left * factorx);
                right = (int)(right * factorx);
                top = (int)(top * factory);
                bottom = (int)(bottom * factory);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SIZEL
        {
            public int cx;
            public int cy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINTL
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// Der Kopfdatensatz (EMR_HEADER) eines EMF.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ENHMETAHEADER
        {
            public uint iType;
            public uint nSize;
            public RECTL rclBounds;
            public RECTL rclFrame;
            public uint dSignature;
            public uint nVersion;
            public uint nBytes;
            public uint nRecords;
            public ushort nHandles;
            public ushort sReserved;
            public uint nDescription;
            public uint offDescription;
            public uint nPalEntries;
            public SIZEL szlDevice;
            public SIZEL szlMillimeters;
            public uint cbPixelFormat;
            public uint offPixelFormat;
            public uint bOpenGL;
            public SIZEL szlMicrometers;
        }

        /// <summary>
        /// Der Textdatensatz EMR_EXTTEXTOUTW (ohne die folgende Zeichenkette).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EMREXTTEXTOUTW
        {
            public uint iType;
            public uint nSize;
            public RECTL rclBounds;
            public uint iGraphicsMode;
            public float exScale;
            public float eyScale;
            public POINTL ptlReference;
            public uint nChars;
            public uint offString;
            public uint fOptions;
            public RECTL rcl;
            public uint offDx;
        }

        /// <summary>
        /// Liest eine Struktur aus einem Puffer, dem die ersten <paramref name="offset"/> Bytes der Struktur fehlen
        /// (z. B. 8, wenn das Präfix aus Typ und Länge schon gelesen ist); fehlende Bytes bleiben 0.
        /// </summary>
        public static T ByteArray2Struct<T>(byte[] buffer, int offset = 0)
            where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];
            Array.Copy(buffer, 0, bytes, offset, Math.Min(buffer.Length, size - offset));
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Schreibt die Struktur ohne ihre ersten <paramref name="offset"/> Bytes an den Anfang des Puffers; was im
        /// Puffer danach folgt (z. B. die Zeichenkette eines Textdatensatzes), bleibt erhalten.
        /// </summary>
        public static void Struct2ByteArray<T>(T value, byte[] buffer, int offset)
            where T : struct
        {
            byte[] bytes = Struct2ByteArray(value, offset);
            Array.Copy(bytes, 0, buffer, 0, Math.Min(bytes.Length, buffer.Length));
        }

        /// <summary>
        /// Die Bytes der Struktur ohne ihre ersten <paramref name="offset"/> Bytes.
        /// </summary>
        public static byte[] Struct2ByteArray<T>(T value, int offset)
            where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            byte[] bytes = new byte[size];
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            byte[] result = new byte[size - offset];
            Array.Copy(bytes, offset, result, 0, result.Length);
            return result;
        }
    }
}
