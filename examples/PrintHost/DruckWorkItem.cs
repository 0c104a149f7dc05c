using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Goal.Interface;

namespace PrintHost
{
    /// <summary>
    /// The print host's work item, started by the profile: once the shell runs, it does the job of the
    /// command line through the parts' work items and services, prints what it did and closes the shell.
    /// </summary>
    [WorkItem("PrintHost.DruckWorkItem")]
    public class DruckWorkItem : WorkItemBase
    {
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            Application.Idle += this.OnFirstIdle;
        }

        /// <summary>The job runs once the shell's message loop runs.</summary>
        private void OnFirstIdle(object sender, EventArgs e)
        {
            Application.Idle -= this.OnFirstIdle;
            IList<string> job = PrintHostLauncher.Job;
            try
            {
                switch (job.Count > 0 ? job[0] : string.Empty)
                {
                    case "goal":
                        this.Goal(job[1], job[2]);
                        return;
                    default:
                        Console.Error.WriteLine("Usage: PrintHost goal DATA.csv OUTDIR");
                        PrintHostLauncher.ExitCode = 2;
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex);
                PrintHostLauncher.ExitCode = 1;
            }

            this.CloseShell();
        }

        /// <summary>
        /// Job 19: the bookings of the file in a grid, the grid, the bookings as business objects and a
        /// chart of them exported to Excel workbooks in the folder (Goal's export services).
        /// </summary>
        private void Goal(string dataFile, string folder)
        {
            List<Buchung> buchungen = Buchung.Read(dataFile);
            var grid = new ExtendedGrid { Dock = DockStyle.Fill, DataSource = buchungen };
            var form = new Form { Text = "Buchungen", Width = 500, Height = 300 };
            form.Controls.Add(grid);
            form.Show();

            IExtendedGridExporter gridExporter = this.Services.Get<IExtendedGridExportService>().CreateExporter();
            Console.WriteLine("Grid exporter can export: {0}", gridExporter.CanExport());
            string gridFile = Path.Combine(folder, "Buchungen-Grid.xls");
            string objectsFile = Path.Combine(folder, "Buchungen-Objekte.xls");
            // The exporter's queue reports when it ran empty: the business objects follow the grid.
            gridExporter.Finished = () => form.BeginInvoke(new Action(() =>
            {
                Console.WriteLine("Grid exported: {0} ({1})", gridFile, File.Exists(gridFile));
                gridExporter.Finished = () => form.BeginInvoke(new Action(() =>
                {
                    Console.WriteLine("Business objects exported: {0} ({1})", objectsFile, File.Exists(objectsFile));
                    var chart = new ExtendedChart { Text = "Buchungen", ChartType = "ColumnChart", DataSource = buchungen };
                    IExtendedChartExporter chartExporter = this.Services.Get<IExtendedChartExportService>().CreateExporter();
                    string chartFile = Path.Combine(folder, "Buchungen-Diagramm.xls");
                    Console.WriteLine("Chart exported: {0} = {1}", chartFile, chartExporter.Export(chart, chartFile, true, "Buchungen"));
                    form.Close();
                    this.CloseShell();
                }));
                gridExporter.Export(buchungen, objectsFile, true);
            }));
            gridExporter.Export(grid, gridFile, true);
        }

        private void CloseShell()
        {
            var shellWorkspace = this.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
            this.Services.Get<IPresentationManager>().CloseShell(shellWorkspace);
        }
    }

    /// <summary>A booking of the example's data: a line "Konto;Text;Betrag" of its file.</summary>
    public class Buchung
    {
        public string Konto { get; set; }

        public string Text { get; set; }

        public decimal Betrag { get; set; }

        /// <summary>The bookings of the file (its first line is the header).</summary>
        public static List<Buchung> Read(string file)
        {
            return File.ReadAllLines(file).Skip(1).Where(l => l.Trim().Length > 0).Select(l => l.Split(';')).Select(f => new Buchung
            {
                Konto = f[0],
                Text = f[1],
                Betrag = decimal.Parse(f[2], CultureInfo.InvariantCulture)
            }).ToList();
        }
    }
}
