using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Torderel.Irw.Kernel.Kernel.Exceptions
{
    /// <summary>
    /// How much a dump of the process holds.
    /// </summary>
    public enum MiniDumpTypes
    {
        /// <summary>No dump.</summary>
        None,

        /// <summary>The process, its threads and the exception.</summary>
        Normal,

        /// <summary>Also the loaded modules.</summary>
        WithModules,

        /// <summary>Also the memory counters.</summary>
        WithFullMemory
    }

    /// <summary>
    /// Writes a dump of the running process for the support. The Windows minidump writer is not
    /// available here, so the nearest managed thing is written: a text file with the process, its
    /// threads, (by type) its modules and memory counters, and the exception.
    /// </summary>
    public static class MiniDump
    {
        /// <summary>Name of the application setting that names the configured dump type.</summary>
        public const string ConfiguredTypeSetting = "MiniDumpType";

        /// <summary>The dump type named by the application setting, <see cref="MiniDumpTypes.Normal"/> when none is set.</summary>
        public static MiniDumpTypes GetConfiguredMiniDumpType()
        {
            MiniDumpTypes type;
            string configured = ConfigurationManager.AppSettings[ConfiguredTypeSetting];
            return Enum.TryParse(configured, true, out type) ? type : MiniDumpTypes.Normal;
        }

        /// <summary>
        /// Writes the dump into the file.
        /// </summary>
        /// <param name="fileName">The file.</param>
        /// <param name="exception">The exception the dump is for, or null.</param>
        /// <param name="type">How much the dump holds; <see cref="MiniDumpTypes.None"/> writes nothing.</param>
        /// <returns>Whether the file was written.</returns>
        public static bool CreateDump(string fileName, Exception exception, MiniDumpTypes type)
        {
            if (type == MiniDumpTypes.None || string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            try
            {
                StringBuilder text = new StringBuilder();
                using (Process process = Process.GetCurrentProcess())
                {
                    text.AppendFormat(CultureInfo.InvariantCulture, "Process {0} ({1}), started {2:s}, dump {3:s}, type {4}", process.ProcessName, process.Id, process.StartTime, DateTime.Now, type).AppendLine();
                    text.AppendFormat(CultureInfo.InvariantCulture, "Threads: {0}", process.Threads.Count).AppendLine();
                    if (type == MiniDumpTypes.WithModules || type == MiniDumpTypes.WithFullMemory)
                    {
                        foreach (ProcessModule module in process.Modules)
                        {
                            text.AppendLine("Module: " + module.FileName);
                        }
                    }
                    if (type == MiniDumpTypes.WithFullMemory)
                    {
                        text.AppendFormat(CultureInfo.InvariantCulture, "WorkingSet={0} PrivateBytes={1} VirtualBytes={2} GC={3}",
                            process.WorkingSet64, process.PrivateMemorySize64, process.VirtualMemorySize64, GC.GetTotalMemory(false)).AppendLine();
                    }
                }
                text.AppendLine(exception == null ? "No exception." : exception.ToString());
                File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
