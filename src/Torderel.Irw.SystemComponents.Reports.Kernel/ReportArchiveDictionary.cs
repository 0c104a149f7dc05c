using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
   /// <summary>
   /// Holds one PersistDictionary per application, loaded on first use from
   /// "&lt;RootPath&gt;\&lt;application&gt;.rbin"; application names compare ignoring case.
   /// </summary>
   public class ReportArchiveDictionary
   {
        private Dictionary<string, PersistDictionary> m_Cache;
        private string m_RootPath;

        #region EqualityComparerIgnoreCase

        /// <summary>
        /// Case-insensitive key comparer used for the application cache and for the file names
        /// inside each archive.
        /// </summary>
        private class EqualityComparerIgnoreCase : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return string.Compare(x, y, StringComparison.OrdinalIgnoreCase) == 0;
            }

            /// <summary>
            /// Must agree with Equals: both "Test.xml" and "TEST.XML" hash as "test.xml", so they
            /// land in the same bucket.
            /// </summary>
            public int GetHashCode(string obj)
            {
                return obj.ToLower().GetHashCode();
            }
        }
        #endregion

        public ReportArchiveDictionary()
        {
            Create();
        }
        /// <summary>
        /// Create the empty cache of archives
        /// </summary>
        private void Create()
        {
            m_Cache = new Dictionary<string, PersistDictionary>(new EqualityComparerIgnoreCase());
        }

        public string RootPath
        {
            get { return m_RootPath; }
            set { m_RootPath = value; }
        }

        /// <summary>
        /// For application "Sales" and root "C:\Rep" this gives "C:\Rep\Sales.rbin".
        /// </summary>
        private string GetArchivFileName(string application)
        {
            return Path.Combine(RootPath, application + ".rbin");
        }

        /// <summary>
        /// Looks in "&lt;path&gt;\Reports", not in RootPath, and strips ".rbin", so "Sales.rbin"
        /// yields "Sales".
        /// </summary>
        public IEnumerable<string> GetApplications(string path)
        {
            foreach (FileInfo fi in new DirectoryInfo(Path.Combine(path, "Reports")).GetFiles("*.rbin"))
            {
                yield return fi.Name.Substring(0, fi.Name.Length - ".rbin".Length);
            }
        }
        /// <summary>
        /// all files in application
        /// </summary>
        /// <param name="application"></param>
        /// <returns></returns>
        public IEnumerable<string> GetFiles(string application)
        {
            CheckArchivLoaded(application);
            // Returns the live key collection of the cached archive; adding or removing files
            // while enumerating it changes the collection underneath.
            return m_Cache[application].Keys;
        }
        /// <summary>
        /// all reports with the specified application
        /// </summary>
        /// <param name="application"></param>
        /// <returns>without extension</returns>
        public IEnumerable<string> GetReports(string application)
        {
            CheckArchivLoaded(application);
            // The ".xml" match here is case-sensitive, unlike the key comparer, so "Report.XML" is
            // not listed.
            return from keyvalue in m_Cache[application].Keys where keyvalue.EndsWith(".xml") select keyvalue.Substring(0, keyvalue.Length - ".xml".Length);
        }
        public void RemoveFromArchiv(string application, string name)
        {
            CheckArchivLoaded(application);
            // CheckArchivLoaded returns early when RootPath is empty, so the application may still
            // be absent from the cache.
            if (m_Cache.ContainsKey(application))
            {
                m_Cache[application].Remove(name);
            }
        }
        /// <summary>
        /// Splits at the last backslash: "Sales\test.xml" gives application "Sales" and name
        /// "test.xml". A path without a backslash, or one starting with it, fails the guard.
        /// </summary>
        private static void MakeApplicationNameFromFilename(string filename, out string application, out string name)
        {
            int posslash = filename.LastIndexOf('\\');
            Guard.ArgumentMatchesCondition(posslash > 0, "posslash>0");
            application = filename.Substring(0, posslash);
            name = filename.Remove(0, posslash + 1);
        }
        /// <summary>
        /// add a file, the folder of the file is the application
        /// </summary>
        /// <param name="filename">filename</param>
        public void PutIntoArchiv(string filename)
        {
            string application;
            string name;
            MakeApplicationNameFromFilename(filename, out application, out name);
            PutIntoArchiv(application, name, new FileInfo(filename));
        }
        /// <summary>
        /// add a file in archive
        /// </summary>
        /// <param name="application">form = Directory</param>
        /// <param name="name">Report. file name of the report e.g. test.repdata</param>
        /// <param name="filename">transfer full path filename</param>
        public void PutIntoArchiv(string application, string name, string filename)
        {
            // With a null name, both parts come from the path, but an application given by the
            // caller is kept.
            if (name == null)
            {
                // without a name, application and name are taken from the path
                string applicationPath;
                MakeApplicationNameFromFilename(filename, out applicationPath, out name);
                if (application == null)
                {
                    application = applicationPath;
                }
            }

            PutIntoArchiv(application, name, new FileInfo(filename));
        }
        /// <summary>
        /// add a file in the archive, this will be temporarily stored in the cache and the files will be added to the end physically using the Save method
        /// </summary>
        /// <param name="application">Anwendungsname</param>
        /// <param name="name">Datenname</param>
        /// <param name="fileinfo">Datei</param>
        public void PutIntoArchiv(string application, string name, FileInfo fileinfo)
        {
            Guard.ArgumentNotNullOrEmptyString(application, "application");
            Guard.ArgumentNotNullOrEmptyString(name, "name");
            Guard.ArgumentNotNull(fileinfo, "fileinfo");
            CheckArchivLoaded(application);
            m_Cache[application].Add(name, fileinfo);
        }
        /// <summary>
        /// hinzufügen von bytes as stream im Archive
        /// </summary>
        /// <param name="application"></param>
        /// <param name="name"></param>
        /// <param name="bytes"></param>
        private void PutIntoArchiv(string application, string name, byte[] bytes)
        {
            CheckArchivLoaded(application);
            m_Cache[application].Add(name, bytes);
        }
        /// <summary>
        /// Returns the entry as an XPathDocument when asxml is set, otherwise as the cached data or
        /// a temporary FileInfo; returns null for an unknown application or name. The converted
        /// result is cached on the header, replacing the other kind.
        /// </summary>
        internal object GetFromArchiv(string application, string name, ReportServer server, bool asxml)
        {
            PersistDictionary.Header header = null;
            CheckArchivLoaded(application);
            if (name.ToLower().EndsWith(".xml")) header = null;
            PersistDictionary archiv;
            if (m_Cache.TryGetValue(application, out archiv) && archiv.TryGetValue(name, out header))
            {
                XPathDocument xml = header.Data as XPathDocument;
                if (asxml)
                {
                    if (xml != null)
                    {
                        return xml;
                    }
                }
                else
                {
                    // A non-XML Data value, such as a FileInfo from a previous call, is returned
                    // as it is.
                    if (header.Data != null && xml == null)
                    {
                        return header.Data;
                    }
                }
                    
                // data missing or of the other kind, convert
                using (Stream stream = archiv.GetAsStream(header))
                {
                    if (asxml)
                    {
                        xml = new XPathDocument(stream);
                        header.Data = xml;
                        return header.Data;
                    }

                    // Writes the stored bytes to a temp file so callers get a path on disk.
                    FileInfo fileinfo = ReportTempFiles.CreateTempFile(application, name);
                    using (FileStream filestream = fileinfo.OpenWrite())
                    {
                        Helper.CopyStream(stream, filestream);
                    }
                    header.Data = fileinfo;
                }
                

                return header.Data;
            }
            return null;
        }
         
        internal void ClearArchivCache(string application)
        {
            if (m_Cache.ContainsKey(application))
            {
                m_Cache.Remove(application);
            }
        }

        /// <summary>
        /// to clear the archive in the memory
        /// </summary>
        public void ClearArchiv()
        {
            m_Cache.Clear();
        }
        /// <summary>
        /// Recurses depth-first through all subfolders; existing .rbin archives are left out so an
        /// archive is never packed into itself.
        /// </summary>
        private static IEnumerable<FileInfo> GetReportFiles(DirectoryInfo dirinfo)
        {
            foreach (FileInfo fi in dirinfo.GetFiles("*.*"))
            {
                // archive files are skipped
                if (fi.Extension == ".rbin")
                {
                    continue;
                }
                yield return fi;
            }

            foreach (DirectoryInfo di in dirinfo.GetDirectories())
            {
                foreach (FileInfo fi in GetReportFiles(di))
                {
                    yield return fi;
                }
            }
        }
        /// <summary>
        /// Create archive, from the contents of a folder (with all subfolders)
        /// </summary>
        /// <param name="strdir"></param>
        internal void CreateArchiv(string strdir)
        {
            ClearArchiv();
      
            foreach (DirectoryInfo dirinfo in new DirectoryInfo(strdir).GetDirectories())
            {
                string application = dirinfo.Name;
                foreach (FileInfo fileinfo in GetReportFiles(dirinfo))
                {
                    string name = fileinfo.Name;
                    Console.Write(string.Format("{0} {1} {2}", fileinfo.FullName, application, name));
                    this.PutIntoArchiv(application, name, fileinfo);
                    Console.WriteLine(" gezippt");
                }
            }
        }
        /// <summary>
        /// Replaces the whole cache; files that do not exist are reported and skipped.
        /// </summary>
        internal void CreateArchiv(string[] files, string application)
        {
            ClearArchiv();

            foreach (string file in files)
            {
                FileInfo fileinfo = new FileInfo(file);
                string name = fileinfo.Name;
                Console.Write(string.Format("{0} {1} {2}", fileinfo.FullName, application, name));
                if (!fileinfo.Exists)
                {
                    Console.WriteLine(" gibt es nicht!!");
                    continue;
                }
                this.PutIntoArchiv(application, name, fileinfo);
                Console.WriteLine(" gezippt");
            }
        }
        /// <summary>
        /// when a Dictionary Archiv is not loaded then load this 
        /// </summary>
        /// <param name="application"></param>
        public void CheckArchivLoaded(string application)
        {
            // With no root path nothing is loaded or cached, and callers that index m_Cache
            // directly then throw.
            if (string.IsNullOrEmpty(m_RootPath))
            {
                return;
            }
             
            if (!m_Cache.ContainsKey(application))
            {
                string filename = GetArchivFileName(application);

                // Toleranz wenn die Datei noch nicht existiert anlegen!
                if (File.Exists(filename) == false)
                {
                    Helper.TraceError(ReportsOPCodes.ReportServer, "no Archiv:" + filename);
                    if (Directory.Exists(m_RootPath) == false) {
                        Directory.CreateDirectory(m_RootPath);
                    }
                }

                PersistDictionary dict = new PersistDictionary(new EqualityComparerIgnoreCase());
                dict.Open(filename);
                m_Cache[application]=dict;
            }
        }

        /// <summary>
        /// save all loaded archives of the cache in each their applications corresponding files and a clear of the cache
        /// </summary>
        public void SaveArchiv()
        {
            foreach (PersistDictionary dict in m_Cache.Values)
            {
                dict.Save();
            }
            ClearArchiv();
        }      
    }
   
}
