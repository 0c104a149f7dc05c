using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// examples/PrintHost as its user starts it: its own process under the tests' display, with a folder and a HOME of
    /// its own, whose export settings (the reports' "OptionSettingExport") save into the job's folder without asking.
    /// </summary>
    internal sealed class PrintHostRun : IDisposable
    {
        public PrintHostRun()
        {
            this.Directory = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwPrintHost" + Guid.NewGuid().ToString("N"))).FullName;
            string settings = System.IO.Directory.CreateDirectory(Path.Combine(this.Directory, "home", ".config", "TORDEREL", "Settings")).FullName;
            File.WriteAllText(Path.Combine(settings, "User.config"),
                "<Settings context=\"User\"><Setting key=\"Torderel.Irw.BusinessComponents.Common.ProgrammEinstellungen.OptionSettingExport\" " +
                "type=\"Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Interface.OptionenExportAuswertungenUserSettings\">" +
                "<OptionenExportAuswertungenUserSettings><CheckDialogSpeichernUnterAnzeigen>true</CheckDialogSpeichernUnterAnzeigen>" +
                "<CheckFileWriteOver>true</CheckFileWriteOver></OptionenExportAuswertungenUserSettings></Setting></Settings>");
        }

        public string Directory { get; private set; }

        /// <summary>Writes a data file of the example (';'-separated lines) into the folder; returns its path.</summary>
        public string Write(string name, params string[] lines)
        {
            string file = Path.Combine(this.Directory, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>Runs the example with the job's arguments; returns its exit code and what it printed.</summary>
        public Tuple<int, string> Run(params string[] job)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../examples/PrintHost/bin/Debug/net48/PrintHost.exe")) + "\" -S \"" + string.Join("\" \"", job) + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(this.Directory, "home");
            using (Process host = Process.Start(info))
            {
                var output = host.StandardOutput.ReadToEndAsync();
                var error = host.StandardError.ReadToEndAsync();
                if (!host.WaitForExit(180000))
                {
                    host.Kill();
                    Assert.True(false, "the print host did not end");
                }

                return Tuple.Create(host.ExitCode, output.Result + error.Result);
            }
        }

        public void Dispose()
        {
            System.IO.Directory.Delete(this.Directory, true);
        }
    }
}
