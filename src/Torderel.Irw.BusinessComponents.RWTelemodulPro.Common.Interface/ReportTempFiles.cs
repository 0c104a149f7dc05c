/*
 * Manages one process-wide scratch directory for report files through a single instance that is
 * created lazily and held in a static field. The first static call creates a fresh directory under
 * the system temp path, and the CreateTempFile variants then derive names inside it. CleanUp
 * deletes the whole directory and clears the instance, so the next call starts a new directory.
 * Only the application/file variant creates a file on disk; the others return a FileInfo whose
 * path may not exist yet.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    public class ReportTempFiles : IDisposable
    {
        private string m_TempDir;

        // Verwalten der eigenen temporären verzeichnisse
        private static ReportTempFiles m_TempFile;
        
        private ReportTempFiles()
        {
            CreateTempDir();
        }

        ~ReportTempFiles()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not read, so the explicit path and the finalizer path both delete
        /// the directory. Nothing happens once the static instance is cleared, and any
        /// SystemException raised during deletion is swallowed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (m_TempFile != null)
                {
                    DestroyTempdir();
                    m_TempFile = null;
                    m_TempDir = null;
                }
            }
            catch (SystemException)
            {
            }
        }

        #endregion

        #region private functions
        private static ReportTempFiles GetTempFiles()
        {
            if (m_TempFile == null)
            {
                m_TempFile = new ReportTempFiles();
            }
            return m_TempFile;
        }
        /// <summary>
        /// Does nothing if no instance exists, so it never creates a directory just to delete it.
        /// </summary>
        public static void CleanUp()
        {
            if (m_TempFile != null)
            {
                GetTempFiles().Dispose();
            }
        }

        public static FileInfo CreateTempFile(string filename, bool overrideexisting)
        {
            return GetTempFiles().CreateTempFileInternal(filename, null, overrideexisting);
        }

        public static FileInfo CreateTempFileExtention(string extention, bool overrideexisting)
        {
            return GetTempFiles().CreateTempFileInternal(null, extention, overrideexisting);
        }


        public static FileInfo CreateTempFile(string application, string file)
        {
            return GetTempFiles().CreateTempFileInternal(application, file);
        }
        public static FileInfo CreateTempFile()
        {
            return GetTempFiles().CreateTempFileInternal(null, null, false);
        }
        private FileInfo CreateTempFileInternal(string filename, string extention, bool overrideexisting)
        {
            if (string.IsNullOrEmpty(filename))
            {
                // Takes tick count padded to at least 8 digits and keeps the last 8, the
                // fast-changing ones.
                string ticks = Environment.TickCount.ToString("00000000", CultureInfo.InvariantCulture);
                // For example, a tick count of 1234567890 gives the name "34567890", and 123456
                // gives "00123456".
                filename = ticks.Substring(ticks.Length - 8);
            }
            if (string.IsNullOrEmpty(extention))
            {
                extention = ".tmp";
            }
            // An extension already in filename takes precedence, so the extension argument is
            // ignored for a name like "a.pdf".
            if (string.IsNullOrEmpty(Path.GetExtension(filename)))
            {
                filename += extention;
            }
            string full = Path.Combine(this.m_TempDir, filename);
            FileInfo fi = new FileInfo(full);
            if (!overrideexisting)
            {
                int i = 0;
                // Retry names are built from the original base name, not from the previous try: if
                // "report.pdf" exists, the loop tests "report0.pdf", then "report1.pdf", until one
                // is free.
                while (fi.Exists)
                {
                    fi = new FileInfo(
                        Path.Combine(
                            fi.DirectoryName,
                            Path.GetFileNameWithoutExtension(full) + i + fi.Extension));
                    i += 1;
                }
            }

            return fi;
        }

        private string GetTempFilename(string application, string file)
        {
            // The file name must carry an extension, and the application part becomes a
            // subdirectory of the temp directory that is created on demand.
            Guard.ArgumentMatchesCondition(Path.GetExtension(file).Length > 0, "file without an extention");
            string d = Path.Combine(this.m_TempDir, application);
            if (!Directory.Exists(d))
            {
                Directory.CreateDirectory(d);
            }
            return Path.Combine(d, file);
        }

        private FileInfo CreateTempFileInternal(string application, string file)
        {
            string path = this.GetTempFilename(application, file);
            FileInfo fi = new FileInfo(path);
            // Creates the file empty, replacing any existing file of that name, and closes the
            // handle at once so the caller can open the file afterwards.
            fi.Create().Close();
            return fi;
        }

        private void CreateTempDir()
        {
            string tmp = Path.GetTempPath();
            int i = 0;
            string dir;
            // Probes Reports0, Reports1 and so on until it finds a name not yet present, so a
            // directory left over from earlier is never reused.
            do
            {
                dir = Path.Combine(tmp, "Reports" + i++);
            }
            while (Directory.Exists(dir));
            this.m_TempDir = dir;
            Directory.CreateDirectory(this.m_TempDir);
        }

        private void DestroyTempdir()
        {
            try
            {

                if (string.IsNullOrEmpty(this.m_TempDir))
                {
                    return;
                }
                // Deletes recursively, including every file and subdirectory handed out; if
                // deletion fails, m_TempDir stays set.
                Directory.Delete(this.m_TempDir, true);
                this.m_TempDir = null;
            }
            catch (SystemException)
            {
            }
        }
    #endregion
    }
}
