using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Irw.Tests
{
    /// <summary>The tests that run the print host run by themselves, after the others: a host is a whole program.</summary>
    [CollectionDefinition(PrintHostRun.Collection, DisableParallelization = true)]
    public class PrintHostCollection
    {
    }

    /// <summary>
    /// examples/PrintHost as its user starts it: its own process on an X server of its own, with a folder and a HOME of
    /// its own, whose export settings (the reports' "OptionSettingExport") save into the job's folder without asking.
    /// </summary>
    internal sealed class PrintHostRun : IDisposable
    {
        /// <summary>The collection of the tests that run the print host (each starts an X server with xvfb-run -a).</summary>
        public const string Collection = "PrintHost";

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
            // Its own X server, so that its windows do not meet those of the tests in this process.
            var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" mono \"" + Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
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

        /// <summary>
        /// Runs a shell script (which starts the example and drives it with xdotool) on an X server of its own, with the
        /// folder's HOME; returns what it printed.
        /// </summary>
        public string RunScript(string script, int milliseconds)
        {
            var info = new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x1024x24\" sh \"" + script + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.EnvironmentVariables["HOME"] = Path.Combine(this.Directory, "home");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process run = Process.Start(info))
            {
                var output = run.StandardOutput.ReadToEndAsync();
                var error = run.StandardError.ReadToEndAsync();
                Assert.True(run.WaitForExit(milliseconds), "the print host did not end");
                return output.Result + error.Result;
            }
        }

        public void Dispose()
        {
            System.IO.Directory.Delete(this.Directory, true);
        }
    }
}
