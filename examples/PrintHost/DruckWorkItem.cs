using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Workflow;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace PrintHost
{
    /// <summary>
    /// The print host's work item, started by the profile: once the shell runs, it does the job of the
    /// command line through the parts' work items and services, prints what it did and closes the shell.
    /// </summary>
    [WorkItem("PrintHost.DruckWorkItem")]
    public partial class DruckWorkItem : WorkItemBase
    {
        [ServiceDependency]
        public IWorkItemManager WorkItemManager { get; set; }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // The action sources of the views shown below this work item (menus of the print windows).
            this.Services.Add<IActionSourceHost>(this.Services.Get<IActionManager>().AddNewActionSourceHost(this.ID, this));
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
                        this.Goal(job[1], job[2], job.Count > 3 ? job[3] : "ColumnChart");
                        return;
                    case "rdl":
                        this.Rdl(job[1], job[2], (JobTypes)Enum.Parse(typeof(JobTypes), job[3]), job[4]);
                        return;
                    case "diagnose":
                        // The reports' diagnostics window, as the diagnostics cockpit opens it.
                        ((WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsReportsWorkItem")).Run();
                        return;
                    case "archiv":
                        var diagnose = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsReportsWorkItem");
                        diagnose.Context = Archiv.Run(this, job[1], job[2], job[3], job[4]);
                        diagnose.Run();
                        return;
                    case "bausteine":
                        Bausteine.Run(this, job[1], job[2], job[3], job[4], job.Skip(5));
                        break;
                    case "vorlagen":
                        Vorlagen.Run(this, job[1], job[2], job[3], job[4], job[5], job[6], job[7], job[8]);
                        break;
                    case "report":
                        this.Report(job[1], job[2], (JobTypes)Enum.Parse(typeof(JobTypes), job[3]), job[4], job.Count > 5 && !job[5].Contains("=") ? (JobSubTypes)Enum.Parse(typeof(JobSubTypes), job[5]) : JobSubTypes.None);
                        return;
                    case "umschalter":
                        this.Umschalter(job[1], job[2], job[3], job[4]);
                        return;
                    case "pdfonline":
                        this.PdfOnline(job[1], job[2], job[3]);
                        return;
                    case "layoutvarianten":
                        this.LayoutVarianten();
                        return;
                    case "tabelle":
                        this.Tabelle(job[1], job[2]);
                        return;
                    default:
                        Console.Error.WriteLine("Usage: PrintHost goal DATA.csv OUTDIR [CHARTTYPE] | rdl|report APPLICATION/REPORT DATA.csv JOB OUTDIR [JOBSUB] | umschalter APPLICATION/REPORT DATA.csv ACTION OUTDIR | pdfonline FACHBEREICH PAKET EMAIL | layoutvarianten | tabelle DATA.csv OUTDIR [NAME=VALUE...] | diagnose | archiv APPLICATION/REPORT BERATER MANDANT WJ | bausteine APPLICATION BERATER MANDANT WJ NAME=TEXT... | vorlagen APPLICATION/TYPE BERATER MANDANT WJ REPORT.rdl NAME COPY NEW");
                        PrintHostLauncher.ExitCode = 2;
                        break;
                }
            }
            catch (FormatException ex) when (job[0] == "archiv" || job[0] == "bausteine" || job[0] == "vorlagen")
            {
                // A client that the usage's jobs cannot read or find (Archiv.Mandant); another job's FormatException
                // (the Word export's licence) is what happened.
                Console.Error.WriteLine("Usage: PrintHost archiv|bausteine|vorlagen APPLICATION[/NAME] BERATER MANDANT WJ ... ({0})", ex.Message);
                PrintHostLauncher.ExitCode = 2;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex);
                PrintHostLauncher.ExitCode = 1;
            }

            this.CloseShell();
        }

        /// <summary>
        /// The bookings of the file in a grid, the grid, the bookings as business objects and a
        /// chart of them (ColumnChart, LineChart, PieChart or StepLineChart) exported to Excel workbooks in the folder
        /// (Goal's export services).
        /// </summary>
        private void Goal(string dataFile, string folder, string chartType)
        {
            DataTable buchungen = Daten.Read(dataFile);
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
                    var chart = new ExtendedChart { Text = "Buchungen", ChartType = chartType, DataSource = buchungen };
                    IExtendedChartExporter chartExporter = this.Services.Get<IExtendedChartExportService>().CreateExporter();
                    string chartFile = Path.Combine(folder, "Buchungen-Diagramm.xls");
                    Console.WriteLine("Chart exported: {0} = {1}", chartFile, chartExporter.Export(chart, chartFile, true, "Buchungen"));
                    form.Close();
                    this.CloseShell();
                }));
                gridExporter.Export(buchungen.DefaultView, objectsFile, true);
            }));
            gridExporter.Export(grid, gridFile, true);
        }

        /// <summary>
        /// A report of the host's archive (Konfig/APPLICATION/Reports) with the bookings of the
        /// file as its rows, run through the reports' print helper (print, preview or an export) with the reports'
        /// validation: a booking without an amount is a condition of the report that stops its output. The shell
        /// closes after a job that is not a preview. A sub-type (UKU) adds the report's properties window to the preview.
        /// </summary>
        private void Report(string href, string dataFile, JobTypes job, string folder, JobSubTypes jobSub)
        {
            string[] names = href.Split('/');
            PrintHostLauncher.ExportPath = folder;
            BuchungenService.Datei = dataFile;
            DataTable buchungen = Daten.Read(dataFile);
            var helper = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.Reports.PrintHelperWorkItem");
            helper.DefaultWorkspaceKey = this.ShowView();
            ((IPrintHelperWorkItem)helper).PropertyWorkspace = string.Empty;
            helper.State["Positionen"] = buchungen.DefaultView;
            helper.Run();
            var print = (IPrintHelperWorkItem)helper;
            print.ReportApplication = names[0];
            print.ReportName = names[1];
            print.JobDefinition.Variablen["Kunde"] = Path.GetFileNameWithoutExtension(dataFile);
            Weitergabe.Setzen(print, PrintHostLauncher.Job.Skip(5));
            print.JobSub |= JobSubTypes.Validieren | jobSub;
            if ((job & JobTypes.ExecuteZusatz) == JobTypes.ExecuteZusatz)
            {
                // A print job of its own process (DruckProzess.cs) reads its job file after this host has ended, and the
                // data file that this process hands on in its environment.
                Directory.CreateDirectory(folder);
                Environment.SetEnvironmentVariable(BuchungenService.DateiVariable, Path.GetFullPath(dataFile));
                print.JobDefinition.Variablen["PrintJobFilename"] = Path.Combine(Path.GetFullPath(folder), "Druckauftrag.xml");
            }

            int ohneBetrag = buchungen.Columns.Contains("Betrag") ? buchungen.Rows.Cast<DataRow>().Count(r => string.IsNullOrWhiteSpace(Convert.ToString(r["Betrag"], CultureInfo.InvariantCulture))) : 0;
            if (ohneBetrag > 0)
            {
                print.JobDefinition.Node.CreateNavigator().AppendChild(string.Format(CultureInfo.InvariantCulture,
                    "<Conditions><Condition><Value>Error</Value><Reason>{0} Buchung(en) ohne Betrag</Reason></Condition></Conditions>", ohneBetrag));
            }

            print.DoJob(job);
            Directory.CreateDirectory(folder);
            Console.WriteLine("{0} {1}: {2}", job, href, string.Join(", ", Directory.GetFiles(folder)));

            if (job != JobTypes.Preview)
            {
                this.CloseShell();
            }
        }

        /// <summary>
        /// The RDL engine of a report of the host's archive run as the reports' print work item runs an
        /// engine component: IrwDruck's print work item with the job definition (the report's node, the job, the
        /// variables, the print manager) and the rows in its state, inside the print manager's job for the report.
        /// </summary>
        private void Rdl(string href, string dataFile, JobTypes job, string folder)
        {
            string[] names = href.Split('/');
            PrintHostLauncher.ExportPath = folder;
            IReportServer reportServer = this.Services.Get<IReportServer>();
            var definition = new JobDefinition
            {
                Application = names[0],
                Name = names[1],
                Job = job,
                Server = reportServer,
                Variablen = new BaseVariablen(null),
                Node = reportServer.GetReportNavigable(names[0], names[1]).CreateNavigator().SelectSingleNode("Report"),
            };
            this.Services.Get<IDefaultVariablenService>().Get(this.Context, definition.Variablen, this);
            definition.Variablen["Kunde"] = Path.GetFileNameWithoutExtension(dataFile);
            definition.PrintManager = this.Services.Get<IPrintManagerFactory>().Create(PrintManagerType.Default, definition);

            var engine = (IrwDruckWorkItem)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.IrwDruckWorkItem");
            engine.DefaultWorkspaceKey = this.ShowView();
            engine.JobDefinition = definition;
            engine.State["Positionen"] = Daten.Read(dataFile).DefaultView;
            // The print manager's job around the engine, as the reports' print helper frames it: print and PDF output
            // go into the job's document.
            IPrintManager printManager = definition.PrintManager;
            printManager.ActivWindowForExportFileDialog = Helper.GetActiveTopWindow(this.Workspaces[engine.DefaultWorkspaceKey]);
            printManager.AddDoc(definition.Node.CreateNavigator());
            printManager.StartJob(definition);
            printManager.StartOriginalDuplicate(definition, 0);
            printManager.StartPackage(definition);
            printManager.StartReport(definition);
            engine.Run();
            printManager.EndReport(definition);
            printManager.EndPackage(definition);
            printManager.EndOriginalDuplicate(definition, 0);
            printManager.EndJob(definition);
            Directory.CreateDirectory(folder);
            Console.WriteLine("{0} {1}: {2}", job, href, string.Join(", ", Directory.GetFiles(folder)));
            if (job != JobTypes.View)
            {
                this.CloseShell();
            }
        }

        /// <summary>
        /// The direct print of a grid, as a list's "print list" starts it: the bookings of the file in a grid
        /// of the host's view, IrwDruck's direct print work item (the report Common/TabellenDirektDruck) with the grid,
        /// run by the action PrintTable; its dialog chooses print, preview or export. The shell closes after a choice
        /// that is not the preview. Arguments NAME=VALUE after the folder are variables of the job.
        /// </summary>
        private void Tabelle(string dataFile, string folder)
        {
            PrintHostLauncher.ExportPath = folder;
            string key = this.ShowView();
            var grid = new ExtendedGrid { Key = "PrintHost.Buchungen", Dock = DockStyle.Fill, DataSource = Daten.Read(dataFile).DefaultView };
            this.Workspaces[key].Show(grid);
            var direktDruck = (WorkItemBase)this.WorkItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.TabDirektDruckWorkItem");
            direktDruck.DefaultWorkspaceKey = key;
            ((ITabDirektDruckWorkItem)direktDruck).SetExtendedGrid(grid);
            // NAME=VALUE after OUTDIR: the job's variables (e.g. Email, Subject, AgsWait of "PDF per E-Mail").
            foreach (string[] variable in PrintHostLauncher.Job.Skip(3).Select(a => a.Split(new[] { '=' }, 2)).Where(v => v.Length == 2))
            {
                ((ITabDirektDruckWorkItem)direktDruck).SetValue(variable[0], variable[1]);
            }

            direktDruck.Run();
            this.Services.Get<IActionManager>().GetAction("Torderel.Irw.Common.PrintTable").Execute();
            object chosen = direktDruck.State["TabellenDirektDruckSettingsButton"];
            Directory.CreateDirectory(folder);
            Console.WriteLine("Tabelle {0}: {1}", chosen, string.Join(", ", Directory.GetFiles(folder)));
            if (!(chosen is JobTypes) || (JobTypes)chosen != JobTypes.Preview)
            {
                this.CloseShell();
            }
        }

        /// <summary>
        /// Shows the host's view in the shell: a deck workspace where the print windows (preview, designer, lists)
        /// show; returns the workspace's key.
        /// </summary>
        private string ShowView()
        {
            const string Key = "PrintHost.Ausgabe";
            var view = new UserControl { Name = Key, Size = new System.Drawing.Size(900, 650) };
            var deck = new DeckWorkspace { Name = Key, Dock = DockStyle.Fill, WorkspaceManager = this.Services.Get<IWorkspaceManager>() };
            view.Controls.Add(deck);
            deck.WorkItem = this;
            this.SmartParts.Add(view, Key);
            this.Workspaces["Torderel.Irw.ShellWorkspace"].Show(view);
            return Key;
        }

        private void CloseShell()
        {
            var shellWorkspace = this.Workspaces["Torderel.Irw.ShellWorkspace"] as IShellWorkspace;
            this.Services.Get<IPresentationManager>().CloseShell(shellWorkspace);
        }
    }

    /// <summary>The example's data: a file of lines "A;B;C" whose first line names the columns.</summary>
    public static class Daten
    {
        /// <summary>The rows of the file as a table; a column whose values are all numbers holds decimals.</summary>
        public static DataTable Read(string file)
        {
            string[][] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(';')).ToArray();
            var table = new DataTable(Path.GetFileNameWithoutExtension(file));
            decimal number;
            for (int c = 0; c < lines[0].Length; c++)
            {
                bool numeric = lines.Skip(1).All(l => decimal.TryParse(l[c], NumberStyles.Number, CultureInfo.InvariantCulture, out number));
                table.Columns.Add(lines[0][c], numeric ? typeof(decimal) : typeof(string));
            }

            foreach (string[] line in lines.Skip(1))
            {
                table.Rows.Add(line.Select((v, c) => table.Columns[c].DataType == typeof(decimal) ? (object)decimal.Parse(v, CultureInfo.InvariantCulture) : v).ToArray());
            }

            return table;
        }
    }
}
