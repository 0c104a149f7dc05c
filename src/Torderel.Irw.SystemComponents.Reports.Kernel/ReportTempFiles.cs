using System;
using System.IO;
using System.Globalization;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  /// <summary>
  /// Temporär verwaltete Dateien für den Repotserver.
  /// </summary>
  public class ReportTempFiles : IDisposable
  {
    /// <summary>
    /// Root folder of this instance; set to null once the folder has been deleted.
    /// </summary>
    private string m_TempDir;

    /// <summary>
    /// Shared root instance. It is created lazily by GetTempFiles and cleared when it is disposed.
    /// </summary>
    private static ReportTempFiles m_TempFile;

    /// <summary>
    /// Create a temporary directory for the report server. This do not use as singleton pattern 
    /// </summary>
    public ReportTempFiles(string addpath)
    {
      // A per-caller folder always lies under the shared root, so disposing the root also removes
      // it.
      m_TempDir = Path.Combine(GetTempFiles().m_TempDir, addpath);
      int count = 0;
      // On a name clash the counter is appended as a nested level rather than as a sibling. For
      // example "x" becomes "x\0", then "x\0\1".
      while (Directory.Exists(m_TempDir))
      {
        m_TempDir = Path.Combine(m_TempDir, count++.ToString(CultureInfo.InvariantCulture));
      }
      Directory.CreateDirectory(m_TempDir);
    }

    /// <summary>
    /// Only GetTempFiles calls this, so there is one root per process until CleanUp.
    /// </summary>
    private ReportTempFiles()
    {
      CreateTempDir();
    }

    /// <summary>
    /// The finalizer deletes the folder too, so an instance that is never disposed still removes
    /// its files when it is collected.
    /// </summary>
    ~ReportTempFiles()
    {
      Dispose(false);
    }

    #region IDisposable Members

    /// <summary>
    /// <see cref="M:System.IDisposable.Dispose"/>.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Both branches delete this instance's folder. The root branch also clears the static field,
    /// so the next request builds a fresh root.
    /// </summary>
    private void Dispose(bool disposing)
    {
      try
      {
        if (m_TempFile != null && m_TempFile == this)
        {
          DestroyTempdir();
          m_TempFile = null;
          m_TempDir = null;
        }
        else
          // this is a subdir not the global instance
        {
          DestroyTempdir();
          m_TempDir = null;
        }
      }
      catch (System.SystemException ex)
      {
        Helper.TraceError(ReportsOPCodes.Common, ex);
      }
    }

    #endregion

    private static ReportTempFiles GetTempFiles()
    {
      if (m_TempFile == null)
      {
        m_TempFile = new ReportTempFiles();
      }
      return m_TempFile;
    }

    /// <summary>
    /// Cleanup all temporary files
    /// </summary>
    public static void CleanUp()
    {
      // The null check stops CleanUp from creating a root only to delete it again.
      if (m_TempFile != null)
      {
        GetTempFiles().Dispose();
      }
    }

    /// <summary>
    /// Create a temporary file
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="overrideexisting"></param>
    /// <returns></returns>
    public static FileInfo CreateTempFile(string filename, bool overrideexisting)
    {
      return GetTempFiles().CreateTempFileInternal(filename, null, overrideexisting);
    }

    /// <summary>
    /// Create a temporary file in a sub directory
    /// </summary>
    /// <param name="subDir"></param>
    /// <param name="filename"></param>
    /// <param name="overrideexisting"></param>
    /// <returns></returns>
    /// <remarks>
    /// Das wird verwendet, um temporären Dateinamen Plots zu erhalten, die im Reportserver 
    /// Directory abgelegt werden. Diese werden beim Laden und beim Speicher abgefragt, um 
    /// die Struktur richtig zu erstellen
    /// </remarks>
    public static FileInfo CreateTempFileInSubDir(string subDir, string filename, bool overrideexisting)
    {
      return GetTempFiles().CreateTempFileInSubDirInternal(subDir, filename, null, overrideexisting);
    }

    /// <summary>
    /// Create temporary file with giving file extension
    /// </summary>
    /// <param name="extention"></param>
    /// <param name="overrideexisting"></param>
    /// <returns></returns>
    public static FileInfo CreateTempFileExtention(string extention, bool overrideexisting)
    {
      return GetTempFiles().CreateTempFileInternal(null, extention, overrideexisting);
    }

    /// <summary>
    /// Create a temporary file at subdirectory of the TempFile root with detail <paramref name="application"/>. 
    /// </summary>
    /// <param name="application"></param>
    /// <param name="file"></param>
    /// <returns></returns>
    public static FileInfo CreateTempFile(string application, string file)
    {
      return GetTempFiles().CreateTempFileInternal(application, file);
    }

    /// <summary>
    /// Create a temporary file with any file name
    /// </summary>
    /// <returns></returns>
    public static FileInfo CreateTempFile()
    {
      return GetTempFiles().CreateTempFileInternal(null, null, false);
    }

    private FileInfo CreateTempFileInternal(String filename, String extention, bool overrideexisting)
    {
      if (string.IsNullOrEmpty(filename))
      {
        // The default name comes from a new GUID in hex without dashes, so two calls within the
        // same tick still get different base names even though no file is created here.
        filename = Guid.NewGuid().ToString("N");
      }
      if (string.IsNullOrEmpty(extention))
      {
        extention = ".tmp";
      }
      // The extension is added only when the name has none, so "a.txt" stays "a.txt" while "a"
      // becomes "a.tmp".
      if (string.IsNullOrEmpty(Path.GetExtension(filename)))
      {
        filename += extention;
      }
      string fullname = Path.Combine(m_TempDir, filename);
      FileInfo info = new FileInfo(fullname);
      // No file is created here; only the name is checked. Two callers can therefore receive the
      // same free name.
      if (overrideexisting == false)
      {
        int count = 0;
        while (info.Exists)
        {
          // The counter goes after the base name of the first candidate, not the last one, so
          // "a.tmp" becomes "a0.tmp", then "a1.tmp".
          info = new FileInfo(Path.Combine(info.DirectoryName, Path.GetFileNameWithoutExtension(fullname) + count + info.Extension));
          count++;
        }
      }
      return info;
    }

    private FileInfo CreateTempFileInSubDirInternal(String subDir, String filename, String extention, bool overrideexisting)
    {
      // A missing subDir gets a new "SubDirN" folder under the root. A given subDir is used as it
      // is and is not created.
      if (string.IsNullOrEmpty(subDir))
      {
        subDir = CreateSubDirInTempDir(subDir);
      }
      if (string.IsNullOrEmpty(filename))
      {
        filename = Math.Abs(Environment.TickCount).ToString("X8");
      }
      if (string.IsNullOrEmpty(extention))
      {
        extention = ".tmp";
      }
      if (string.IsNullOrEmpty(Path.GetExtension(filename)))
      {
        filename += extention;
      }
      string fullname = Path.Combine(subDir, filename);
      FileInfo info = new FileInfo(fullname);
      if (overrideexisting == false)
      {
        int count = 0;
        while (info.Exists)
        {
          info = new FileInfo(Path.Combine(info.DirectoryName, Path.GetFileNameWithoutExtension(fullname) + count + info.Extension));
          count++;
        }
      }
      return info;
    }

    /// <summary>
    /// Calc a temp filename for the giving application and file 
    /// </summary>
    /// <param name="application"></param>
    /// <param name="file"></param>
    /// <returns></returns>
    private String GetTempFilename(string application, string file)
    {
      // The file name must carry an extension, for example "plot.png".
      Guard.ArgumentMatchesCondition(Path.GetExtension(file).Length > 0, "file without an extention");
      string dir = Path.Combine(m_TempDir, application);

      if (!Directory.Exists(dir))
      {
        Directory.CreateDirectory(dir);
      }
      string fullname = Path.Combine(dir, file);
      return fullname;
    }

    /// <summary>
    /// Unlike the other overloads, this one creates or truncates the file as an empty file straight
    /// away.
    /// </summary>
    private FileInfo CreateTempFileInternal(String application, String file)
    {
      string fullname = GetTempFilename(application, file);

      FileInfo info = new FileInfo(fullname);
      FileStream fs = info.Create();
      fs.Close();
      return info;
    }

    private void CreateTempDir()
    {
      string basedir = Path.GetTempPath();

      string dir;
      int count = 0;
      do
      {
        // The first free "ReportsN" under the system temp path is used, so parallel processes each
        // get their own root.
        dir = Path.Combine(basedir, "Reports" + count++);
      }
      while (Directory.Exists(dir));

      m_TempDir = dir;
      Directory.CreateDirectory(m_TempDir);
    }

    private string CreateSubDirInTempDir(string subDir)
    {
      string basedir = m_TempDir;
      int count = 0;
      string dir;
      do
      {
        dir = Path.Combine(basedir, "SubDir" + count++);
      }
      while (Directory.Exists(dir));

      Directory.CreateDirectory(dir);
      return dir;
    }

    private void DestroyTempdir()
    {
      try
      {
        if (string.IsNullOrEmpty(m_TempDir))
          return;
        // Deletes recursively, which includes every per-caller folder created under this root.
        Directory.Delete(m_TempDir, true);
        m_TempDir = null;
      }
      catch (System.SystemException ex)
      {
        Helper.TraceError(ReportsOPCodes.ReportServer, ex);
      }
    }
  }
}
