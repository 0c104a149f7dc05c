using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The AppFrame parts that the example's profile and configuration join: the further startup work
    /// items (help, service contact, integration context), the diagnostics cockpit's pages Actions, Resources and
    /// WorkItems, the standard toolbar's toggle and the overview's context menu with its settings entry. The example runs
    /// once, from a copy of its folder, in a process of its own on an X server of its own with a HOME of its own;
    /// <see cref="JoinProbe"/>, made in that process before the start (APPFRAMEHOST_DRIVER), runs the steps one by one on
    /// the program's thread once its start page is up, writes what it saw to a file, and closing the main window ends the
    /// run. A run that does not end is killed by its process group.
    /// </summary>
    public class AppFrameJoinTests : IClassFixture<AppFrameJoinTests.StartedExample>
    {
        private readonly JoinRun run;

        public AppFrameJoinTests(StartedExample example)
        {
            this.run = example.Run;
        }

        /// <summary>
        /// The profile's further startup work items run, the preload work item loads the service-contact plug-in after
        /// the start; Hilfe > Hilfethemen finds no help link (none is configured)
        /// and says so, Hilfe > Service-Kontakt hands the integration context's routing data to the service-contact
        /// plug-in (its stand-in records it).
        /// </summary>
        [Fact]
        public void TheStartupWorkItemsRunAndHilfeReachesHelpAndServiceContact()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.Finished, "the program did not end when its main window closed");
            Assert.Empty(new[] { "HelpWorkItem", "SettingsWorkItem", "MdiTabFocusWorkItem", "MemoryWatchWorkItem", "DefaultActionStatusWorkItem", "DataelementExtenderWorkItem", "IntegrationContextWorkItem", "PreloadWorkItem", "ServiceMessagesWorkItem", "ProCheckWorkItem", "BlockShutdownWorkItem", "ToolBarWorkItem" }.Except(this.run.WorkItems));
            Assert.Equal(new[] { "Zu diesem Thema ist keine Hilfe vorhanden." }, this.run.Messages);
            Assert.True(this.run.ContactPreloaded, "the preload work item did not load the service-contact plug-in");
            Assert.Contains("ProductName=AppFrameHost; ComponentName=AppFrameHost Kundenverwaltung 1.0", this.run.ServiceContact);
        }

        /// <summary>The cockpit's links Actions, Resources and WorkItems open their forms on the program's data.</summary>
        [Fact]
        public void TheCockpitPagesActionsResourcesAndWorkItemsShowTheirData()
        {
            Assert.Null(this.run.Failure);
            Assert.Contains("Actions in ", this.run.ActionsText);
            Assert.DoesNotContain("0 Actions", this.run.ActionsText);
            Assert.Matches("^[1-9][0-9]* Resources in ResourceDataManager found", this.run.ResourcesText);
            Assert.Matches("(^|\n)[1-9][0-9]* State Entries in UIWorkItem found", this.run.WorkItemsText);
        }

        /// <summary>Ansicht > Standard-Symbolleiste hides the standard toolbar with the example's buttons and shows it again.</summary>
        [Fact]
        public void TheStandardToolBarToggles()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { true, false, true }, this.run.ToolBarVisible);
        }

        /// <summary>
        /// The context menu of the customisable overview offers its settings dialog, which shows the overview's entries;
        /// an entry removed there (its button left) and OK hide it from the overview.
        /// </summary>
        [Fact]
        public void TheOverviewsContextMenuOffersItsSettingsDialog()
        {
            Assert.Null(this.run.Failure);
            Assert.Contains("Einstellungen Übersicht", this.run.OverviewMenu);
            Assert.Equal(new[] { "Stammdaten", "Kundenliste", "Extras", "Startseite", "Taschenrechner" }, this.run.SettingsDialog);
            Assert.Equal(new[] { "Stammdaten", "Kundenliste", "Extras", "Startseite" }, this.run.OverviewAfterSettings);
        }

        /// <summary>
        /// The overview's settings dialog opens again after a change (its category's layout stored by then), and the
        /// second change is kept in the user's settings as the overview shows it.
        /// </summary>
        [Fact]
        public void ASecondChangeOfTheOverviewIsStoredAsItShows()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "Stammdaten", "Kundenliste", "Extras" }, this.run.OverviewAfterSecondSettings);
            Assert.Equal(this.run.OverviewAfterSecondSettings, this.run.StoredOverview);
        }

        /// <summary>
        /// Runs the example once for the tests of the class and reads what its probe wrote.
        /// </summary>
        public sealed class StartedExample : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "AppFrameJoinTests-" + Guid.NewGuid().ToString("N"));

            public StartedExample()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                Copy(example, this.directory);
                File.WriteAllText(Path.Combine(this.directory, "Diagnostics.unlock"), "UnlockAllUsers");
                // The probe's assembly beside the program, with the xunit assemblies its attributes name.
                string tests = Path.GetDirectoryName(typeof(JoinProbe).Assembly.Location);
                foreach (string file in new[] { "Irw.Tests.dll" }.Concat(Directory.GetFiles(tests, "xunit*.dll").Select(Path.GetFileName)))
                {
                    File.Copy(Path.Combine(tests, file), Path.Combine(this.directory, file), true);
                }

                string output = Path.Combine(this.directory, "JoinRun.xml");
                Directory.CreateDirectory(Path.Combine(this.directory, "home"));

                // setsid: the example, xvfb-run and its X server form a process group of their own, killed as one.
                var info = new ProcessStartInfo("setsid", "-w xvfb-run -a -s \"-screen 0 1280x1024x24\" mono AppFrameHost.exe")
                {
                    WorkingDirectory = this.directory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                info.EnvironmentVariables["HOME"] = Path.Combine(this.directory, "home");
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                info.EnvironmentVariables["APPFRAMEHOST_DRIVER"] = Path.Combine(this.directory, "Irw.Tests.dll") + "|" + typeof(JoinProbe).FullName;
                info.EnvironmentVariables[JoinProbe.OutputVariable] = output;
                bool finished;
                string printed;
                using (Process process = Process.Start(info))
                {
                    var stdout = process.StandardOutput.ReadToEndAsync();
                    var stderr = process.StandardError.ReadToEndAsync();
                    finished = process.WaitForExit((int)TimeSpan.FromMinutes(4).TotalMilliseconds);
                    using (Process kill = Process.Start(new ProcessStartInfo("kill", "-9 -- -" + process.Id) { UseShellExecute = false, RedirectStandardError = true }))
                    {
                        kill.WaitForExit();
                    }

                    process.WaitForExit();
                    printed = stdout.Wait(10000) && stderr.Wait(10000) ? stdout.Result + stderr.Result : string.Empty;
                }

                if (File.Exists(output))
                {
                    using (Stream stream = File.OpenRead(output))
                    {
                        this.Run = (JoinRun)new XmlSerializer(typeof(JoinRun)).Deserialize(stream);
                    }
                }
                else
                {
                    this.Run = new JoinRun { Failure = "the probe wrote nothing; the example printed:\n" + printed };
                }

                this.Run.Finished = finished;
                string stored = Path.Combine(this.directory, "home", ".config", "TORDEREL", "Settings", "UserResettable.config");
                this.Run.StoredOverview = File.Exists(stored)
                    ? XDocument.Load(stored).Descendants("Setting").Where(e => (string)e.Attribute("key") == "Torderel.Irw.SystemComponents.AppFrame.CustomizeCategoryWorkItem")
                        .Descendants("Text").Select(e => e.Value).ToArray()
                    : null;
            }

            public JoinRun Run { get; private set; }

            public void Dispose()
            {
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
    /// What the run of the example showed (written by its probe, the Failure as its text).
    /// </summary>
    public sealed class JoinRun
    {
        public string Failure;
        public bool Finished;
        public string[] WorkItems;
        public string[] Messages;
        public string ServiceContact;
        public bool ContactPreloaded;
        public string ActionsText;
        public string ResourcesText;
        public string WorkItemsText;
        public List<bool> ToolBarVisible = new List<bool>();
        public string[] OverviewMenu;
        public string[] SettingsDialog;
        public string[] OverviewAfterSettings;
        public string[] OverviewAfterSecondSettings;
        public string[] StoredOverview;
    }

    /// <summary>
    /// Lives in the example's process, made on its thread before the start: once the start page is up, it runs the steps
    /// one by one (a step a tick), writing what it saw to the file named by <see cref="OutputVariable"/> after each, then
    /// closes the main window.
    /// </summary>
    public sealed class JoinProbe
    {
        /// <summary>The environment variable that names the file of the results.</summary>
        public const string OutputVariable = "APPFRAMEJOIN_OUTPUT";

        private readonly string output = Environment.GetEnvironmentVariable(OutputVariable);

        private readonly JoinRun result = new JoinRun();

        private readonly Queue<Action> steps = new Queue<Action>();

        private System.Windows.Forms.Timer timer;

        private Form shell;

        private IActionManager actionManager;

        private ListMessageListener messages;

        public JoinProbe()
        {
            try
            {
                this.steps.Enqueue(() => this.result.WorkItems = Descendants().Select(w => w.GetType().Name).ToArray());
                this.steps.Enqueue(() => this.Execute("Help.HelpThemes"));
                this.steps.Enqueue(() =>
                {
                    this.result.ContactPreloaded = ApplicationInstance.RootWorkItem.Services.Get<Torderel.Framework.PlugInModel.IPlugInManager>().IsPlugInLoaded("Torderel.Serviceanwendungen.Kontakt.KontaktAnlage");
                    this.Execute("Help.Service");
                });
                this.steps.Enqueue(() =>
                {
                    this.result.Messages = this.messages.Messages.Select(m => m.TextWithReplacedParameters).ToArray();
                    string contacts = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servicekontakte.txt");
                    this.result.ServiceContact = File.Exists(contacts) ? File.ReadAllText(contacts) : null;
                });

                this.steps.Enqueue(() => this.result.ToolBarVisible.Add(this.ToolBar().Visible));
                this.steps.Enqueue(() => this.Execute("View.StandardToolBar"));
                this.steps.Enqueue(() => this.result.ToolBarVisible.Add(this.ToolBar().Visible));
                this.steps.Enqueue(() => this.Execute("View.StandardToolBar"));
                this.steps.Enqueue(() => this.result.ToolBarVisible.Add(this.ToolBar().Visible));

                this.steps.Enqueue(() => this.Execute("Torderel.Irw.Application.DiagnosticsCockpit"));
                this.steps.Enqueue(() => ClickLink("Actions"));
                this.steps.Enqueue(() => this.result.ActionsText = FormText("ActionForm"));
                this.steps.Enqueue(() => ClickLink("Resources"));
                this.steps.Enqueue(() => this.result.ResourcesText = FormText("ResourcesForm"));
                this.steps.Enqueue(() => ClickLink("WorkItems"));
                this.steps.Enqueue(() => this.result.WorkItemsText = FormText("StateForm"));

                // A second change of the overview: its category's layout is stored by then.
                this.steps.Enqueue(() => this.OverviewMenu("Taschenrechner", n => this.result.SettingsDialog = n, n => this.result.OverviewAfterSettings = n,
                    () => this.OverviewMenu("Startseite", n => { }, n => this.result.OverviewAfterSecondSettings = n, null)));
                this.timer = new System.Windows.Forms.Timer { Interval = 400 };
                this.timer.Tick += this.OnTick;
                this.timer.Start();
            }
            catch (Exception ex)
            {
                this.result.Failure = ex.ToString();
                this.Save();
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

        private static Form OpenForm(string typeName)
        {
            return Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == typeName);
        }

        /// <summary>The texts of the form's labels, one a line.</summary>
        private static string FormText(string typeName)
        {
            return string.Join("\n", Controls(OpenForm(typeName)).OfType<Label>().Select(l => l.Text).ToArray());
        }

        /// <summary>Clicks the cockpit's link of the text.</summary>
        private static void ClickLink(string text)
        {
            LinkLabel link = Application.OpenForms.Cast<Form>().SelectMany(Controls).OfType<LinkLabel>().First(l => l.Text == text);
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (this.shell == null)
            {
                WorkItem root = ApplicationInstance.RootWorkItem;
                IShellWorkItem shellWorkItem = root == null ? null : root.Services.Get<IShellWorkItem>(false);
                var form = shellWorkItem == null || shellWorkItem.Shell == null ? null : shellWorkItem.Shell.MainWindow.PlatformObject as Form;
                if (form == null || !form.Enabled || !Controls(form).Any(c => c.GetType().Name == "KundenInfoView"))
                {
                    return;
                }

                this.shell = form;
                this.actionManager = root.Services.Get<IActionManager>();
                this.messages = new ListMessageListener(MessageManager.MessageBoxListenerKey, root, null);
                root.Services.Get<IMessageManager>().MessageListeners[MessageManager.MessageBoxListenerKey] = this.messages;
            }

            try
            {
                this.steps.Dequeue()();
            }
            catch (Exception ex)
            {
                this.result.Failure = ex.ToString();
                this.steps.Clear();
            }

            this.Save();
            if (this.steps.Count == 0)
            {
                this.timer.Stop();
                this.shell.Close();
            }
        }

        /// <summary>Writes what the run saw so far.</summary>
        private void Save()
        {
            using (Stream stream = File.Create(this.output))
            {
                new XmlSerializer(typeof(JoinRun)).Serialize(stream, this.result);
            }
        }

        private void Execute(string action)
        {
            this.actionManager.GetAction(action).Execute();
        }

        /// <summary>The tool bar that holds the example's button of the customer list.</summary>
        private ToolStrip ToolBar()
        {
            return Controls(this.shell).OfType<ToolStrip>().First(s => !(s is MenuStrip) && s.Items.Cast<ToolStripItem>().Any(i => i.Name == "AppFrameHost.Kunden"));
        }

        /// <summary>
        /// A right-click on the overview's customer list opens its context menu; its settings dialog removes the entry
        /// given, and the step given follows once the overview has dropped it.
        /// </summary>
        private void OverviewMenu(string entry, Action<string[]> dialogRead, Action<string[]> overviewRead, Action then)
        {
            TreeView tree = Controls(this.shell).OfType<TreeView>().First(t => t.Nodes.Count > 0);
            TreeNode node = tree.Nodes[0].Nodes[0];
            var location = new System.Drawing.Point(node.Bounds.X + 2, node.Bounds.Y + 2);
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Right, 1, location.X, location.Y, 0) });
            ContextMenuStrip menu = tree.ContextMenuStrip;
            menu.Show(tree, location);
            this.result.OverviewMenu = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            menu.Close();

            // "Einstellungen Übersicht" shows its dialog modally; once it is up (Application.Idle runs in its loop) the
            // entries of its overview tree are read and Abbrechen closes it.
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => Controls(f).Any(c => c.GetType().Name == "CustomizeCategoryView"));
                if (dialog != null)
                {
                    Application.Idle -= idle;
                    dialogRead(Nodes(Controls(dialog).OfType<TreeView>()).Select(n => n.Text).ToArray());
                    TreeNode node = Nodes(Controls(dialog).OfType<TreeView>()).First(n => n.Text == entry);
                    node.TreeView.SelectedNode = node;
                    Button remove = Controls(dialog).OfType<Button>().First(b => b.Name == "btnLeft");
                    typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(remove, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                    remove.PerformClick();
                    Controls(dialog).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
            };
            Application.Idle += idle;
            this.timer.Stop();
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Einstellungen Übersicht").PerformClick();
            this.timer.Start();
            this.steps.Enqueue(() => this.OverviewAfterSettings(tree, 50, entry, overviewRead, then));
        }

        /// <summary>
        /// Reads the overview once it has dropped the removed entry (a tick a try, at most the tries given), then goes on
        /// with the step given.
        /// </summary>
        private void OverviewAfterSettings(TreeView tree, int tries, string entry, Action<string[]> overviewRead, Action then)
        {
            string[] overview = Nodes(new[] { tree }).Select(n => n.Text).ToArray();
            overviewRead(overview);
            if (overview.Contains(entry) && tries > 1)
            {
                this.steps.Enqueue(() => this.OverviewAfterSettings(tree, tries - 1, entry, overviewRead, then));
            }
            else if (then != null)
            {
                this.steps.Enqueue(then);
            }
        }

        /// <summary>The nodes of the trees and their children, in order.</summary>
        private static IEnumerable<TreeNode> Nodes(IEnumerable<TreeView> trees)
        {
            return trees.SelectMany(t => t.Nodes.Cast<TreeNode>()).SelectMany(n => new[] { n }.Concat(n.Nodes.Cast<TreeNode>()));
        }
    }
}
