using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.ServiceModel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The AppFrame's and StandardUI's jobs in a program of the product line: the example
    /// examples/AppFrameHost runs from a copy of its folder, in an application domain of its own (its folder, its
    /// App.config with the example's profile, its launcher as the entry), with the unlock files of the cockpit and
    /// the help designer beside it and the test's customer rows; once its start page is up, the menu actions are
    /// executed one after the other on the program's thread, and closing the main window ends the run.
    /// </summary>
    public class AppFrameJobsTests : IClassFixture<AppFrameJobsTests.StartedExample>
    {
        private readonly ExampleRun run;

        public AppFrameJobsTests(StartedExample example)
        {
            this.run = example.Run;
        }

        /// <summary>
        /// The shell of the example's profile under the title of its texts (its start wait dialog closed
        /// again), the start page's panel of the customers, the overview tree, the calculator, and the window
        /// action that closes all sheets while the main window stays.
        /// </summary>
        [Fact]
        public void TheProfileBuildsTheShellTheStartPageTheCalculatorAndTheWindowActions()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.Finished, "the program did not end when its main window closed");
            Assert.Equal("AppFrameHost Kundenverwaltung 1.0", this.run.Title);
            Assert.StartsWith("3 Kunden\n10001  Alpha GmbH, Ansbach", this.run.StartPageText);
            Assert.Equal(new[] { "Stammdaten/Kundenliste", "Extras/Startseite", "Extras/Taschenrechner" }, this.run.Overview);
            Assert.True(this.run.CalculatorRan);
            Assert.Equal(0, this.run.SheetsAfterCloseAll);
        }

        /// <summary>With Diagnostics.unlock beside the program, the cockpit's action opens the cockpit.</summary>
        [Fact]
        public void TheCockpitOpensBehindItsUnlockFile()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.CockpitOpened);
        }

        /// <summary>
        /// The list browser of the example shows the rows handed in, with its grid's context menu; its edit
        /// form refuses a row without a name (the form stays, with the example's message) and saves the row named.
        /// </summary>
        [Fact]
        public void TheListBrowserShowsTheRowsHandedInAndItsEditFormSavesOnlyANamedRow()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "Alpha GmbH", "Beta KG", "Gamma AG" }, this.run.GridNames);
            Assert.True(this.run.GridHasContextMenu);
            Assert.True(this.run.EditRefusedEmptyName);
            Assert.Equal(new[] { "Der Name des Kunden fehlt." }, this.run.Messages);
            Assert.Equal("10002;Beta Bau KG;Bamberg", this.run.SavedRow);
        }

        /// <summary>The list browser's copy action puts the selected row under the columns' captions.</summary>
        [Fact]
        public void CopyRowPutsTheSelectedRowOnTheClipboard()
        {
            Assert.Null(this.run.Failure);
            Assert.Contains("Nummer\tName\tOrt", this.run.CopiedText);
            Assert.Contains("10002\tBeta KG\tBamberg", this.run.CopiedText);
            Assert.DoesNotContain("Alpha GmbH", this.run.CopiedText);
        }

        /// <summary>With EditHelp.unlock beside the program, the help designer's action adds its switch.</summary>
        [Fact]
        public void TheHelpDesignerActionAddsItsSupportControl()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.HelpDesignerShown);
        }

        /// <summary>
        /// The help designer's switch pressed again after its handler dialog was cancelled: the designer opens (it
        /// ended in "Cannot access a disposed object").
        /// </summary>
        [Fact]
        public void TheHelpDesignerOpensAfterItsHandlerDialogWasCancelled()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.HelpDesignerOpenedAfterCancel);
        }

        /// <summary>
        /// The help designer opened again after its handler dialog was cancelled puts one overlay on a control, as the
        /// first time (it put two).
        /// </summary>
        [Fact]
        public void TheHelpDesignerKeepsOneOverlayAControlAfterItsHandlerDialogWasCancelled()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(this.run.HelpOverlays, this.run.HelpOverlaysAfterCancel);
        }

        /// <summary>
        /// The overview's settings dialog ("Einstellungen Übersicht"): an entry removed with its second button leaves
        /// the dialog's own tree, and the entry after it is the one selected then.
        /// </summary>
        [Fact]
        public void AnEntryRemovedInTheOverviewSettingsLeavesTheDialogsTree()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "Stammdaten", "Kundenliste", "Extras", "Taschenrechner" }, this.run.SettingsAfterRemoval);
            Assert.Equal("Taschenrechner", this.run.SettingsSelectedAfterRemoval);
        }

        /// <summary>
        /// The last entry of a folder removed in the overview's settings dialog leaves nothing selected: the button
        /// pressed again removes nothing (it ended in "Index was out of range") and is then disabled; Abbrechen keeps
        /// the overview as it was.
        /// </summary>
        [Fact]
        public void TheLastEntryOfAFolderRemovedLeavesNothingSelectedInTheOverviewSettings()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "Stammdaten", "Kundenliste", "Extras" }, this.run.SettingsAfterLastRemoval);
            Assert.False(this.run.SettingsRemoveEnabledAfterLastRemoval);
            Assert.Equal(this.run.Overview, this.run.OverviewAfterSettings);
        }

        /// <summary>
        /// The help designer's grids: a data set without a member shows its first table, a field of images shows
        /// images, and binding rows that select none raises no selection change (the designer's handler clears the
        /// grid on an empty selection, which rebinding must not answer again).
        /// </summary>
        [Fact]
        public void AGridOverADataSetShowsItsFirstTableAndAnEmptySelectionStayingEmptyRaisesNoChange()
        {
            var table = new DataTable();
            table.Columns.Add("Text");
            table.Columns.Add("Status", typeof(Image));
            table.Columns.Add("Control", typeof(object));
            var set = new DataSet();
            set.Tables.Add(table);
            var grid = new ExtendedGrid();
            int changes = 0;
            grid.SelectionChanged += (sender, e) =>
            {
                changes++;
                if (e.Selection.Rows.Count == 0)
                {
                    grid.DataSource = null;
                }
            };

            grid.DataSource = set;

            Assert.Equal(0, changes);
            Assert.NotNull(grid.GetColumn(0, "Control"));
            Assert.IsType<DataGridViewImageColumn>(((DataGridView)grid.PlatformObject).Columns["Status"]);
        }

        /// <summary>
        /// Runs the example once for the tests of the class.
        /// </summary>
        public sealed class StartedExample : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "AppFrameJobsTests-" + Guid.NewGuid().ToString("N"));

            public StartedExample()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                Copy(example, this.directory);
                File.WriteAllText(Path.Combine(this.directory, "Diagnostics.unlock"), "UnlockAllUsers");
                File.WriteAllText(Path.Combine(this.directory, "EditHelp.unlock"), string.Empty);
                string rows = Path.Combine(this.directory, "Rows.csv");
                File.WriteAllText(rows, "Nummer;Name;Ort\n10001;Alpha GmbH;Ansbach\n10002;Beta KG;Bamberg\n10003;Gamma AG;Coburg\n");

                var setup = new AppDomainSetup { ApplicationBase = this.directory, ConfigurationFile = Path.Combine(this.directory, "AppFrameHost.exe.config") };
                AppDomain domain = AppDomain.CreateDomain("AppFrameHost", null, setup);
                var probe = (ExampleProbe)domain.CreateInstanceFromAndUnwrap(typeof(ExampleProbe).Assembly.Location, typeof(ExampleProbe).FullName);
                // The program makes its folder the process's current directory: the tests after it keep theirs.
                string current = Environment.CurrentDirectory;
                var thread = new Thread(() => probe.Run(Path.Combine(this.directory, "AppFrameHost.exe"), rows));
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                bool finished = thread.Join(TimeSpan.FromMinutes(3));
                Environment.CurrentDirectory = current;
                this.Run = probe.Result;
                this.Run.Finished = finished;
            }

            public ExampleRun Run { get; private set; }

            public void Dispose()
            {
                // The example's domain stays loaded, as the exception tool's test leaves its own (no unloading under Mono).
                Directory.Delete(this.directory, true);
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
    /// What the run of the example showed (handed back from its application domain).
    /// </summary>
    [Serializable]
    public sealed class ExampleRun
    {
        public Exception Failure;
        public bool Finished;
        public string Title;
        public string StartPageText;
        public string[] Overview;
        public string[] GridNames;
        public bool GridHasContextMenu;
        public string CopiedText;
        public bool EditRefusedEmptyName;
        public string[] Messages;
        public string SavedRow;
        public bool CalculatorRan;
        public int SheetsAfterCloseAll = -1;
        public bool CockpitOpened;
        public bool HelpDesignerShown;
        public bool HelpDesignerOpenedAfterCancel;
        public int HelpOverlays;
        public int HelpOverlaysAfterCancel = -1;
        public string[] SettingsAfterRemoval;
        public string SettingsSelectedAfterRemoval;
        public string[] SettingsAfterLastRemoval;
        public bool SettingsRemoveEnabledAfterLastRemoval = true;
        public string[] OverviewAfterSettings;
    }

    /// <summary>
    /// Lives in the example's application domain: starts the example's launcher as the program's entry on the
    /// calling thread and, once the start page is up, runs the steps one by one (a step a tick, so that the use
    /// cases the actions launch are built in between), then closes the main window.
    /// </summary>
    public sealed class ExampleProbe : MarshalByRefObject
    {
        private readonly ExampleRun result = new ExampleRun();

        private readonly Queue<Action> steps = new Queue<Action>();

        private System.Windows.Forms.Timer timer;

        private Form shell;

        private IActionManager actionManager;

        private ListMessageListener messages;

        public ExampleRun Result
        {
            get { return this.result; }
        }

        public void Run(string program, string rows)
        {
            try
            {
                ProgramThread.MarshalToThisThread();
                this.steps.Enqueue(this.StartPage);
                this.steps.Enqueue(() => this.Execute("Torderel.Irw.Questionmark.HilfedatenErfassen"));
                this.steps.Enqueue(() => this.result.HelpDesignerShown = Controls(this.shell).Any(c => c.GetType().Name == "RuntimeDesignerSupportControl"));

                // The designer's switch opens its handler dialog (modal: the steps after it run in its loop); cancelled,
                // then the switch pressed again and the dialog confirmed, the designer opens; the switch closes it.
                this.steps.Enqueue(() => this.shell.BeginInvoke((Action)(() => this.HelpSwitch().PerformClick())));
                this.steps.Enqueue(() =>
                {
                    this.result.HelpOverlays = this.HelpOverlays();
                    HelpDialogButton("Abbrechen").PerformClick();
                });
                this.steps.Enqueue(() => this.shell.BeginInvoke((Action)(() => this.HelpSwitch().PerformClick())));
                this.steps.Enqueue(() => HelpDialogButton("OK").PerformClick());
                this.steps.Enqueue(() =>
                {
                    this.result.HelpDesignerOpenedAfterCancel = Application.OpenForms.Cast<Form>().Any(f => f.Visible && f.GetType().Name == "RuntimeDesignerForm");
                    this.result.HelpOverlaysAfterCancel = this.HelpOverlays();
                    if (this.result.HelpDesignerOpenedAfterCancel)
                    {
                        this.HelpSwitch().PerformClick();
                    }
                });
                this.steps.Enqueue(() => this.Execute("AppFrameHost.Kunden"));
                this.steps.Enqueue(this.ListBrowser);

                // The edit form is modal: it opens after the tick (a timer does not tick within its own tick), and the
                // steps after it run in its message loop.
                this.steps.Enqueue(() => this.shell.BeginInvoke((Action)(() => this.Execute("Torderel.Irw.SystemComponents.StandardUI.StandardBrowsing.ModifySelected"))));
                this.steps.Enqueue(() => this.Edit(string.Empty));
                this.steps.Enqueue(() => this.result.EditRefusedEmptyName = EditForm() != null && File.ReadAllLines(rows)[2] == "10002;Beta KG;Bamberg");
                this.steps.Enqueue(() => this.Edit("Beta Bau KG"));
                this.steps.Enqueue(() =>
                {
                    this.result.Messages = this.messages.Messages.Select(m => m.TextWithReplacedParameters).ToArray();
                    this.result.SavedRow = EditForm() == null ? File.ReadAllLines(rows)[2] : null;
                });
                this.steps.Enqueue(() => this.Execute("Others.Calculator"));
                this.steps.Enqueue(() => this.result.CalculatorRan = Descendants().Any(w => w.GetType().Name == "CalculatorWorkItem"));
                this.steps.Enqueue(() => this.Execute("Window.CloseAllSheets"));
                this.steps.Enqueue(() => this.result.SheetsAfterCloseAll = this.shell.MdiChildren.Length);
                this.steps.Enqueue(() => this.Execute("Torderel.Irw.Application.DiagnosticsCockpit"));
                this.steps.Enqueue(() => this.result.CockpitOpened = Descendants().Any(w => w.GetType().Name == "DiagnosticsCockpitWorkItem"));

                // The overview's settings dialog is modal: the steps after its opening run in its message loop.
                this.steps.Enqueue(() => this.shell.BeginInvoke((Action)(() => this.Execute("Torderel.Irw.AppFrame.CustomizeCategoryConfigDialog"))));
                this.steps.Enqueue(() => this.OverviewSettings(50));
                this.timer = new System.Windows.Forms.Timer { Interval = 400 };
                this.timer.Tick += this.OnTick;
                this.timer.Start();
                AppDomain.CurrentDomain.ExecuteAssembly(program, new[] { rows });
            }
            catch (Exception ex)
            {
                this.result.Failure = this.result.Failure ?? ex;
            }
        }

        private static IEnumerable<WorkItem> Descendants(WorkItem workItem = null)
        {
            foreach (KeyValuePair<string, WorkItem> child in (workItem ?? ApplicationInstance.RootWorkItem).WorkItems)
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

        private void OnTick(object sender, EventArgs e)
        {
            if (this.shell == null)
            {
                // The start has run when the start page's info panel is up and the start's wait dialog closed.
                WorkItem root = ApplicationInstance.RootWorkItem;
                IShellWorkItem shellWorkItem = root == null ? null : root.Services.Get<IShellWorkItem>(false);
                var form = shellWorkItem == null || shellWorkItem.Shell == null ? null : shellWorkItem.Shell.MainWindow.PlatformObject as Form;
                if (form == null || !form.Enabled || !Controls(form).Any(c => c.GetType().Name == "KundenInfoView"))
                {
                    return;
                }

                this.shell = form;
                this.actionManager = root.Services.Get<IActionManager>();
                var messageManager = root.Services.Get<IMessageManager>();
                this.messages = new ListMessageListener(MessageManager.MessageBoxListenerKey, root, null);
                messageManager.MessageListeners[MessageManager.MessageBoxListenerKey] = this.messages;
            }

            try
            {
                this.steps.Dequeue()();
            }
            catch (Exception ex)
            {
                this.result.Failure = ex;
                this.steps.Clear();
            }

            if (this.steps.Count == 0)
            {
                this.timer.Stop();
                this.shell.Close();
            }
        }

        private Button HelpSwitch()
        {
            return Controls(this.shell).OfType<Button>().Single(b => b.Name == "RuntimeDesignControlSwitcher");
        }

        private int HelpOverlays()
        {
            return Controls(this.shell).Count(c => c.GetType().Name == "TransparentControl");
        }

        private static Button HelpDialogButton(string text)
        {
            Form dialog = Application.OpenForms.Cast<Form>().Single(f => f.Visible && f.GetType().Name == "HelpDataHandlerSelectForm");
            return dialog.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        private static Form EditForm()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && Controls(f).Any(c => c.GetType().Name == "KundeDetailView"));
        }

        /// <summary>Enters the name in the open edit form and presses its OK.</summary>
        private void Edit(string name)
        {
            Form form = EditForm();
            Controls(form).OfType<TextBox>().Single(t => t.Name == "name").Text = name;
            Controls(form).OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }

        private void Execute(string action)
        {
            this.actionManager.GetAction(action).Execute();
        }

        private void StartPage()
        {
            this.result.Title = this.shell.Text;
            this.result.StartPageText = Controls(this.shell).First(c => c.GetType().Name == "KundenInfoView").Controls["text"].Text;
            this.result.Overview = this.OverviewEntries();
        }

        private string[] OverviewEntries()
        {
            return Controls(this.shell).OfType<TreeView>().SelectMany(t => t.Nodes.Cast<TreeNode>())
                .SelectMany(n => n.Nodes.Cast<TreeNode>().Select(c => n.Text + "/" + c.Text)).ToArray();
        }

        /// <summary>
        /// Once the overview's settings dialog is up (a tick a try, at most the tries given), removes Startseite, then
        /// (a tick later, when its tree is rebuilt) the entry selected after it, the last of its folder, and presses
        /// the button once more; reads the dialog's tree after each and closes the dialog with Abbrechen; then reads
        /// the overview.
        /// </summary>
        private void OverviewSettings(int tries)
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && Controls(f).Any(c => c.GetType().Name == "CustomizeCategoryView"));
            if (dialog == null)
            {
                if (tries > 1)
                {
                    this.steps.Enqueue(() => this.OverviewSettings(tries - 1));
                }

                return;
            }

            TreeView tree = Controls(Controls(dialog).First(c => c.GetType().Name == "ItemExplorerSmartPart")).OfType<TreeView>().Single();
            Button remove = Controls(dialog).OfType<Button>().Single(b => b.Name == "btnLeft");
            Func<string[]> nodes = () => Nodes(tree.Nodes).Select(n => n.Text).ToArray();
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text == "Startseite");
            remove.PerformClick();
            this.steps.Enqueue(() =>
            {
                this.result.SettingsAfterRemoval = nodes();
                this.result.SettingsSelectedAfterRemoval = tree.SelectedNode == null ? null : tree.SelectedNode.Text;
                remove.PerformClick();
                remove.PerformClick();
            });
            this.steps.Enqueue(() =>
            {
                this.result.SettingsAfterLastRemoval = nodes();
                this.result.SettingsRemoveEnabledAfterLastRemoval = remove.Enabled;
                Controls(dialog).OfType<Button>().Single(b => b.Text == "Abbrechen").PerformClick();
            });

            // The main window closes after the dialog's message loop has ended.
            this.steps.Enqueue(() => this.result.OverviewAfterSettings = this.OverviewEntries());
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }

        /// <summary>The grid of the opened list, and its copy action on the second row.</summary>
        private void ListBrowser()
        {
            ExtendedGrid grid = Controls(this.shell).OfType<ExtendedGrid>().Single();
            this.result.GridNames = grid.GetRows().Select(r => Convert.ToString(r.GridCellsEx["Name"].Value)).ToArray();
            this.result.GridHasContextMenu = grid.CommandBarHost != null;
            grid.ClearSelection();
            grid.GetRows()[1].Selected = true;
            this.Execute("Torderel.Irw.Common.CopyRow");
            this.result.CopiedText = Clipboard.GetText();
        }
    }
}
