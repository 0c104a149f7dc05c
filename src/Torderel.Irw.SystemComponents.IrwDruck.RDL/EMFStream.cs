/*
 * Holds one report page as enhanced-metafile bytes behind a stream, and converts between those
 * bytes, a cached GDI+ Metafile and a temp file. The record reader GetEmfStructs walks the bytes
 * record by record, and it underlies the header rewrites (SetDPIsPage, CorrectTemp) and the
 * text-scale correction (Correct). Metafile() lazily builds and caches the Metafile object. ToFile
 * moves the bytes into a temp file and drops the base stream, and later calls to Metafile(),
 * MetafileHeader and EnsureStream read back from that file. Static helpers draw metafiles into new
 * metafiles (Combine, Moveto, EmptyPage), and MetafileToByteArray serializes them through gdi32 or
 * from cached records.
 */
#region Using Directives

using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using System.Linq;

#endregion

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
#pragma warning disable 1591

    /// <summary>
    /// Inherits the wrapped m_baseStream and SetNewBasestream from StreamEvents, so every rewrite
    /// below swaps in a fresh MemoryStream rather than editing bytes in place.
    /// </summary>
    public class EMFStream : StreamEvents, ICloneable
    {
        /// <summary>
        /// Win32 rich edit message that makes the control format, and here also render, a character
        /// range onto a device context; FormatRange sends it.
        /// </summary>
        internal const Int32 EM_FORMATRANGE = 0x0439;

        /// <summary>
        /// Cached Metafile built from the stream, or handed in by Create(Metafile); Dispose, Close
        /// and ToFile dispose it and set it back to null.
        /// </summary>
        Metafile m_Metafile = null;

        /// <summary>The records each page's metafile was read from: GDI's metafile functions are missing where Mono
        /// runs (see MetafileToByteArray).</summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Metafile, byte[]> s_Records = new System.Runtime.CompilerServices.ConditionalWeakTable<Metafile, byte[]>();
        /// <summary>
        /// Set only by ToFile; while it is non-blank, Metafile(), MetafileHeader and EnsureStream
        /// read from this file instead of the base stream, and Close deletes the file.
        /// </summary>
        string m_Tempfilename;               // MetaFilename for optimization in worker thread of undirect, because stream to emf doesn't work there

#region external function and structures

        [DllImport("gdi32.dll")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, string lpszFile);

        [DllImport("gdi32.dll")]
        static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, [Out] byte[] lpbBuffer);

        [DllImport("gdi32.dll")]
        static extern IntPtr CreateEnhMetaFile(IntPtr hdcRef, String lpFilename, [In] ref STRUCT_RECT lpRect, String lpDescription);

        [DllImport("gdi32.dll")]
        static extern IntPtr CloseEnhMetaFile(IntPtr hdc);

        [DllImport("gdi32.dll")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern Int32 SendMessage(IntPtr hWnd, Int32 msg, Int32 wParam, IntPtr lParam);

        /// <summary>
        /// The field order of these three structs mirrors the Win32 RECT, CHARRANGE and FORMATRANGE
        /// layouts, because Marshal.StructureToPtr copies them field by field into the message
        /// buffer.
        /// </summary>
        private struct STRUCT_RECT
        {
            public Int32 left;
            public Int32 top;
            public Int32 right;
            public Int32 bottom;
        }

        private struct STRUCT_CHARRANGE
        {
            public int cpMin;
            public int cpMax;
        }

        private struct STRUCT_FORMATRANGE
        {
            public IntPtr hdc;
            public IntPtr hdcTarget;
            public STRUCT_RECT rc;
            public STRUCT_RECT rcPage;
            public STRUCT_CHARRANGE chrg;
        }
#endregion

        /// <summary>
        /// One log file per machine, written by CorrectDebug in the working directory and replaced
        /// each time that method runs.
        /// </summary>
        private readonly string LogName = string.Format("Log_{0}.txt", Environment.MachineName);

        private EMFStream(Stream basestream) : base(basestream) { }

        /// <summary>
        /// Turns bytes into space-led two-digit uppercase hex, e.g. { 0x0A, 0xFF } gives " 0A FF".
        /// </summary>
        private string Dumphex(byte[] ba)
        {
            var hex = new StringBuilder();
            foreach (byte b in ba)
            {
                hex.AppendFormat(" {0:X2}", b);
            }
            return hex.ToString();
        }
        /// <summary>
        /// Copies records from reader to writer and logs each record's type, size and hex body. For
        /// EmfExtTextOutW it overwrites both scale fields at byte 8 of the body, which follows the
        /// 8-byte record header. Reading stops after the EmfEof record or when the reader runs out.
        /// </summary>
        void CorrectDebug(Stream reader, Stream writer)
        {
            using (TextWriter logreader = File.CreateText(LogName))
            {
                try
                {
                    var br = new System.IO.BinaryReader(reader);
                    var bw = new System.IO.BinaryWriter(writer);
                    uint type;
                    EmfPlusRecordType tp;
                    do
                    {
                        type = br.ReadUInt32();
                        tp = (EmfPlusRecordType)type;
                        int size = br.ReadInt32();
                        byte[] buffer = new byte[0];
                        logreader.Write(string.Format("{0} {1}", tp, size));
                        // A size of 8 or less means the record is only its type and size words, so
                        // only those two words are written back.
                        if (size > 8)
                        {
                            size = size - 8;
                            buffer = new byte[size];
                            br.Read(buffer, 0, size);
                            logreader.Write(Dumphex(buffer));
                            if (tp == EmfPlusRecordType.EmfExtTextOutW)
                            {
                                var ss = ModifyEmf.ByteArray2Struct<ModifyEmf.EMREXTTEXTOUTW>(buffer, 8);
                                ss.exScale = 35.26f;
                                ss.eyScale = 35.25f;
                                ModifyEmf.Struct2ByteArray(ss, buffer, 8);
                            }
                            bw.Write(type);
                            // The logged size had the 8 header bytes removed, so they are added
                            // back to restore the record's own size field.
                            bw.Write(size + 8);
                            bw.Write(buffer);
                        }
                        else
                        {
                            bw.Write(type);
                            bw.Write(size);
                        }
                        logreader.WriteLine(" ");
                    } while (tp != EmfPlusRecordType.EmfEof);
                }
                catch (EndOfStreamException)
                {
                }
            }
        }


        /// <summary>
        /// Records come from this instance through GetEmfStructs, not from reader, and each record
        /// is written whole, header included. With factor 1.2, an ExtTextOutW record whose exScale
        /// is 0.5 gets 0.6. A factor within 0.05 of 1 copies every record unchanged.
        /// </summary>
        void Correct(Stream reader, Stream writer, float factor)
        {
            var bw = new System.IO.BinaryWriter(writer);
            foreach (var ss in GetEmfStructs())
            {
                var buffer = ss.buffer;
                switch (ss.type)
                {
                    case EmfPlusRecordType.EmfExtTextOutW:
                        if (!FloatEx.Nearby(factor, 1, 0.05f))
                        {
                            var et = ModifyEmf.ByteArray2Struct<ModifyEmf.EMREXTTEXTOUTW>(buffer);
                            et.exScale = et.exScale * factor;
                            ModifyEmf.Struct2ByteArray(et, buffer, 0);
                        }
                        break;
                }
                bw.Write(buffer);
            }
        }

        /// <summary>
        ///    Iterates over the emf sub structures
        /// </summary>
        /// <returns>The EMR structure as byte buffer</returns>
        public IEnumerable<ModifyEmf.EMRBuffer> GetEmfStructs()
        {
            // Being an iterator, none of this runs until enumeration starts. EnsureStream and the
            // rewind to 0 happen on the first MoveNext, and the finally block rewinds again when
            // the loop ends or the enumerator is disposed, e.g. by FirstOrDefault.
            var strm = this;
            strm.EnsureStream();
            strm.m_baseStream.Position = 0;
            try
            {
                var br = new System.IO.BinaryReader(strm.m_baseStream);
                var recordType = EmfPlusRecordType.Clear;
                // The loop condition is checked after the yield, so the EmfEof record itself is
                // still returned to the caller before iteration ends.
                while (recordType != EmfPlusRecordType.EmfEof)
                {
                    byte[] buffer = new byte[8];
                    int size;
                    try
                    {
                        br.Read(buffer, 0, 8);
                        recordType = (EmfPlusRecordType)BitConverter.ToInt32(buffer, 0);
                        size = BitConverter.ToInt32(buffer, 4);
                        // Each EMR starts with a 32-bit type and a 32-bit total size. For type 1
                        // with size 108, the buffer grows to 108 bytes, keeping the first 8, and
                        // the remaining 100 are read at offset 8.
                        Array.Resize(ref buffer, size);
                        br.Read(buffer, 8, size - 8);
                    }
                    catch (EndOfStreamException)
                    {
                        // An end-of-stream exception is reported as a final EmfEof record of size
                        // 0, which also ends the loop.
                        recordType = EmfPlusRecordType.EmfEof;
                        size = 0;
                    }
                    yield return new ModifyEmf.EMRBuffer { type = recordType, size = size, buffer = buffer };
                }
            }
            finally
            {
                strm.m_baseStream.Position = 0;
            }
        }

        /// <summary>
        ///    Iterates over emf sub structures of a special record type
        /// </summary>
        /// <typeparam name="T">Type of the emf sub record structure</typeparam>
        /// <param name="emftype2find">EMR type field for filtering</param>
        /// <returns>If emftype2find is EmfPlusRecordType.Clear the whole list of structures will be returned</returns>
        public IEnumerable<T> GetEmfStructs<T>(EmfPlusRecordType emftype2find)
            where T : struct
        {
            // Lazy and filtered by exact type equality; each matching record, header included, is
            // mapped onto T starting at byte 0.
            return from s in GetEmfStructs()
                   where s.type == emftype2find
                   select ModifyEmf.ByteArray2Struct<T>(s.buffer);
        }

        /// <summary>
        /// Umrechnung von .NET-FCL-Metafile-EMF in Metafile-EMF mit wirklich augerechneten maúen in mm
        /// </summary>
        /// <remarks>nicht verwendet</remarks>
        public static Stream CorrectTempNe(Stream input)
        {
            // Disposing emfstream also disposes the input stream it wraps, so callers cannot reuse
            // input after this returns.
            using (EMFStream emfstream = new EMFStream(input))
            {
                Metafile mf = null;

                // The 1x1 bitmap only supplies a reference HDC for the new metafile; its frame is
                // the source size in millimetres times 0.75.
                var bitmap = new Bitmap(1, 1);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    IntPtr xhdc = g.GetHdc();
                    //Referenz-DPI = 96
                    mf = new Metafile(xhdc, new RectangleF(0, 0, emfstream.SizeMM.Width * 0.75f, emfstream.SizeMM.Height * 0.75f), MetafileFrameUnit.Millimeter, EmfType.EmfPlusDual);
                    g.ReleaseHdc();
                }
                using (Graphics graf = Graphics.FromImage(mf))
                {
                    graf.PageUnit = GraphicsUnit.Millimeter;
                    RectangleF srcrect = new RectangleF(0, 0, emfstream.SizeMM.Width, emfstream.SizeMM.Height);
                    RectangleF dstrect = new RectangleF(0, 0, emfstream.SizeMM.Width * 0.75f, emfstream.SizeMM.Height * 0.75f);  //mit 0.75 wird 1mm vom emf korrekt dargestellt
                    // Draws the source page, full size in millimetres, into the 0.75-scaled target
                    // rectangle, then serializes the result into a new MemoryStream.
                    graf.DrawImage(emfstream.Metafile(), dstrect, srcrect, GraphicsUnit.Millimeter);
                }
                return new MemoryStream(MetafileToByteArray(mf));
            }
        }

        /// <summary>
        /// Umrechnung von .NET-FCL-Metafile-EMF in Metafile-EMF mit wirklich augerechneten maúen in mm
        /// </summary>
        public static Stream CorrectTemp(Stream input)
        {
            // Rescales only the header record; all other records are copied byte for byte into a
            // new stream, which is returned with its position at its end.
            PointF dpis = DPIHelper.DPIs;   // rechnet mit 96 DPI im Header
            input.Position = 0;
            using (EMFStream emfstream = new EMFStream(input))
            {
                var memstream = new System.IO.MemoryStream((int)input.Length);
                foreach (var ss in emfstream.GetEmfStructs())
                {
                    var buffer = ss.buffer;
                    switch (ss.type)
                    {
                        case EmfPlusRecordType.EmfHeader:
                            var h = ModifyEmf.ByteArray2Struct<ModifyEmf.ENHMETAHEADER>(buffer);
                            // rclFrame is in 0.01 mm units. With a 96 DPI screen, right 28000
                            // becomes 28000*72/96 = 21000, so szlMillimeters.cx is 210,
                            // szlMicrometers.cx is 210000 and szlDevice.cx is (int)(96/25.4*210) =
                            // 793.
                            h.rclFrame.right = (int)(h.rclFrame.right * 72f / dpis.X);
                            h.rclFrame.bottom = (int)(h.rclFrame.bottom * 72f / dpis.Y);
                            h.szlMillimeters.cx = (int)Math.Round(h.rclFrame.right / 100f);
                            h.szlMillimeters.cy = (int)Math.Round(h.rclFrame.bottom / 100f);
                            h.szlMicrometers.cx = h.szlMillimeters.cx * 1000;
                            h.szlMicrometers.cy = h.szlMillimeters.cy * 1000;
                            h.szlDevice.cx = (int)(dpis.X / 25.4 * h.szlMillimeters.cx);
                            h.szlDevice.cy = (int)(dpis.Y / 25.4 * h.szlMillimeters.cy);
                            buffer = ModifyEmf.Struct2ByteArray(h, 0);
                            memstream.Write(buffer, 0, buffer.Length);
                            break;
                        default:
                            memstream.Write(buffer, 0, buffer.Length);
                            break;
                    }
                }
                return memstream;
            }
        }

        public void SetDPIs(SizeF papersize, int dpix, int dpiy)
        {
            // Multiplies by 25.4 before passing the size on, so papersize is expected in inches
            // here and as millimetres in SetDPIsPage.
            SetDPIsPage(new SizeF(papersize.Width * 25.4f, papersize.Height * 25.4f), dpix, dpiy);
        }
        /// <summary>
        /// Aktuelle Korrektur des Fehler von GDI-Metafile-EMF
        /// </summary>
        /// <param name="papersize">Papiergrš§e in 1/100mm</param>
        /// <param name="DPIX"></param>
        /// <param name="DPIY"></param>
        public void SetDPIsPage(SizeF papersize, int DPIX, int DPIY)
        {
            // EnsureStream comes first so the MemoryStream capacity can be taken from a filled
            // base stream; when the loop ends, the rebuilt records replace the base stream.
            EnsureStream();
            var memstream = new System.IO.MemoryStream((int)m_baseStream.Length);
            var bw = new System.IO.BinaryWriter(memstream);

            foreach (var ss in GetEmfStructs())
            {
                var buffer = ss.buffer;
                switch (ss.type)
                {
                    // Both the EMF+ Header and the plain EmfHeader type codes are mapped onto
                    // ENHMETAHEADER here.
                    case EmfPlusRecordType.Header:
                    case EmfPlusRecordType.EmfHeader:
                        var h = ModifyEmf.ByteArray2Struct<ModifyEmf.ENHMETAHEADER>(ss.buffer);
                        // The page's current DPI comes from device pixels per millimetre, e.g.
                        // szlDevice.cx 1920 over szlMillimeters.cx 508 gives 96. A result above 98
                        // on either axis sets both axes to 96.
                        double dpix = h.szlDevice.cx / (double)h.szlMillimeters.cx * 25.4;
                        double dpiy = h.szlDevice.cy / (double)h.szlMillimeters.cy * 25.4;
                        if (dpix > 98 || dpiy > 98)
                            dpix = dpiy = 96;

                        // papersize is cast straight into szlMillimeters, so its values are
                        // handled as whole millimetres and any fraction is cut off.
                        h.szlMillimeters.cx = (int)papersize.Width;
                        h.szlMillimeters.cy = (int)papersize.Height;
                        h.szlMicrometers.cx = (int)(papersize.Width * 1000);
                        h.szlMicrometers.cy = (int)(papersize.Height * 1000);
                        h.szlDevice.cx = (int)(DPIX / 25.4 * h.szlMillimeters.cx);
                        h.szlDevice.cy = (int)(DPIY / 25.4 * h.szlMillimeters.cy);

                        // Bounds and frame are scaled by old DPI over target DPI, e.g. 96/300 =
                        // 0.32. The frame's right and bottom are then overwritten with the paper
                        // size in 0.01 mm, e.g. 210 mm becomes 21000.
                        var factorx = dpix / DPIX;
                        var factory = dpiy / DPIY;
                        h.rclBounds.Multiply(factorx, factory);
                        h.rclFrame.Multiply(factorx, factory);
                        h.rclFrame.right = h.szlMillimeters.cx * 100;
                        h.rclFrame.bottom = h.szlMillimeters.cy * 100;
                        // The header is re-serialized from the struct alone, so the written buffer
                        // has the struct's length rather than the record's original size.
                        buffer = ModifyEmf.Struct2ByteArray(h, 0);
                        break;
                }
                bw.Write(buffer);
            }
            SetNewBasestream(memstream);
        }
        /// <summary>
        /// Aktuelle Korrektur des Fehler von GDI-Metafile-EMF
        /// </summary>
        /// <param name="paperrc">Papiergrš§e und Offset in 1/100mm</param>
        /// <param name="DPIX"></param>
        /// <param name="DPIY"></param>
        public void SetDPIsPage(RectangleF paperrc, int DPIX, int DPIY)
        {
            EnsureStream();
            var memstream = new System.IO.MemoryStream((int)m_baseStream.Length);
            var bw = new System.IO.BinaryWriter(memstream);

            foreach (var ss in GetEmfStructs())
            {
                var buffer = ss.buffer;
                switch (ss.type)
                {
                    case EmfPlusRecordType.Header:
                    case EmfPlusRecordType.EmfHeader:
                        var h = ModifyEmf.ByteArray2Struct<ModifyEmf.ENHMETAHEADER>(ss.buffer);

                        // Unlike the SizeF overload, no DPI is derived from the old header. Bounds
                        // and frame are set from paperrc rounded to whole units, and the frame is
                        // then multiplied by 100 to give 0.01 mm units, so an X of 5 becomes 500.
                        h.szlMillimeters.cx = (int)paperrc.Width;
                        h.szlMillimeters.cy = (int)paperrc.Height;
                        h.szlMicrometers.cx = (int)(paperrc.Width * 1000);
                        h.szlMicrometers.cy = (int)(paperrc.Height * 1000);
                        h.szlDevice.cx = (int)(DPIX / 25.4 * h.szlMillimeters.cx);
                        h.szlDevice.cy = (int)(DPIY / 25.4 * h.szlMillimeters.cy);

                        h.rclBounds = ModifyEmf.RECTL.fromRectangle(Rectangle.Round(paperrc));
                        h.rclFrame = ModifyEmf.RECTL.fromRectangle(Rectangle.Round(paperrc));
                        h.rclFrame.Multiply(100, 100);
                        buffer = ModifyEmf.Struct2ByteArray(h, 0);
                        break;
                }
                bw.Write(buffer);
            }
            SetNewBasestream(memstream);
        }

        /// <summary>
        /// Does the same header rewrite as SetDPIsPage(SizeF, ...), but reads records inline and
        /// writes the original size and type back into nSize and iType before re-serializing.
        /// </summary>
        internal void SetDPIsPageAlt(SizeF papersize, int DPIX, int DPIY)
        {
            // Each header field is computed as in SetDPIsPage(SizeF, ...); see the worked numbers
            // there.
            EnsureStream();

            m_baseStream.Position = 0;
            var memstream = new System.IO.MemoryStream((int)m_baseStream.Length);
            var bw = new System.IO.BinaryWriter(memstream);
            m_baseStream.Position = 0;
            var br = new System.IO.BinaryReader(m_baseStream);
            var recordType = EmfPlusRecordType.Clear;
            while (recordType != EmfPlusRecordType.EmfEof)
            {
                byte[] buffer = new byte[8];
                int size;
                try
                {
                    br.Read(buffer, 0, 8);
                    recordType = (EmfPlusRecordType)BitConverter.ToInt32(buffer, 0);
                    size = BitConverter.ToInt32(buffer, 4);
                    Array.Resize(ref buffer, size);
                    br.Read(buffer, 8, size - 8);
                }
                catch (EndOfStreamException)
                {
                    recordType = EmfPlusRecordType.EmfEof;
                    size = 0;
                }

                switch (recordType)
                {
                    case EmfPlusRecordType.Header:
                    case EmfPlusRecordType.EmfHeader:
                        var h = ModifyEmf.ByteArray2Struct<ModifyEmf.ENHMETAHEADER>(buffer);
                        double dpix = h.szlDevice.cx / (double)h.szlMillimeters.cx * 25.4;
                        double dpiy = h.szlDevice.cy / (double)h.szlMillimeters.cy * 25.4;
                        if (dpix > 98 || dpiy > 98)
                            dpix = dpiy = 96;

                        h.szlMillimeters.cx = (int)papersize.Width;
                        h.szlMillimeters.cy = (int)papersize.Height;
                        h.szlMicrometers.cx = (int)(papersize.Width * 1000);
                        h.szlMicrometers.cy = (int)(papersize.Height * 1000);
                        h.szlDevice.cx = (int)(DPIX / 25.4 * h.szlMillimeters.cx);
                        h.szlDevice.cy = (int)(DPIY / 25.4 * h.szlMillimeters.cy);

                        var factorx = dpix / DPIX;
                        var factory = dpiy / DPIY;
                        h.rclBounds.Multiply(factorx, factory);
                        h.rclFrame.Multiply(factorx, factory);
                        h.rclFrame.right = h.szlMillimeters.cx * 100;
                        h.rclFrame.bottom = h.szlMillimeters.cy * 100;

                        h.nSize = (uint)size;
                        h.iType = (uint)recordType;

                        buffer = ModifyEmf.Struct2ByteArray(h, 0);
                        break;
                    default:
                        break;
                }

                bw.Write(buffer);
            }
            // Close runs before the swap: it disposes the cached Metafile and deletes any temp
            // file, so only the rebuilt records survive.
            Close();
            SetNewBasestream(memstream);
        }

        public void CopyTo(Stream destination, float factor)
        {
            // The tolerance here is 0.09. A factor of 1.05 is copied unchanged from the current
            // position, while 1.2 goes through Correct, which has its own 0.05 tolerance, and then
            // rewinds this stream.
            if (Math.Abs(factor - 1.0f) > 0.09)
            {
                Correct(this, destination, factor);
                Position = 0;
            }
            else
                base.CopyTo(destination);
        }

        /// <summary>
        /// Overriden Dispose method for the EMFStream
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base stream is released before the cached Metafile is disposed and cleared.
            base.Dispose(disposing);
            if (m_Metafile != null)
            {
                m_Metafile.Dispose();
                m_Metafile = null;
            }
        }

        public static EMFStream Create(string file)
        {
            // The file stays open through the returned instance until it is closed or disposed.
            return new EMFStream(File.OpenRead(file));
        }

        public static EMFStream Create(byte[] bytes)
        {
            return new EMFStream(new MemoryStream(bytes));
        }

        public static EMFStream Create(Stream stream)
        {
            return new EMFStream(stream);
        }

        public static EMFStream Create(Metafile emf)
        {
            // The empty MemoryStream makes EnsureStream rebuild the bytes from m_Metafile the
            // first time records are needed.
            return new EMFStream(new MemoryStream(new byte[0])) { m_Metafile = emf };
        }

        public static EMFStream Create(Image image)
        {
            if (image is Metafile)
            {
                return Create((Metafile)image);
            }
            // A non-metafile image is drawn at its origin into a new metafile recorded against a
            // 1x1 bitmap's HDC, and the result is wrapped like any other Metafile.
            Metafile mf = null;
            using (var str = new MemoryStream())
            {
                var bitmap = new Bitmap(1, 1);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    IntPtr xhdc = g.GetHdc();
                    mf = new Metafile(str, xhdc);
                    g.ReleaseHdc();
                }
                using (Graphics graf = Graphics.FromImage(mf))
                {
                    graf.DrawImage(image, 0, 0);
                }
            }
            return Create(mf);
        }

        /// <summary>
        /// gets the embedded Metafile only use when this instance was made by callingg the Emf(Image image)
        /// </summary>
        public Metafile Metafile()
        {
            // There are two sources. Without a temp file, the result is the cached object or is
            // built from this stream. With a temp file, it is read once from that file and cached.
            // In both cases the same cached object is returned on every later call.
            if (string.IsNullOrWhiteSpace(m_Tempfilename))
            {
                if (m_Metafile != null)
                    return m_Metafile;

                Position = 0;
                // When the report's correction factor is more than 0.1 from 1, the Metafile is
                // built from a text-scaled copy made by Correct; otherwise it is read directly
                // through Read, which also keeps the raw records.
                var factor = Report.CorrectionNeeded();
                if (!FloatEx.Nearby(factor, 1, 0.1f))
                {
                    using (Stream corstr = new MemoryStream())
                    {
                        Correct(this, corstr, factor);
                        Position = 0;
                        corstr.Position = 0;
                        m_Metafile = new Metafile(corstr);
                    }
                }
                else
                    m_Metafile = Read(this);
                return m_Metafile;
            }
            else
            {
                if (m_Metafile == null)
                {
                    m_Metafile = Read(new MemoryStream(File.ReadAllBytes(m_Tempfilename)));
                }
                return m_Metafile;
            }

        }

        public MetafileHeader MetafileHeader
        {
            get
            {
                if (string.IsNullOrWhiteSpace(m_Tempfilename))
                {
                    // Each source is read without building a Metafile where possible: the cached
                    // object's header, else the header parsed from this stream at position 0, else
                    // the header read from the temp file path.
                    if (m_Metafile != null)
                        return m_Metafile.GetMetafileHeader();
                    Position = 0;
                    return System.Drawing.Imaging.Metafile.GetMetafileHeader(this);
                }
                else
                {
                    var ret = System.Drawing.Imaging.Metafile.GetMetafileHeader(m_Tempfilename);
                    return ret;
                }
            }
        }

        override public void Close()
        {
            if (m_Metafile != null)
            {
                m_Metafile.Dispose();
                m_Metafile = null;
            }
            // A failed delete is only traced, so closing never throws for a locked or already
            // missing temp file.
            if (!string.IsNullOrWhiteSpace(m_Tempfilename))
            {
                if (File.Exists(m_Tempfilename))
                    try
                    {
                        File.Delete(m_Tempfilename);
                    }
                    catch (Exception ce)
                    {
                        Helper.TraceException(ReportsOpcodes.KernelErrors, ce);
                    }
            }
            m_Tempfilename = null;
            base.Close();
        }

        /// <summary>
        /// Gets the emf dimensions in pixels
        /// </summary>
        public SizeF Size
        {
            get
            {
                // Bounds is in device pixels, so this is the pixel size of the page as recorded.
                return MetafileHeader.Bounds.Size;
            }
        }

        /// <summary>
        /// Gets the emf dimensions in millimeters
        /// </summary>
        public SizeF SizeMM
        {
            get
            {
                var EMFheader = MetafileHeader;
                // Pixels divided by DPI times 25.4, e.g. 794 px at 96 DPI gives about 210.1 mm.
                return new SizeF(EMFheader.Bounds.Size.Width / EMFheader.DpiX * 25.4f, EMFheader.Bounds.Size.Height / EMFheader.DpiY * 25.4f);
            }
        }

        /// <summary>
        /// Moves the page into a temp file so the base stream can be released; afterwards reads go
        /// through m_Tempfilename.
        /// </summary>
        public void ToFile()
        {
            if (m_Metafile != null)
            {
                // A page created from a Metafile still has an empty base stream, so the Metafile
                // is serialized first; otherwise its content would be lost when it is disposed
                // below.
                if (m_baseStream is MemoryStream && m_baseStream.Length == 0)
                    m_baseStream = new MemoryStream(MetafileToByteArray(m_Metafile));
                m_Metafile.Dispose();
                m_Metafile = null;
            }
            m_baseStream.Position = 0;
            FileInfo tempfilename;
            // A set Name becomes the temp file name; otherwise a generated name with the .emf
            // extension is used.
            if (string.IsNullOrWhiteSpace(this.Name))
                tempfilename = ReportTempFiles.CreateTempFileExtention(".emf", false);
            else
                tempfilename = ReportTempFiles.CreateTempFile(Name, false);
            using (var tempfilestream = tempfilename.Create())
            {
                var factor = Report.CorrectionNeeded();
                // The same text-scale correction as in Metafile() is applied to the written file,
                // here with a 0.05 tolerance.
                if (!FloatEx.Nearby(factor, 1.0f, 0.05f))
                {
                    Correct(this, tempfilestream, factor);
                    Position = 0;
                }
                else
                    m_baseStream.CopyTo(tempfilestream);
            }
            m_Tempfilename = tempfilename.FullName;
            // The base stream is closed and set to null; EnsureStream reloads it from the temp
            // file when records are needed again.
            m_baseStream.Close();
            m_baseStream.Dispose();
            m_baseStream = null;
        }

        public void Save(string newfilename)
        {
            // Goes through Metafile(), so a pending text-scale correction is part of the saved
            // file.
            SaveMetaFile(Metafile(), newfilename);
        }

        public string Name { get; set; }
        public int PageNumber { get; set; }          // Seite, nicht bei Bedarfsergõnzung
        public bool AdditionalPage { get; set; }     // fahrt Bedarfsergõnzung
        public string Condition { get; set; }
        public MarginsF Margin { get; set; }

        #region Static himmel und Hšlle

        /// <summary>
        /// Both are drawn at the origin with emf1's size in millimetres; image goes first, so
        /// emf1's content lies on top of it.
        /// </summary>
        public static Metafile Combine(Metafile emf1, Image image)
        {
            Metafile mf = null;

            using (var str = new MemoryStream())
            {
                var bitmap = new Bitmap(1, 1);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    IntPtr xhdc = g.GetHdc();
                    mf = new Metafile(str, xhdc);
                    g.ReleaseHdc();
                }
                using (Graphics graf = Graphics.FromImage(mf))
                {
                    var h = ReportHelper.ToMillimeters(emf1.Width, emf1.HorizontalResolution);
                    var v = ReportHelper.ToMillimeters(emf1.Height, emf1.VerticalResolution);
                    graf.PageUnit = GraphicsUnit.Millimeter;
                    graf.DrawImage(image, 0, 0, h, v);
                    graf.DrawImage(emf1, 0, 0, h, v);
                }
            }
            return mf;
        }
        public static Metafile Combine(Metafile emf1, Image image, MarginsF margininmm)
        {
            // With no margins and no image, emf1 itself is returned, not a copy, so the caller
            // must not dispose it as if it were new.
            if (margininmm == MarginsF.Empty && image == null)
                return emf1;

            var h = ReportHelper.ToMillimeters(emf1.Width, emf1.HorizontalResolution);
            var v = ReportHelper.ToMillimeters(emf1.Height, emf1.VerticalResolution);
            Metafile mf = null;
            var bitmap = new Bitmap(1, 1);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr xhdc = g.GetHdc();
                /*Referenz-DPI = 96*/
                mf = new Metafile(xhdc, new Rectangle(0, 0, (int)Math.Round(h), (int)Math.Round(v)), MetafileFrameUnit.Millimeter, EmfType.EmfPlusDual);
                g.ReleaseHdc();
            }
            using (Graphics g = Graphics.FromImage(mf))
            {
                var fr = new RectangleF(0, 0, h, v);
                fr = RectangleFEx.Padding(fr, margininmm);
                g.PageUnit = GraphicsUnit.Millimeter;
                // Scales drawing by physical over logical DPI, e.g. 1.25 when the physical DPI is
                // 120 and the logical DPI is 96. The margin-padded rectangle fr receives both the
                // optional image and emf1.
                g.ScaleTransform(DPIHelper.PhysicalDPI.X / DPIHelper.DPIs.X, DPIHelper.PhysicalDPI.Y / DPIHelper.DPIs.Y);
                if (image != null)
                    g.DrawImage(image, fr);
                g.DrawImage(emf1, fr);
            }
            return mf;
        }

        /// <summary>
        /// Verschiebt den EMF in die euclidische Ebene
        /// </summary>
        public Metafile Moveto(RectangleF r)
        {
            Metafile mf = null;
            var bitmap = new Bitmap(1, 1);
            var osize = this.SizeMM;
            // An empty size falls back to the page's own size in millimetres, so only the offset
            // in r takes effect.
            if (r.Size == System.Drawing.SizeF.Empty)
                r.Size = osize;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr xhdc = g.GetHdc();
                // The new frame starts at 0,0 with r's size, and the page is drawn unscaled at r's
                // rounded position, so r's X and Y shift the content within the frame.
                mf = new Metafile(xhdc, new RectangleF(0, 0, r.Width, r.Height), MetafileFrameUnit.Millimeter, EmfType.EmfPlusDual);
                g.ReleaseHdc();
            }
            using (Graphics g = Graphics.FromImage(mf))
            {
                g.PageUnit = GraphicsUnit.Millimeter;
                g.DrawImageUnscaled(this.Metafile(), Rectangle.Round(r));
            }
            return mf;
        }

        /// <summary>
        /// Verschiebt den EMF in die euclidische Ebene
        /// </summary>
        public Metafile MovetoInPixel(RectangleF r)
        {
            Metafile mf = null;
            var bitmap = new Bitmap(1, 1);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr xhdc = g.GetHdc();
                // The same as Moveto, but the frame and page units are pixels and an empty size is
                // not replaced.
                mf = new Metafile(xhdc, new RectangleF(0, 0, r.Width, r.Height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                g.ReleaseHdc();
            }
            using (Graphics g = Graphics.FromImage(mf))
            {
                g.PageUnit = GraphicsUnit.Pixel;
                g.DrawImageUnscaled(this.Metafile(), Rectangle.Round(r));
            }
            return mf;
        }

        /// <summary>A metafile read from a stream, whose records are kept for MetafileToByteArray.</summary>
        static Metafile Read(Stream stream)
        {
            // The bytes are copied once into records, and two separate arrays are taken from it:
            // one backs the Metafile and one is stored in s_Records keyed by that Metafile. The
            // weak table keeps the stored bytes only as long as the Metafile object is alive.
            var records = new MemoryStream();
            stream.CopyTo(records);
            var mf = new Metafile(new MemoryStream(records.ToArray()));
            s_Records.Add(mf, records.ToArray());
            return mf;
        }

        public static byte[] MetafileToByteArray(Metafile mf)
        {
            byte[] records;
            // Off Windows NT the records kept by Read are returned as they are; any other Metafile
            // goes through the gdi32 path.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT && s_Records.TryGetValue(mf, out records))
                return records;
            // GetHenhmetafile leaves a GDI+ Metafile unusable afterwards, so the handle is taken
            // from a clone and the caller's object stays valid.
            var mf1 = (Metafile)mf.Clone();
            var henhmetafile = mf1.GetHenhmetafile();
            // The first call, with a null buffer, only returns the required size; the second fills
            // the buffer, and a result of 0 is turned into an exception.
            uint bufferSize = GetEnhMetaFileBits(henhmetafile, 0, null);
            byte[] buffer = new byte[bufferSize];
            if (GetEnhMetaFileBits(henhmetafile, bufferSize, buffer) <= 0)
                throw new SystemException("GetEnhMetaFileBits");
            DeleteEnhMetaFile(henhmetafile);
            mf1.Dispose();
            return buffer;
        }

        public byte[] ToByteArray()
        {
            return MetafileToByteArray(Metafile());
        }

        public void EnsureStream()
        {
            // A readable, non-empty stream is kept; only an empty one is rebuilt from the cached
            // Metafile or the temp file.
            if (this.CanRead && this.Length > 0)
                return;
            // A page written to its temp file (ToFile) is read back from there.
            if (m_Metafile == null && !string.IsNullOrWhiteSpace(m_Tempfilename))
                SetNewBasestream(new System.IO.MemoryStream(File.ReadAllBytes(m_Tempfilename)));
            else
                SetNewBasestream(new System.IO.MemoryStream(MetafileToByteArray(m_Metafile)));
        }

        static Int32 FormatRange(System.Windows.Forms.RichTextBox rtb, Graphics gr)
        {
            STRUCT_CHARRANGE cr;
            // cpMin 0 with cpMax -1 selects the control's whole text.
            cr.cpMin = 0;
            cr.cpMax = -1;

            STRUCT_RECT rc;

            // The layout and page rectangles are both 10000 by 10000; EM_FORMATRANGE measures them
            // in twips.
            rc.top = 0;
            rc.bottom = 10000;
            rc.left = 0;
            rc.right = 10000;

            STRUCT_RECT rcPage;
            rcPage.top = 0;
            rcPage.bottom = rc.bottom;
            rcPage.left = 0;
            rcPage.right = rc.right;

            IntPtr hdc = gr.GetHdc();

            STRUCT_FORMATRANGE fr;
            fr.chrg = cr;
            fr.hdc = hdc;
            fr.hdcTarget = hdc;
            fr.rc = rc;
            fr.rcPage = rcPage;

            // A wParam of 1 asks the control to render the text onto hdc, not just measure it.
            Int32 draw = 1;
            // The struct is copied into unmanaged memory for the message and freed right after
            // SendMessage returns; the HDC is released at the end.
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fr));
            Marshal.StructureToPtr(fr, lParam, false);
            var Res = SendMessage(rtb.Handle, EM_FORMATRANGE, draw, lParam);
            Marshal.FreeCoTaskMem(lParam);
            gr.ReleaseHdc(hdc);
            return Res;
        }

        /// <summary>
        /// **Unstable** Creates an emf file from a rtf text
        /// converting it into a metafile seems to cause garbled page dimensions
        /// </summary>
        internal static byte[] CreateFromRTF(string text)
        {
            // Any exception during creation yields an empty byte array instead of an error.
            try
            {
                Metafile mf;
                using (var str = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromHwndInternal(IntPtr.Zero))
                    {
                        IntPtr xhdc = g.GetHdc();
                        mf = new Metafile(str, xhdc);
                        g.ReleaseHdc();
                        using (Graphics graf = Graphics.FromImage(mf))
                        {
                            RichTextBox rtb = new RichTextBox();

                            rtb.Rtf = text;
                            rtb.CreateControl();
                            // A diagonal line from 0,0 to 200,200 is recorded before the rich text
                            // is rendered into the same metafile.
                            graf.DrawLine(Pens.Black, new Point(0, 0), new Point(200, 200));
                            FormatRange(rtb, graf);
                        }
                    }
                }
                return MetafileToByteArray(mf);
            }
            catch (Exception)
            {
            }
            return new byte[0];
        }

        public static void SaveMetaFile(Metafile m, string filename)
        {
            // The handle is taken from a clone for the same reason as in MetafileToByteArray.
            // CopyEnhMetaFile writes the file, and both GDI handles are then freed.
            m = (Metafile)m.Clone();
            IntPtr henhmetafile = m.GetHenhmetafile();
            IntPtr henhmetafile2 = CopyEnhMetaFile(henhmetafile, filename);
            DeleteEnhMetaFile(henhmetafile2);
            DeleteEnhMetaFile(henhmetafile);
            m.Dispose();
        }

        #endregion static

        #region for debug

        public static System.Drawing.Bitmap ToBitmap(Metafile mf)
        {
            GraphicsUnit gu = GraphicsUnit.Pixel;
            // GetBounds here returns pixel bounds, which set the bitmap size. The 300 DPI setting
            // only changes the bitmap's stated resolution, not its pixel count.
            RectangleF sourceRectangle = mf.GetBounds(ref gu);
            Bitmap bitmap = new Bitmap((int)sourceRectangle.Width, (int)sourceRectangle.Height);
            bitmap.SetResolution(300, 300);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // The white fill gives the bitmap an opaque background before the metafile is
                // drawn over it.
                g.FillRectangle(new SolidBrush(Color.White), sourceRectangle);
                g.DrawImage(mf, 0, 0, (int)sourceRectangle.Width, (int)sourceRectangle.Height);
            }
            return bitmap;
        }

        #endregion debug

        #region relevant for ReportGrif

        /// <summary>
        /// returns an empty page in given size
        /// </summary>
        public static EMFStream EmptyPage(SizeF size, float dpi)
        {
            // Any failure returns null instead of throwing, so callers must check the result.
            try
            {
                Metafile mf;
                using (var str = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromHwndInternal(IntPtr.Zero))
                    {
                        IntPtr xhdc = g.GetHdc();
                        mf = new Metafile(str, xhdc);
                        g.ReleaseHdc();
                        using (Graphics graf = Graphics.FromImage(mf))
                        {
                            graf.PageUnit = GraphicsUnit.Millimeter;
                            // The white line runs from the origin to the page's far corner in
                            // millimetres, giving the recording content across the whole size.
                            // SetDPIsPage then rewrites the header for that size and DPI.
                            graf.DrawLine(Pens.White, new PointF(0, 0), size.ToPointF());
                        }
                    }
                }
                var ms = Create(mf);
                ms.SetDPIsPage(size, (int)dpi, (int)dpi);
                return ms;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// returns an empty page in given size
        /// </summary>
        public static EMFStream EmptyPage(EMFStream origpageemfstream)
        {
            // The new page takes the original's size in millimetres and its horizontal DPI for
            // both axes.
            return EMFStream.EmptyPage(origpageemfstream.SizeMM, origpageemfstream.MetafileHeader.DpiX);
        }

        /// <summary>
        /// Lines are mixed: AppendLine uses the platform newline, while the formatted lines end in
        /// a bare \n.
        /// </summary>
        public string Info2String()
        {
            var myHeader = MetafileHeader;
            var sb = new System.Text.StringBuilder("EMF Header\n");
            sb.AppendLine("  Bounds: " + myHeader.Bounds);
            sb.AppendFormat("  Version:{0:X}\n", myHeader.Version);
            sb.AppendLine("  EmfPlusHeaderSize: " + myHeader.EmfPlusHeaderSize);
            sb.AppendLine("  MetafileSize: " + myHeader.MetafileSize);
            sb.AppendFormat("  DPI: {0} / {1}\n", myHeader.DpiX, myHeader.DpiY);
            sb.AppendFormat("  LDPI: {0} / {1}\n", myHeader.LogicalDpiX, myHeader.LogicalDpiY);
            sb.AppendFormat("  Type: {0}\n", myHeader.Type);
            return sb.ToString();
        }

        /// <summary>
        ///    Gets the sub images rectangle of this metafile in millimeter units
        /// </summary>
        public RectangleF BoundsInMM()
        {
            GraphicsUnit GraphicsUnit = GraphicsUnit.Millimeter;
            // GetBounds may return its result in a unit other than the one asked for, and it
            // reports that unit back through the ref argument, which is checked next.
            RectangleF r = this.Metafile().GetBounds(ref GraphicsUnit);
            if (GraphicsUnit != GraphicsUnit.Millimeter)
            {
                var header = MetafileHeader;
                // hack for .NET 2.0
                float dpi = header.DpiX;
                // A DPI within 1 of 72, e.g. 71.5, is treated as 96 before the bounds are
                // converted to millimetres.
                if (FloatEx.Nearby(dpi, 72, 1))
                    dpi = 96;
                r.X = Layouter.ConvertUnits(dpi, r.X, GraphicsUnit, GraphicsUnit.Millimeter);
                r.Y = Layouter.ConvertUnits(dpi, r.Y, GraphicsUnit, GraphicsUnit.Millimeter);
                r.Width = Layouter.ConvertUnits(dpi, r.Width, GraphicsUnit, GraphicsUnit.Millimeter);
                r.Height = Layouter.ConvertUnits(dpi, r.Height, GraphicsUnit, GraphicsUnit.Millimeter);
            }
            return r;
        }

        internal RectangleF HeaderBoundsInMM()
        {
            // Takes the first EmfHeader record and returns its rclBounds unconverted through
            // ToRectangle.
            var EMFH = (from emfh in this.GetEmfStructs()
                        where emfh.type == EmfPlusRecordType.EmfHeader
                        select emfh).FirstOrDefault();
            var h = ModifyEmf.ByteArray2Struct<ModifyEmf.ENHMETAHEADER>(EMFH.buffer);

            return h.rclBounds.ToRectangle();
        }

        /// <summary>
        /// Creates an exact copy of this instance.
        /// </summary>
        public object Clone()
        {
            // The copy wraps a clone of this page's Metafile, so a pending correction is part of
            // it. Only Margin, Name and PageNumber are copied; AdditionalPage and Condition keep
            // their defaults.
            Metafile mf = Metafile();
            mf = (Metafile)mf.Clone();
            var newfile = Create(mf);
            newfile.Margin = this.Margin;
            newfile.Name = this.Name;
            newfile.PageNumber = this.PageNumber;
            return newfile;
        }
        #endregion ReportGrif
    }
    // class EMFStream
#pragma warning restore 1591
}
