namespace Torderel.Framework.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    ///     Reads the virtual files of a drop (e.g. mail attachments dragged out of a mail program), which come
    ///     as a file group descriptor and file contents instead of file paths, and stores them as real files.
    /// </summary>
    public static class DragDropFiles
    {
        private const int HeaderSize = 72;      // FILEDESCRIPTOR up to cFileName
        private const int NameLength = 260;     // MAX_PATH

        /// <summary>
        ///     Stores the dropped virtual files in a new temporary folder and returns them; an empty list when the
        ///     drop holds none.
        /// </summary>
        /// <param name="data">The data of the drop.</param>
        public static IList<FileInfo> GetFiles(IDataObject data)
        {
            List<FileInfo> files = new List<FileInfo>();
            bool unicode = data.GetDataPresent("FileGroupDescriptorW");
            MemoryStream descriptor = data.GetData(unicode ? "FileGroupDescriptorW" : "FileGroupDescriptor") as MemoryStream;
            if (descriptor == null)
            {
                return files;
            }

            byte[] bytes = descriptor.ToArray();
            int count = BitConverter.ToInt32(bytes, 0);
            int nameBytes = unicode ? NameLength * 2 : NameLength;
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int index = 0; index < count; index++)
            {
                int offset = 4 + index * (HeaderSize + nameBytes) + HeaderSize;
                string name = (unicode ? Encoding.Unicode : Encoding.Default).GetString(bytes, offset, nameBytes);
                name = Path.GetFileName(name.Substring(0, name.IndexOf('\0') < 0 ? name.Length : name.IndexOf('\0')));
                byte[] contents = GetContents(data, index);
                if (contents == null || name.Length == 0)
                {
                    continue;
                }

                string path = Path.Combine(folder, name);
                File.WriteAllBytes(path, contents);
                files.Add(new FileInfo(path));
            }

            return files;
        }

        /// <summary>
        ///     The contents of the file at the index, or null when the drop does not give them: the managed data
        ///     object hands out the contents of the first file only.
        /// </summary>
        private static byte[] GetContents(IDataObject data, int index)
        {
            MemoryStream contents = index == 0 ? data.GetData("FileContents") as MemoryStream : null;
            return contents == null ? null : contents.ToArray();
        }
    }
}
