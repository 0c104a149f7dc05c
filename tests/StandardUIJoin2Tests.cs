using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.ServiceModel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// More of StandardUI as the AppFrame example joins it (menu "StandardUI"): the example runs from a copy of its folder
    /// in an application domain of its own, as <see cref="AppFrameJobsTests"/> starts it; the steps run one after the
    /// other on the program's thread, each waiting for what it needs.
    /// </summary>
    public class StandardUIJoin2Tests : IClassFixture<StandardUIJoin2Tests.StartedExample>
    {
        private readonly StandardUIRun2 run;

        public StandardUIJoin2Tests(StartedExample example)
        {
            this.run = example.Run;
        }

        /// <summary>
        /// The customers' window: the window menu's "next panel" entry moves the focus from the customers on, skipping
        /// the note while no customer is chosen and reaching it once one is.
        /// </summary>
        [Fact]
        public void TheWindowMenuMovesTheFocusFromPanelToPanelSkippingTheNoteWithoutCustomer()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal("suche", this.run.FocusWithoutCustomer);
            Assert.Equal("notiz", this.run.FocusWithCustomer);
        }

        /// <summary>
        /// Runs the example once for the tests of the class.
        /// </summary>
        public sealed class StartedExample : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "StandardUIJoin2Tests-" + Guid.NewGuid().ToString("N"));

            public StartedExample()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                Copy(example, this.directory);
                string rows = Path.Combine(this.directory, "Rows.csv");
                File.WriteAllText(rows, "Nummer;Name;Ort\n10001;Alpha GmbH;Ansbach\n10002;Beta KG;Bamberg\n10003;Gamma AG;Coburg\n");

                var setup = new AppDomainSetup { ApplicationBase = this.directory, ConfigurationFile = Path.Combine(this.directory, "AppFrameHost.exe.config") };
                AppDomain domain = AppDomain.CreateDomain("StandardUIJoin2", null, setup);
                var probe = (StandardUIProbe2)domain.CreateInstanceFromAndUnwrap(typeof(StandardUIProbe2).Assembly.Location, typeof(StandardUIProbe2).FullName);
                string current = Environment.CurrentDirectory;
                var thread = new Thread(() => probe.Run(Path.Combine(this.directory, "AppFrameHost.exe"), rows));
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                thread.Join(TimeSpan.FromMinutes(3));
                Environment.CurrentDirectory = current;
                this.Run = probe.Result;
            }

            public StandardUIRun2 Run { get; private set; }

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
    /// What the run of the example showed (handed back from its application domain).
    /// </summary>
    [Serializable]
    public sealed class StandardUIRun2
    {
        public Exception Failure;
        public string FocusWithoutCustomer;
        public string FocusWithCustomer;
    }

    /// <summary>
    /// Lives in the example's application domain: starts the example and, once its start page is up, runs a step a tick
    /// (a modal window's steps run in its message loop), then closes the main window.
    /// </summary>
    public sealed class StandardUIProbe2 : MarshalByRefObject
    {
        private readonly StandardUIRun2 result = new StandardUIRun2();

        private readonly Queue<Action> steps = new Queue<Action>();

        private System.Windows.Forms.Timer timer;

        private Form shell;

        private IActionManager actionManager;

        /// <summary>What the next step waits for (checked each tick), or null.</summary>
        private Func<bool> waitFor;

        public StandardUIRun2 Result
        {
            get { return this.result; }
        }

        public void Run(string program, string rows)
        {
            try
            {
                ProgramThread.MarshalToThisThread();

                // The customers' window: the focus on the customers, "next panel" from the window menu, without and
                // with a customer chosen.
                this.steps.Enqueue(() =>
                {
                    this.shell.BeginInvoke((Action)(() => this.actionManager.GetAction("AppFrameHost.StandardUI.Fenster").Execute()));
                    this.waitFor = () => Window("KundenfensterView") != null;
                });
                this.steps.Enqueue(() =>
                {
                    Form window = Window("KundenfensterView");
                    this.result.FocusWithoutCustomer = NextPanel(window);
                    Controls(window).OfType<ListBox>().Single().SelectedIndex = 2;
                    this.result.FocusWithCustomer = NextPanel(window);
                    window.Close();
                });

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

        /// <summary>The open window that shows a view of the type named.</summary>
        private static Form Window(string viewType)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && Controls(f).Any(c => c.GetType().Name == viewType));
        }

        /// <summary>Focuses the customers, clicks the window menu's "next panel" and names the panel focused then.</summary>
        private static string NextPanel(Form window)
        {
            Controls(window).OfType<ListBox>().Single().Focus();
            ToolStripMenuItem next = window.Controls.OfType<MenuStrip>().SelectMany(m => m.Items.OfType<ToolStripMenuItem>())
                .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == "View.GoToNextPanel");
            next.PerformClick();
            return Controls(window).Where(c => c.Focused).Select(c => c.Name).FirstOrDefault();
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (this.shell == null)
            {
                // The start has run when the start page's info panel is up.
                WorkItem root = ApplicationInstance.RootWorkItem;
                IShellWorkItem shellWorkItem = root == null ? null : root.Services.Get<IShellWorkItem>(false);
                var form = shellWorkItem == null || shellWorkItem.Shell == null ? null : shellWorkItem.Shell.MainWindow.PlatformObject as Form;
                if (form == null || !form.Enabled || !Controls(form).Any(c => c.GetType().Name == "KundenInfoView"))
                {
                    return;
                }

                this.shell = form;
                this.actionManager = root.Services.Get<IActionManager>();
            }

            try
            {
                if (this.waitFor != null && !this.waitFor())
                {
                    return;
                }

                this.waitFor = null;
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
    }
}
