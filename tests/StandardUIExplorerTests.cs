using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// StandardUI's tool-window explorers as the AppFrame example joins them: menu StandardUI > Kunden-Explorer opens the
    /// customers with the explorers around them, a customer chosen shows in each; the data quality explorer lists the
    /// findings of the example's check of the rows. The example runs once, in a process of
    /// its own on an X server of its own (<see cref="StandardUIExplorerProbe"/> drives it from its program thread and writes
    /// what it read to a file); the process is killed by its id when it does not end.
    /// </summary>
    public class StandardUIExplorerTests : IClassFixture<StandardUIExplorerTests.ExplorerRun>
    {
        private readonly Dictionary<string, string> run;

        public StandardUIExplorerTests(ExplorerRun run)
        {
            this.run = run.Values;
        }

        /// <summary>
        /// The property explorer shows the customer chosen under its property "Kunde"; its panel action is offered (and
        /// checked) only while the explorer's window is the active one, not beside the start page.
        /// </summary>
        [Fact]
        public void ThePropertyExplorerShowsTheCustomerChosen()
        {
            Assert.Contains("Nummer: 10002\nName: Elektro Maier GmbH\nOrt: Fürth", this.Value("Eigenschaften"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHidePropertyPanel"));
        }

        /// <summary>The details explorer selects the detail of the customer chosen and shows it.</summary>
        [Fact]
        public void TheDetailsExplorerSelectsTheCustomerChosen()
        {
            Assert.Equal("10002 Elektro Maier GmbH", this.Value("Detail"));
            Assert.Contains("Nummer: 10002", this.Value("Details"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideDetailsPanel"));
        }

        /// <summary>The master-data explorer shows the customer chosen, its empty page while none is chosen.</summary>
        [Fact]
        public void TheMasterDataExplorerShowsTheCustomerChosen()
        {
            Assert.Equal("EmptyView", this.Value("Stammdaten.vorher"));
            Assert.Contains("Nummer: 10002\nName: Elektro Maier GmbH\nOrt: Fürth", this.Value("Stammdaten"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel"));
        }

        /// <summary>
        /// The notes explorer shows the example's note of the customer chosen with its print button and without its
        /// save-and-close button; what is typed is kept in the customer's note file. While none is chosen it shows its
        /// empty page with the example's text; its show-or-hide action hides and shows the window.
        /// </summary>
        [Fact]
        public void TheNotesExplorerShowsAndKeepsTheNoteOfTheCustomerChosen()
        {
            Assert.Equal("Kein Kunde gewählt", this.Value("Notizen.vorher"));
            Assert.Equal("Notiz zu 10002 Elektro Maier GmbH|Drucken: True|Speichern: False", this.Value("Notizen"));
            Assert.Equal("Rückruf wegen Angebot", this.Value("Notizdatei"));
            Assert.Equal("False|True", this.Value("Notizen.umschalten"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideNotePanel"));
        }

        /// <summary>
        /// The valid history explorer lists the earlier rows of the customer chosen and its row as it is now; a customer
        /// without earlier rows gets its empty page.
        /// </summary>
        [Fact]
        public void TheValidHistoryExplorerListsTheHistoryOfTheCustomerChosen()
        {
            Assert.Equal("2019-01-01 Elektro Maier Nürnberg|2022-07-01 Elektro Maier GmbH Nürnberg|aktuell Elektro Maier GmbH Fürth", this.Value("Historie"));
            Assert.Equal("EmptyView", this.Value("Historie.10003"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideValidHistoryPanel"));
        }

        /// <summary>
        /// The context link explorer shows the example's page of links; the link "Historie" runs the history explorer's
        /// panel action, which brings that window to the front.
        /// </summary>
        [Fact]
        public void TheContextLinkExplorerRunsItsLinks()
        {
            Assert.Equal("Kundenakte: True|Kunden filtern: True|Notizen: True|Historie: True", this.Value("Aufgaben"));
            Assert.Equal("True", this.Value("Aufgaben.Historie"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideContextLinksPanel"));
        }

        /// <summary>
        /// The data quality explorer lists the finding of the example's check of the rows: the customer without town
        /// (a row of the test's own) gets its warning.
        /// </summary>
        [Fact]
        public void TheDataQualityExplorerListsTheFindingsOfTheCheck()
        {
            Assert.Equal("Warning Kunde Beim Kunden 10005 Ohne Ort GmbH fehlt der Ort.", this.Value("Datenqualität"));
            Assert.Equal("aktiv, an|inaktiv", this.Value("Status.Torderel.Irw.View.ShowOrHideDataQualityPanel"));
        }

        private string Value(string key)
        {
            Assert.True(this.run.ContainsKey("Ende"), "the example's run did not end: " + string.Join("; ", this.run.Select(p => p.Key + "=" + p.Value)));
            Assert.False(this.run.ContainsKey("Fehler"), this.run.ContainsKey("Fehler") ? this.run["Fehler"] : null);
            string value;
            return this.run.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// Runs the example once for the tests of the class: a copy of its folder, a HOME of its own, and beside it a
        /// small starter (compiled here) that hands the run to <see cref="StandardUIExplorerProbe.Main"/>.
        /// </summary>
        public sealed class ExplorerRun : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "StandardUIExplorer-" + Guid.NewGuid().ToString("N"));

            public ExplorerRun()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                string program = Path.Combine(this.directory, "program");
                Copy(example, program);
                File.AppendAllText(Path.Combine(program, "Kunden.csv"), "10005;Ohne Ort GmbH;\n", Encoding.UTF8);
                Directory.CreateDirectory(Path.Combine(this.directory, "home"));
                File.Copy(Path.Combine(program, "AppFrameHost.exe.config"), Path.Combine(program, "Probe.exe.config"));
                File.WriteAllText(Path.Combine(this.directory, "Probe.cs"),
                    "static class Probe { [System.STAThread] static void Main(string[] args) { " +
                    "System.Reflection.Assembly.LoadFrom(args[0]).GetType(\"Irw.Tests.StandardUIExplorerProbe\").GetMethod(\"Main\").Invoke(null, new object[] { args }); } }");
                Execute("mcs", "-out:\"" + Path.Combine(program, "Probe.exe") + "\" \"" + Path.Combine(this.directory, "Probe.cs") + "\"", 60000);

                string result = Path.Combine(this.directory, "result.txt");
                var info = new ProcessStartInfo("setsid", "-w xvfb-run -a -s \"-screen 0 1280x1024x24\" mono --debug \"" + Path.Combine(program, "Probe.exe") + "\" \"" +
                    typeof(StandardUIExplorerProbe).Assembly.Location + "\" \"" + result + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WorkingDirectory = program
                };
                info.EnvironmentVariables["HOME"] = Path.Combine(this.directory, "home");
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process process = Process.Start(info))
                {
                    var output = process.StandardOutput.ReadToEndAsync();
                    var error = process.StandardError.ReadToEndAsync();
                    if (!process.WaitForExit(240000))
                    {
                        // setsid made the process the leader of a group of its own: the group (xvfb-run, its X server and
                        // the example) ends with it.
                        Execute("kill", "-9 -- -" + process.Id, 10000);
                    }

                    this.Output = output.Wait(10000) && error.Wait(10000) ? output.Result + error.Result : string.Empty;
                }

                this.Values = File.Exists(result)
                    ? File.ReadAllLines(result, Encoding.UTF8).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1].Replace("\\n", "\n"))
                    : new Dictionary<string, string>();
            }

            /// <summary>Gets what the probe read, by its keys ("Ende" once the example ended).</summary>
            public Dictionary<string, string> Values { get; private set; }

            /// <summary>Gets what the run printed.</summary>
            public string Output { get; private set; }

            public void Dispose()
            {
                Directory.Delete(this.directory, true);
            }

            private static void Execute(string file, string arguments, int timeout)
            {
                using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
                {
                    if (!process.WaitForExit(timeout))
                    {
                        process.Kill();
                    }
                }
            }

            private static void Copy(string from, string to)
            {
                Directory.CreateDirectory(to);
                foreach (string file in Directory.GetFiles(from))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
                }

                foreach (string folder in Directory.GetDirectories(from))
                {
                    Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
                }
            }
        }
    }

    /// <summary>
    /// Runs in the example's process: starts the example and, once its start page is up, runs the steps one by one
    /// (a step a tick of a timer on the program's thread); each step writes what it read to the result file, the last
    /// closes the main window.
    /// </summary>
    public static class StandardUIExplorerProbe
    {
        private static readonly Queue<Action> Steps = new Queue<Action>();

        private static Timer timer;

        private static Form shell;

        private static string resultFile;

        private static WorkItem explorer;

        /// <summary>args: [0] this assembly, [1] the result file.</summary>
        public static void Main(string[] args)
        {
            resultFile = args[1];
            File.WriteAllText(resultFile, string.Empty);
            try
            {
                Steps.Enqueue(() => Execute("AppFrameHost.StandardUI.Explorer"));
                Steps.Enqueue(() =>
                {
                    explorer = Descendants(ApplicationInstance.RootWorkItem).First(w => w.GetType().Name == "KundenexplorerWorkItem");
                    // Nothing chosen yet: the master data and the notes show their empty pages.
                    Explorer<INoticeExplorerWorkItem>().ToolWindow.Show();
                    Explorer<IStammdatenDetailsExplorerWorkItem>().ToolWindow.Show();
                    Write("Stammdaten.vorher", ActiveType<IStammdatenDetailsExplorerWorkItem>());
                    Write("Notizen.vorher", Texts<INoticeExplorerWorkItem>());
                    Kunden().SelectedIndex = 1;
                });
                Steps.Enqueue(() =>
                {
                    Execute("View.PropertiesPanel");
                    Write("Eigenschaften", Texts<IPropertyExplorerWorkItem>());
                    Execute("View.DetailsPanel");
                    Write("Detail", Explorer<IDetailsExplorerWorkItem>().SelectedDetailPresentationKey);
                    Write("Details", Texts<IDetailsExplorerWorkItem>());
                    Execute("Torderel.Irw.Common.DetailsStammdaten");
                    Write("Stammdaten", Texts<IStammdatenDetailsExplorerWorkItem>());
                    // The notes: their window in front, the user types into the note (which activates the notes
                    // explorer: its panel actions act only then).
                    Explorer<INoticeExplorerWorkItem>().ToolWindow.Show();
                    Control notiz = Find<INoticeExplorerWorkItem>("notiz");
                    typeof(Control).GetMethod("OnEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(notiz.Parent, new object[] { EventArgs.Empty });
                    Write("Notizen", Find<INoticeExplorerWorkItem>("kopf").Text + "|Drucken: " + Find<INoticeExplorerWorkItem>("drucken").Visible + "|Speichern: " + Find<INoticeExplorerWorkItem>("speichern").Visible);
                    notiz.Text = "Rückruf wegen Angebot";
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Notizen", "10002.txt");
                    Write("Notizdatei", File.Exists(file) ? File.ReadAllText(file) : null);
                    Execute("View.HistoryPanel");
                    Write("Historie", string.Join("|", ((ListView)Find<IValidHistoryExplorerWorkItem>("historie")).Items.Cast<ListViewItem>()
                        .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(t => t.Text)))));
                    Execute("View.DataQualityPanel");
                    Write("Datenqualität", string.Join("|", ((ListView)Find<IDataQualityExplorerWorkItem>("meldungen")).Items.Cast<ListViewItem>()
                        .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(t => t.Text)))));
                    Execute("View.ContextualLinksPanel");
                    IEnumerable<LinkLabel> links = Controls(Page(Explorer<IContextLinkExplorerWorkItem>())).OfType<LinkLabel>().Where(l => l.Visible);
                    Write("Aufgaben", string.Join("|", links.Select(l => l.Text + ": " + l.Enabled)));
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(links.First(l => l.Text == "Historie"), new object[] { new LinkLabelLinkClickedEventArgs(links.First(l => l.Text == "Historie").Links[0]) });
                    Write("Aufgaben.Historie", Explorer<IValidHistoryExplorerWorkItem>().ToolWindow.InView.ToString());

                    // The show-or-hide action of the notes hides the window and shows it again.
                    var umschalten = new List<string>();
                    Execute("Torderel.Irw.View.ShowOrHideNotePanel");
                    umschalten.Add(Explorer<INoticeExplorerWorkItem>().ToolWindow.Visible.ToString());
                    Execute("Torderel.Irw.View.ShowOrHideNotePanel");
                    umschalten.Add(Explorer<INoticeExplorerWorkItem>().ToolWindow.Visible.ToString());
                    Write("Notizen.umschalten", string.Join("|", umschalten));
                    Status("aktiv");
                    Kunden().SelectedIndex = 2;
                });
                Steps.Enqueue(() =>
                {
                    // A customer without earlier rows: the history's empty page; then the start page in front of the
                    // explorer's window: no panel action is offered.
                    Write("Historie.10003", ActiveType<IValidHistoryExplorerWorkItem>());
                    Execute("View.HomeWindow");
                });
                Steps.Enqueue(() => Status("inaktiv"));
                timer = new Timer { Interval = 400 };
                timer.Tick += OnTick;
                timer.Start();
                AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppFrameHost.exe"), new string[0]);
            }
            catch (Exception ex)
            {
                Write("Fehler", ex.ToString());
            }

            Write("Ende", "1");
        }

        private static readonly string[] Panels =
        {
            "Torderel.Irw.View.ShowOrHidePropertyPanel", "Torderel.Irw.View.ShowOrHideDetailsPanel", "Torderel.Irw.View.ShowOrHideStammdatenDetailsPanel",
            "Torderel.Irw.View.ShowOrHideNotePanel", "Torderel.Irw.View.ShowOrHideValidHistoryPanel", "Torderel.Irw.View.ShowOrHideContextLinksPanel",
            "Torderel.Irw.View.ShowOrHideDataQualityPanel"
        };

        private static readonly Dictionary<string, string> States = new Dictionary<string, string>();

        /// <summary>Notes the status of the explorers' show-or-hide actions (after the first call, writes both).</summary>
        private static void Status(string name)
        {
            foreach (string panel in Panels)
            {
                CommandStatusQueryResult status = ApplicationInstance.RootWorkItem.Services.Get<IActionManager>().GetAction(panel).QueryStatus();
                string text = status.Executable ? "aktiv" + (status.IsChecked ? ", an" : ", aus") : "inaktiv";
                string before;
                if (States.TryGetValue(panel, out before))
                {
                    Write("Status." + panel, before + "|" + text);
                }

                States[panel] = text;
            }
        }

        private static T Explorer<T>()
        {
            return Descendants(explorer).OfType<T>().First();
        }

        private static ListBox Kunden()
        {
            return Controls(shell).OfType<ListBox>().First(l => l.Name == "kunden");
        }

        /// <summary>The tab page of the explorer's tool window.</summary>
        private static Control Page(IToolWindowExplorerWorkItem toolWindowExplorer)
        {
            return ((Infragistics.Win.UltraWinDock.DockableControlPane)toolWindowExplorer.ToolWindow.PlatformObject).Control;
        }

        private static Control Find<T>(string name) where T : IToolWindowExplorerWorkItem
        {
            return Controls(Page(Explorer<T>())).First(c => c.Name == name);
        }

        /// <summary>The texts of the labels the explorer's window shows.</summary>
        private static string Texts<T>() where T : IToolWindowExplorerWorkItem
        {
            return string.Join("|", Controls(Page(Explorer<T>())).OfType<Label>().Where(l => l.Visible && l.Text.Length > 0).Select(l => l.Text));
        }

        /// <summary>The type of the smart part the explorer's window shows.</summary>
        private static string ActiveType<T>() where T : IToolWindowExplorerWorkItem
        {
            object part = Explorer<T>().ToolWindowWorkspace.ActiveSmartPart;
            return part == null ? null : part.GetType().Name;
        }

        private static void Write(string key, string value)
        {
            File.AppendAllText(resultFile, key + "=" + (value ?? string.Empty).Replace("\r", string.Empty).Replace("\n", "\\n") + "\n", Encoding.UTF8);
        }

        private static IEnumerable<WorkItem> Descendants(WorkItem workItem)
        {
            foreach (KeyValuePair<string, WorkItem> child in workItem.WorkItems)
            {
                yield return child.Value;
                foreach (WorkItem descendant in Descendants(child.Value))
                {
                    yield return descendant;
                }
            }
        }

        private static IEnumerable<Control> Controls(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Controls(child))
                {
                    yield return descendant;
                }
            }
        }

        private static void Execute(string action)
        {
            ApplicationInstance.RootWorkItem.Services.Get<IActionManager>().GetAction(action).Execute();
        }

        private static void OnTick(object sender, EventArgs e)
        {
            if (shell == null)
            {
                WorkItem root = ApplicationInstance.RootWorkItem;
                IShellWorkItem shellWorkItem = root == null ? null : root.Services.Get<IShellWorkItem>(false);
                var form = shellWorkItem == null || shellWorkItem.Shell == null ? null : shellWorkItem.Shell.MainWindow.PlatformObject as Form;
                if (form == null || !form.Enabled || !Controls(form).Any(c => c.GetType().Name == "KundenInfoView"))
                {
                    return;
                }

                shell = form;
            }

            try
            {
                Steps.Dequeue()();
            }
            catch (Exception ex)
            {
                Write("Fehler", ex.ToString());
                Steps.Clear();
            }

            if (Steps.Count == 0)
            {
                timer.Stop();
                shell.Close();
            }
        }
    }
}
