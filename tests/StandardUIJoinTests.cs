using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.ServiceModel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// StandardUI's dialogs as the AppFrame example joins them (menu "StandardUI", and Del in the customer list): the
    /// example runs from a copy of its folder in an application domain of its own, as <see cref="AppFrameJobsTests"/>
    /// starts it; the menu actions run one after the other on the program's thread, the dialogs are answered through
    /// their controls, and the messages shown are recorded (a question is answered No).
    /// </summary>
    public class StandardUIJoinTests : IClassFixture<StandardUIJoinTests.StartedExample>
    {
        private readonly StandardUIRun run;

        public StandardUIJoinTests(StartedExample example)
        {
            this.run = example.Run;
        }

        /// <summary>The selection dialog: OK without a choice cancels, the customer chosen is handed back.</summary>
        [Fact]
        public void TheSelectionDialogHandsBackTheChosenCustomerAndCancelsWithoutAChoice()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "10001  Alpha GmbH", "10002  Beta KG", "10003  Gamma AG" }, this.run.SelectionOptions);
            Assert.Contains("Auswahl: keine (Canceled)", this.run.Messages);
            Assert.Contains("Auswahl: Beta KG", this.run.Messages);
        }

        /// <summary>
        /// The filter dialog with its extended filter: a number condition without a value is refused and the dialog
        /// stays; with the value, OK hands on the filter, which selects the customer.
        /// </summary>
        [Fact]
        public void TheFilterDialogRefusesAConditionWithoutValueAndSelectsByTheFilter()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "Nummer", "Name", "Ort" }, this.run.FilterFields);
            Assert.Contains("Fehler bei Filterkondition Nummer im Wert 'Von'.", this.run.Messages);
            Assert.True(this.run.FilterStayedOpen);
            Assert.Contains("Filter Gesucht: Gamma AG", this.run.Messages);
        }

        /// <summary>The wizard adds the customer named in its steps and refuses to finish without a name.</summary>
        [Fact]
        public void TheWizardRefusesACustomerWithoutNameAndAddsTheNamedOne()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.WizardStayedOpen);
            Assert.Contains("Der Name des Kunden fehlt.", this.run.Messages);
            Assert.Contains("10004;Delta OHG;Dachau", this.run.RowsAfterWizard);
        }

        /// <summary>
        /// The template wizard of the list's template: a step without a value keeps the wizard on it; finished, the
        /// template holds the steps' values.
        /// </summary>
        [Fact]
        public void TheTemplateWizardKeepsAStepWithoutValueAndWritesTheTemplate()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal("Ort", this.run.TemplateStepAfterEmptyValue);
            Assert.Contains("Vorlage: Kunden Nord (Coburg)", this.run.Messages);
            Assert.Contains("<ActivityData name=\"Ort\">Coburg</ActivityData>", this.run.Template);
        }

        /// <summary>The customers' file: the property navigator lists the customers and shows the one chosen.</summary>
        [Fact]
        public void ThePropertyNavigatorShowsTheChosenCustomer()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "10001 Alpha GmbH", "10002 Beta KG", "10003 Gamma AG", "10004 Delta OHG" }, this.run.NavigatorItems);
            Assert.Equal("Nummer: 10003\nName: Gamma AG\nOrt: Coburg", this.run.NavigatorShown);
            Assert.StartsWith("4 Kunden\n10001  Alpha GmbH, Ansbach", this.run.ToolWindowText);
        }

        /// <summary>The customers' details: the details navigator links the customers and shows the one clicked.</summary>
        [Fact]
        public void TheDetailsNavigatorShowsTheClickedCustomer()
        {
            Assert.Null(this.run.Failure);
            Assert.Equal(new[] { "10001 Alpha GmbH", "10002 Beta KG", "10003 Gamma AG", "10004 Delta OHG" }, this.run.DetailLinks);
            Assert.Equal("Nummer: 10002\nName: Beta KG\nOrt: Bamberg", this.run.DetailShown);
        }

        /// <summary>The password dialog refuses the password (no secret exists) and the example is told so.</summary>
        [Fact]
        public void ThePasswordDialogRefusesThePassword()
        {
            Assert.Null(this.run.Failure);
            Assert.True(this.run.PasswordRefusedInTheDialog);
            Assert.Contains("Passwort: ungültig", this.run.Messages);
        }

        /// <summary>Del asks before a customer is deleted; No keeps the row.</summary>
        [Fact]
        public void DelAsksFirstAndNoKeepsTheCustomer()
        {
            Assert.Null(this.run.Failure);
            Assert.Contains("Soll der Kunde 10002 Beta KG gelöscht werden?", this.run.Messages);
            Assert.Contains("10002;Beta KG;Bamberg", this.run.RowsAfterDelete);
        }

        /// <summary>
        /// Runs the example once for the tests of the class.
        /// </summary>
        public sealed class StartedExample : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "StandardUIJoinTests-" + Guid.NewGuid().ToString("N"));

            public StartedExample()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                Copy(example, this.directory);
                string rows = Path.Combine(this.directory, "Rows.csv");
                File.WriteAllText(rows, "Nummer;Name;Ort\n10001;Alpha GmbH;Ansbach\n10002;Beta KG;Bamberg\n10003;Gamma AG;Coburg\n");

                var setup = new AppDomainSetup { ApplicationBase = this.directory, ConfigurationFile = Path.Combine(this.directory, "AppFrameHost.exe.config") };
                AppDomain domain = AppDomain.CreateDomain("StandardUIJoin", null, setup);
                var probe = (StandardUIProbe)domain.CreateInstanceFromAndUnwrap(typeof(StandardUIProbe).Assembly.Location, typeof(StandardUIProbe).FullName);
                string current = Environment.CurrentDirectory;
                var thread = new Thread(() => probe.Run(Path.Combine(this.directory, "AppFrameHost.exe"), rows));
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
                thread.Join(TimeSpan.FromMinutes(8));
                Environment.CurrentDirectory = current;
                this.Run = probe.Result;
            }

            public StandardUIRun Run { get; private set; }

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
    public sealed class StandardUIRun
    {
        public Exception Failure;
        public List<string> Messages = new List<string>();
        public string[] SelectionOptions;
        public string[] FilterFields;
        public bool FilterStayedOpen;
        public bool WizardStayedOpen;
        public string[] RowsAfterWizard;
        public string TemplateStepAfterEmptyValue;
        public string Template;
        public string[] NavigatorItems;
        public string NavigatorShown;
        public string ToolWindowText;
        public string[] DetailLinks;
        public string DetailShown;
        public bool PasswordRefusedInTheDialog;
        public string[] RowsAfterDelete;
    }

    /// <summary>
    /// Lives in the example's application domain: starts the example and, once its start page is up, runs a step a tick
    /// (the modal dialogs' steps run in their message loops), then closes the main window. Messages are recorded; a
    /// question is answered No.
    /// </summary>
    public sealed class StandardUIProbe : MarshalByRefObject, IMessageListener
    {
        private readonly StandardUIRun result = new StandardUIRun();

        private readonly Queue<Action> steps = new Queue<Action>();

        private System.Windows.Forms.Timer timer;

        private Form shell;

        private IActionManager actionManager;

        /// <summary>What the next step waits for (checked each tick), or null.</summary>
        private Func<bool> waitFor;

        public StandardUIRun Result
        {
            get { return this.result; }
        }

        public string Key
        {
            get { return MessageManager.MessageBoxListenerKey; }
        }

        public ReadOnlyCollection<object> Show(WorkItem workItem, IMessageCollection messages)
        {
            var answers = new List<object>();
            foreach (IMessageObject message in messages)
            {
                this.result.Messages.Add(message.TextWithReplacedParameters);
                answers.Add(message.Answers.Contains(MessageResult.No.ToString()) ? MessageResult.No : MessageResult.Ok);
            }

            return answers.AsReadOnly();
        }

        public void Run(string program, string rows)
        {
            try
            {
                ProgramThread.MarshalToThisThread();

                // The selection dialog: OK without a choice, then with the second customer.
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Auswahl", "StandardSelectionView"));
                this.steps.Enqueue(() =>
                {
                    Form dialog = Dialog("StandardSelectionView");
                    this.result.SelectionOptions = Controls(dialog).OfType<RadioButton>().Select(r => r.Text).ToArray();
                    Click(dialog, "okButton");
                });
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Auswahl", "StandardSelectionView"));
                this.steps.Enqueue(() =>
                {
                    Form dialog = Dialog("StandardSelectionView");
                    Controls(dialog).OfType<RadioButton>().ElementAt(1).Checked = true;
                    Click(dialog, "okButton");
                });

                // The filter dialog: a number condition without its value, then with it.
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Filter", "FilterDialogView"));
                this.steps.Enqueue(() =>
                {
                    Form dialog = Dialog("FilterDialogView");
                    Controls(dialog).OfType<TextBox>().Single(t => t.Name == "nameTextBox").Text = "Gesucht";
                    var field = (ExtendedComboBox)Controls(dialog).Single(c => c.Name == "cmbField0");
                    this.result.FilterFields = Enumerable.Range(0, Items(field).Count).Select(i => Convert.ToString(Items(field)[i])).Where(t => t.Length > 0).ToArray();
                    field.SelectedIndex = Enumerable.Range(0, Items(field).Count).First(i => Convert.ToString(Items(field)[i]) == "Nummer");
                    Click(dialog, "okButton");
                });
                this.steps.Enqueue(() =>
                {
                    Form dialog = Dialog("FilterDialogView");
                    this.result.FilterStayedOpen = dialog != null;
                    Control von = Controls(dialog).Single(c => c.Name == "txtVon0");
                    // The value reaches the condition as the field's validation writes it.
                    von.Text = "10003";
                    von.DataBindings["Text"].WriteValue();
                    Click(dialog, "okButton");
                });

                // The wizard: finish without a name, then with name and town.
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Assistent", "WizardView"));
                this.steps.Enqueue(() =>
                {
                    Form wizard = Dialog("WizardView");
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                });
                this.steps.Enqueue(() =>
                {
                    Form wizard = Dialog("WizardView");
                    this.result.WizardStayedOpen = wizard != null;
                    WizardField(wizard, "Ort:").Text = "Dachau";
                    Click(wizard, "backButton");
                });
                this.steps.Enqueue(() =>
                {
                    Form wizard = Dialog("WizardView");
                    WizardField(wizard, "Name:").Text = "Delta OHG";
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                });
                this.steps.Enqueue(() => this.result.RowsAfterWizard = File.ReadAllLines(rows));

                // The template wizard: back from the town without a value, then with it, then the title.
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Vorlage", "WizardView"));
                this.steps.Enqueue(() =>
                {
                    Form wizard = Dialog("WizardView");
                    Click(wizard, "backButton");
                    this.result.TemplateStepAfterEmptyValue = Controls(wizard).OfType<Torderel.Irw.SystemComponents.StandardUI.Presentation.WizardView>().Single().CurrentStepKey;
                    WizardField(wizard, "Ort:").Text = "Coburg";
                    Click(wizard, "backButton");
                    WizardField(wizard, "Titel:").Text = "Kunden Nord";
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                });
                this.steps.Enqueue(() => this.result.Template = File.ReadAllText(Path.Combine(Path.GetDirectoryName(rows), "Vorlage.xml")));

                // The customers' file: the third customer chosen in the property navigator.
                this.steps.Enqueue(() => this.Execute("AppFrameHost.StandardUI.Kundenakte", "PropertyNavigatorView"));
                this.steps.Enqueue(() =>
                {
                    ListView list = Controls(this.shell).Where(c => c.GetType().Name == "PropertyNavigatorView").SelectMany(Controls).OfType<ListView>().Single();
                    this.result.NavigatorItems = list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    list.Items[2].Selected = true;

                    // Beside it, the simple tool window "Alle Kunden" with the customers' panel (attached when it is shown).
                    this.waitFor = () => (this.ShownCustomer("PropertyNavigatorView") ?? string.Empty).StartsWith("Nummer: 10003", StringComparison.Ordinal)
                        && this.ToolWindowText() != null;
                });
                this.steps.Enqueue(() =>
                {
                    this.result.NavigatorShown = this.ShownCustomer("PropertyNavigatorView");
                    this.result.ToolWindowText = this.ToolWindowText();
                });

                // The customers' details: the second customer's link clicked.
                this.steps.Enqueue(() => this.Execute("AppFrameHost.StandardUI.Kundendetails", "DetailsNavigatorView"));
                this.steps.Enqueue(() =>
                {
                    LinkLabel[] links = Controls(this.shell).Where(c => c.GetType().Name == "DetailsNavigatorView").SelectMany(Controls).OfType<LinkLabel>().ToArray();
                    this.result.DetailLinks = links.Select(l => l.Text).ToArray();
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(links[1], new object[] { new LinkLabelLinkClickedEventArgs(links[1].Links[0]) });
                    this.waitFor = () => (this.ShownCustomer("DetailsNavigatorView") ?? string.Empty).StartsWith("Nummer: 10002", StringComparison.Ordinal);
                });
                this.steps.Enqueue(() => this.result.DetailShown = this.ShownCustomer("DetailsNavigatorView"));

                // The password dialog: a password, refused; then Beenden.
                this.steps.Enqueue(() => this.Open("AppFrameHost.StandardUI.Passwort", "KrPwdPasswortCheckerView"));
                this.steps.Enqueue(() =>
                {
                    Form dialog = Dialog("KrPwdPasswortCheckerView");
                    Controls(dialog).Single(c => c.Name == "textBox1").Text = "geheim";
                    Click(dialog, "button1");
                    this.result.PasswordRefusedInTheDialog = !Controls(dialog).Single(c => c.Name == "textBox1").Enabled && Controls(dialog).Single(c => c.Name == "labelUngueltigMessage").Visible;
                    Click(dialog, "button1");
                });

                // Del in the customer list on the second row, answered No.
                this.steps.Enqueue(() => this.Execute("AppFrameHost.Kunden", "ExtendedGrid"));
                this.steps.Enqueue(() =>
                {
                    ExtendedGrid grid = Controls(this.shell).OfType<ExtendedGrid>().Single();
                    grid.ClearSelection();
                    grid.GetRows()[1].Selected = true;
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                    this.result.RowsAfterDelete = File.ReadAllLines(rows);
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
        private static Form Dialog(string viewType)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && Controls(f).Any(c => c.GetType().Name == viewType));
        }

        private static void Click(Form form, string button)
        {
            Controls(form).OfType<Button>().Single(b => b.Name == button).PerformClick();
        }

        /// <summary>The field of the wizard's step with the caption.</summary>
        private static TextBox WizardField(Form wizard, string caption)
        {
            return Controls(wizard).Where(c => c.GetType().Name == "KundeSchrittView" && c.Controls.OfType<Label>().Single().Text == caption)
                .Select(c => c.Controls.OfType<TextBox>().Single()).Single();
        }

        private static ComboBox.ObjectCollection Items(ExtendedComboBox box)
        {
            return Controls(box).OfType<ComboBox>().Single().Items;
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
                root.Services.Get<IMessageManager>().MessageListeners[MessageManager.MessageBoxListenerKey] = this;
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

        /// <summary>
        /// Runs an action that opens a modal dialog after the tick, so that the next steps run in its loop; the next
        /// step waits for the dialog's view.
        /// </summary>
        private void Open(string action, string viewType)
        {
            this.shell.BeginInvoke((Action)(() => this.Execute(action)));
            this.waitFor = () => Dialog(viewType) != null;
        }

        /// <summary>Runs an action; the next step waits for a view of the type named in the main window.</summary>
        private void Execute(string action, string viewType)
        {
            this.Execute(action);
            this.waitFor = () => Controls(this.shell).Any(c => c.GetType().Name == viewType);
        }

        /// <summary>The text of the customers' panel in the tool window "Alle Kunden", or null.</summary>
        private string ToolWindowText()
        {
            return Controls(this.shell).Where(c => c.Text == "Alle Kunden").SelectMany(Controls)
                .Where(c => c.GetType().Name == "KundenInfoView").Select(c => c.Controls["text"].Text).FirstOrDefault();
        }

        /// <summary>The customer shown in front in the navigator of the type named.</summary>
        private string ShownCustomer(string navigatorType)
        {
            return Controls(this.shell).Where(c => c.GetType().Name == navigatorType).SelectMany(Controls)
                .Where(c => c.GetType().Name == "KundeView" && c.Visible).OrderBy(c => c.Parent.Controls.GetChildIndex(c)).Select(c => c.Controls["text"].Text).FirstOrDefault();
        }

        private void Execute(string action)
        {
            this.actionManager.GetAction(action).Execute();
        }
    }
}
