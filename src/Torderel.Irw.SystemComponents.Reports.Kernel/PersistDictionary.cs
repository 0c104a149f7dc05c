/*
 * Stores named byte blocks in one file and reads them back lazily. The file holds the blocks one
 * after another, then a gzip-compressed table of fixed-size FileHeader records ending in a record
 * whose Length and Position are zero, then an 8-byte trailer with the table's offset and
 * CheckMark. Open reads the tables of the main file and of numbered sibling files into Header
 * objects, LoadEntry reads a block only when asked, and Add keeps new bytes in memory until Save.
 * Save loads every block still on disk, truncates and rewrites the main file, then clears and
 * reopens so headers point at the new layout.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO.Compression;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
    public class PersistDictionary : IDictionary<string, PersistDictionary.Header>
    {
        /// <summary>
        /// Record layout of the index table: with Pack = 1 and a fixed 100-character Unicode key
        /// field, each record marshals to 208 bytes (200 for the key plus two 4-byte ints), so
        /// records can be read back at a constant stride.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
        public struct FileHeader
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
            public string Key;
            public int Length;
            public int Position;
        };

        /// <summary>
        /// Computed once from FileHeader; OpenInternal reads and Save writes index records in
        /// chunks of exactly this size.
        /// </summary>
        private static readonly int m_HeaderSize = Marshal.SizeOf(typeof(FileHeader));
        /// <summary>
        /// Written as the last four bytes of every saved file; OpenInternal rejects a file whose
        /// last four bytes differ.
        /// </summary>
        private const uint CheckMark = 1380075854;

        /// <summary>
        /// Path of the main file from the last Open; Save writes there and LoadEntry derives the
        /// numbered file names from it.
        /// </summary>
        private string m_File;

        /// <summary>
        /// One entry's location and contents: Version selects which file Position and Length refer
        /// to, Data caches bytes read or added, and SaveData holds the bytes Save must write, which
        /// is non-null after Add or after LoadAllEntries.
        /// </summary>
        public class Header
        {
            public string File;
            public int Version;
            public int Length;
            public int Position;
            public object Data;
            public byte[] SaveData;

            public Header(string @file)
            {
                File = @file;
            }

            /// <summary>
            /// Version starts at 0, meaning the main file; OpenInternal overwrites it with the
            /// number of the file the record came from.
            /// </summary>
            public Header(FileHeader filehader)
            {
                File = filehader.Key;
                Version = 0;
                Length = filehader.Length;
                Position = filehader.Position;
            }
        }

        Dictionary<string, Header> m_Base;
        // Set by Remove, so the next Save rewrites the file without the removed entries.
        private bool m_Removed;
        
        public PersistDictionary()
        {
            m_Base = new Dictionary<string, Header>();
        }

        public PersistDictionary(IEqualityComparer<string> comparer)
        {
            m_Base = new Dictionary<string, Header>(comparer);
        }

        /// <summary>
        /// Pins the array so the garbage collector cannot move it while Marshal copies from its
        /// address; the array must hold at least the marshaled size of T.
        /// </summary>
        public static T ByteArrayToStructure<T>(byte[] bytes) where T: struct
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            var stuff = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return  stuff;
        }

        public static byte[] StructureToByteArray<T>(T structure) where T: struct
        {
            byte[] arr = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            Marshal.StructureToPtr(structure, handle.AddrOfPinnedObject(), false);
            handle.Free();
            return arr;
        }

        /// <summary>
        /// Loops because a stream such as GZipStream may return fewer bytes than asked; a result
        /// below count means the stream ended first.
        /// </summary>
        private static int ReadFull(Stream stream, byte[] buffer, int count)
        {
            int total = 0;
            int read;
            while (total < count && (read = stream.Read(buffer, total, count - total)) > 0)
                total += read;
            return total;
        }

        /// <summary>
        /// Reads only the index, not the data blocks, taking the table offset from the first four
        /// of the last 8 bytes. Entries are stored by key, so a record replaces any entry with the
        /// same key loaded before it.
        /// </summary>
        public void OpenInternal(string @file,int version)
        {
            byte[] buffer = new byte[m_HeaderSize];
            using (FileStream filestream = new FileStream(@file, FileMode.Open,
                FileAccess.Read, FileShare.ReadWrite))
            {
                filestream.Seek(-8, SeekOrigin.End);
                uint dataStart;
                BinaryReader br = new BinaryReader(filestream);
                dataStart = br.ReadUInt32();
                Guard.ArgumentMatchesCondition(br.ReadUInt32() == CheckMark,
                    "Wrong File");
                filestream.Position = dataStart;
                using (GZipStream gzip = new GZipStream(filestream, CompressionMode.Decompress, true))
                {
                    // Stops at the terminating record or when fewer than a full record's bytes
                    // remain.
                    while (ReadFull(gzip, buffer, m_HeaderSize) == m_HeaderSize)
                    {
                        FileHeader fh = ByteArrayToStructure<FileHeader>(buffer);

                        if ((fh.Length == 0) && (fh.Position == 0))
                            break;

                        Header h = new Header(fh);
                        h.Version = version;
                        m_Base[h.File] = h;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the main file if it exists, then files 1 to 9 named by inserting the number before
        /// .rbin, for example reports.rbin gives reports3.rbin. A numbered file counts only if
        /// created less than one day before the main file or any time after it; being loaded later,
        /// its entries replace same-key entries from the main file or lower numbers.
        /// </summary>
        public void Open(string @file)
        {
            if (File.Exists(@file))
            {
                OpenInternal(file,0);
            }
            // Set even when the file does not exist yet, so a later Save creates it there.
            m_File = @file;
            string  destpattern = @file.Replace(".rbin","{0}.rbin");
            for (int i = 1; i < 10; i++)
            {
                string destpath = string.Format(destpattern, i);
                if (File.Exists(destpath) && (File.GetCreationTime(destpath) + new 
                     TimeSpan(1,0,0,0) >  File.GetCreationTime(file)))
                            OpenInternal(destpath, i);
            }
        }

        private byte[] LoadEntry(string key)
        {
            Header h;
            if (m_Base.TryGetValue(key, out h))
                return LoadEntry(h);
            return null;
        }

        /// <summary>
        /// Opens the file the header's Version points to and reads Length bytes at Position in a
        /// single Read; a short read gives null and leaves Data unchanged.
        /// </summary>
        private byte[] LoadEntry(Header h)
        {
            string datafile = m_File;
            if (h.Version > 0)
            {
                string  destpattern = m_File.Replace(".rbin","{0}.rbin");
                datafile = string.Format(destpattern,h.Version);
            }
            using (FileStream filestream = new FileStream(datafile, FileMode.Open,
                FileAccess.Read, FileShare.ReadWrite))
            {
                filestream.Position = h.Position;
                byte[] data = new byte[h.Length];
                int readiness = filestream.Read(data, 0, data.Length);
                if (readiness == data.Length)
                {
                    h.Data = data;
                    return data;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Loads all data blocks and returns true when at least one entry holds unsaved data
        /// </summary>
        private bool LoadAllEntries()
        {
            // Entries without SaveData are filled from disk so Save can rewrite them; an entry
            // that already had SaveData got it from Add and so counts as changed.
            bool datachanged = false;
            foreach (Header h in m_Base.Values)
            {
                if (h.SaveData == null)
                {
                    h.SaveData = LoadEntry(h);
                }
                else
                    datachanged = true;
            }
            return datachanged;
        }

        public void Save()
        {
            // The file is rewritten only when some entry was added, changed or removed since the
            // last Open; otherwise the dictionary is only reloaded.
            if (LoadAllEntries() || m_Removed)
            {
                // LoadAllEntries sits on the left of || so it always runs, and it must run before
                // SetLength(0), because the blocks it reads may live in the very file being
                // truncated.
                using (FileStream filestream = new FileStream(this.m_File, FileMode.OpenOrCreate,
                    FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    //alles weg wegschmeissen
                    filestream.SetLength(0);
                    Save(filestream);
                }
                m_Removed = false;
            }
            // Reopening replaces all headers with ones read from disk, so positions match the
            // rewritten file and SaveData is null again.
            Clear();
            Open(m_File);
        }

        /// <summary>
        /// Writes the blocks from the stream's current offset, recording each block's new Position
        /// and Length, then the compressed index, then the trailer; offsets are stored as 32-bit
        /// values.
        /// </summary>
        private void Save(Stream filestream)
        { 
            byte[] buffer;
            foreach (Header h in m_Base.Values)
            {
                h.Position = (int)filestream.Position;
                buffer = h.SaveData;

                // SaveData wins over Data; an entry with neither writes no bytes but still gets an
                // index record.
                if (buffer == null)
                    buffer = h.Data as byte[];

                if (buffer != null)
                {
                    h.Length = buffer.Length;
                    filestream.Write(buffer,0,h.Length);
                }
            }

            uint dataEnd = (uint)filestream.Position;
            // leaveOpen is true so disposing the GZipStream flushes the compressed index without
            // closing the file, which the trailer is written to next.
            using (GZipStream gzip = new GZipStream(filestream, CompressionMode.Compress, true))
            {
                foreach (Header h in m_Base.Values)
                {
                    buffer = StructureToByteArray(
                        new FileHeader {
                            Position = h.Position, 
                            Length = h.Length, 
                            Key = h.File });
                    gzip.Write(buffer, 0, m_HeaderSize);
                }

                // A default record has Length and Position zero, which is what OpenInternal treats
                // as the end of the table.
                FileHeader fnul = new FileHeader();
                buffer = StructureToByteArray(fnul);
                gzip.Write(buffer, 0, m_HeaderSize);
            }

            BinaryWriter  bw = new BinaryWriter(filestream);
            bw.Write(dataEnd);
            bw.Write(CheckMark);
            bw.Flush();
        }

        public Header GetHeader(string key)
        {
            Header v=null;
            if (m_Base.TryGetValue(key, out v))
                return v;
            return null;
        }

        public Stream GetAsStream(string key)
        {
            Header h = GetHeader(key);
            return GetAsStream(h);
        }

        /// <summary>
        /// Stored blocks are expected to be gzip data, as Add(string, Stream) produces; the caller
        /// owns and must dispose the returned stream. Unsaved SaveData is used before reading the
        /// file.
        /// </summary>
        public Stream GetAsStream(Header h)
        {
            if (h==null) 
                return null;
            byte[] data;
            if (h.SaveData != null)
                data = h.SaveData;
            else
                data = LoadEntry(h);
            GZipStream gzip = new GZipStream(
                new MemoryStream(data),
                CompressionMode.Decompress, true);
            return gzip;
        }

        /// <summary>
        /// Keeps an existing header object for the key and sets SaveData, so the next Save treats
        /// the dictionary as changed and writes these bytes as given.
        /// </summary>
        public void Add(string key, byte[] data)
        {
            Header h;
            if (!m_Base.TryGetValue(key, out h))
            {
                h = new Header(key);
            }
            h.Data = h.SaveData = data;
            m_Base[key] = h;
        }

        /// <summary>
        /// Compresses the stream into memory; the GZipStream is disposed before ToArray so its
        /// final block is in the buffer.
        /// </summary>
        public void Add(string key, Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gzip = new GZipStream(ms, CompressionMode.Compress))
                {
                    Helper.CopyStream(stream, gzip);
                }
                Add(key, ms.ToArray());
            }
        }

        public void Add(string key, FileInfo fileinfo)
        {
            using (Stream filestream = Helper.OpenRead(fileinfo))
            {
                Add(key, filestream);
            }
        }

        /// <summary>
        /// Unlike Add(string, byte[]), this throws if the key already exists, because
        /// Dictionary.Add does; the indexer setter goes through here too.
        /// </summary>
        public void Add(string key, Header h)
        {
            m_Base.Add(key, h);
        }

        public bool ContainsKey(string key)
        {
            return m_Base.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return m_Base.Keys; }
        }

        /// <summary>
        /// Records a successful removal so Save rewrites the file even if no entry has new data.
        /// </summary>
        public bool Remove(string key)
        {
            bool removed = m_Base.Remove(key);
            m_Removed |= removed;
            return removed;
        }

        public bool TryGetValue(string key, out Header value)
        {
            Header v;
            bool ret = m_Base.TryGetValue(key, out v);
            value = v;
            return ret;
        }

        public ICollection<Header> Values
        {
            get { return m_Base.Values; }
        }

        public Header this[string key]
        {
            get
            {
                return m_Base[key];
            }
            set
            {
                Add(key, value);
            }
        }

        public void Add(KeyValuePair<string, Header> item)
        {
            ((ICollection<KeyValuePair<string, Header>>)m_Base).Add(item);
        }

        public void Clear()
        {
            m_Base.Clear();
        }

        public bool Contains(KeyValuePair<string, Header> item)
        {
            return ((ICollection<KeyValuePair<string, Header>>)m_Base).Contains(item);
        }

        public void CopyTo(KeyValuePair<string, Header>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, Header>>)m_Base).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_Base.Count; }
        }

        public bool IsReadOnly
        {
            get { return ((ICollection<KeyValuePair<string, Header>>)m_Base).IsReadOnly; }
        }

        public bool Remove(KeyValuePair<string, Header> item)
        {
            bool removed = ((ICollection<KeyValuePair<string, Header>>)m_Base).Remove(item);
            m_Removed |= removed;
            return removed;
        }

        /// <summary>
        /// Only the non-generic enumerator below is backed by the dictionary; this one throws.
        /// </summary>
        public IEnumerator<KeyValuePair<string, Header>> GetEnumerator()
        {
            throw new NotSupportedException();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_Base.GetEnumerator();
        }
    }
}
