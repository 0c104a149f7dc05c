using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// StandardUI's parts as the AppFrame example joins them (menu "StandardUI", and Del in the customer list): the
    /// example runs once, from a copy of its folder, in a process of its own on the tests' display with a HOME of its
    /// own; <see cref="StandardUIDriver"/>, made in that process before the start (APPFRAMEHOST_DRIVER), runs the
    /// menu actions one after the other, answers the dialogs through their controls and writes what it saw to a file.
    /// A run that does not end is killed by its process id; what it wrote stays.
    /// </summary>
    public class StandardUIJoinTests : IClassFixture<StandardUIJoinTests.StartedExample>
    {
        private readonly StartedExample run;

        public StandardUIJoinTests(StartedExample example)
        {
            this.run = example;
        }

        /// <summary>The selection dialog: OK without a choice cancels, the customer chosen is handed back.</summary>
        [Fact]
        public void TheSelectionDialogHandsBackTheChosenCustomerAndCancelsWithoutAChoice()
        {
            this.run.AssertDone("Auswahl");
            Assert.Equal("10001  Alpha GmbH|10002  Beta KG|10003  Gamma AG", this.run.Value("Auswahl.Optionen"));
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
            this.run.AssertDone("Filter");
            Assert.Equal("Nummer|Name|Ort", this.run.Value("Filter.Felder"));
            Assert.Contains("Fehler bei Filterkondition Nummer im Wert 'Von'.", this.run.Messages);
            Assert.Equal("True", this.run.Value("Filter.BliebOffen"));
            Assert.Contains("Filter Gesucht: Gamma AG", this.run.Messages);
        }

        /// <summary>The wizard adds the customer named in its steps and refuses to finish without a name.</summary>
        [Fact]
        public void TheWizardRefusesACustomerWithoutNameAndAddsTheNamedOne()
        {
            this.run.AssertDone("Assistent");
            Assert.Equal("True", this.run.Value("Assistent.BliebOffen"));
            Assert.Contains("Der Name des Kunden fehlt.", this.run.Messages);
            Assert.Contains("10004;Delta OHG;Dachau", this.run.Value("Assistent.Zeilen"));
        }

        /// <summary>
        /// The template wizard of the list's template: it opens on its first step, a step without a value keeps the
        /// wizard on it, Back goes to the step before; finished, the template holds the steps' values.
        /// </summary>
        [Fact]
        public void TheTemplateWizardOpensOnItsFirstStepKeepsAStepWithoutValueAndWritesTheTemplate()
        {
            this.run.AssertDone("Vorlage");
            Assert.Equal("Titel", this.run.Value("Vorlage.ErsterSchritt"));
            Assert.Equal("Titel", this.run.Value("Vorlage.SchrittOhneWert"));
            Assert.Equal("Titel", this.run.Value("Vorlage.Zurueck"));
            Assert.Contains("Vorlage: Kunden Nord (Coburg)", this.run.Messages);
            Assert.Contains("<ActivityData name=\"Ort\">Coburg</ActivityData>", this.run.Value("Vorlage.Datei"));
        }

        /// <summary>
        /// The customers' file: the property navigator lists the customers and shows the one chosen; beside it the
        /// simple tool window "Alle Kunden" shows the customers' panel.
        /// </summary>
        [Fact]
        public void ThePropertyNavigatorShowsTheChosenCustomer()
        {
            this.run.AssertDone("Kundenakte");
            Assert.Equal("10001 Alpha GmbH|10002 Beta KG|10003 Gamma AG|10004 Delta OHG", this.run.Value("Kundenakte.Eintraege"));
            Assert.Equal("Nummer: 10003\nName: Gamma AG\nOrt: Coburg", this.run.Value("Kundenakte.Gezeigt"));
            Assert.StartsWith("4 Kunden\n10001  Alpha GmbH, Ansbach", this.run.Value("Kundenakte.Werkzeugfenster"));
        }

        /// <summary>The customers' details: the details navigator links the customers and shows the one clicked.</summary>
        [Fact]
        public void TheDetailsNavigatorShowsTheClickedCustomer()
        {
            this.run.AssertDone("Kundendetails");
            Assert.Equal("10001 Alpha GmbH|10002 Beta KG|10003 Gamma AG|10004 Delta OHG", this.run.Value("Kundendetails.Verweise"));
            Assert.Equal("Nummer: 10002\nName: Beta KG\nOrt: Bamberg", this.run.Value("Kundendetails.Gezeigt"));
        }

        /// <summary>The password dialog refuses the password (no secret exists) and the example is told so.</summary>
        [Fact]
        public void ThePasswordDialogRefusesThePassword()
        {
            this.run.AssertDone("Passwort");
            Assert.Equal("True", this.run.Value("Passwort.ImDialogAbgelehnt"));
            Assert.Contains("Passwort: ungültig", this.run.Messages);
        }

        /// <summary>Del asks before a customer is deleted; No keeps the row.</summary>
        [Fact]
        public void DelAsksFirstAndNoKeepsTheCustomer()
        {
            this.run.AssertDone("Loeschen");
            Assert.Contains("Soll der Kunde 10002 Beta KG gelöscht werden?", this.run.Messages);
            Assert.Contains("10002;Beta KG;Bamberg", this.run.Value("Loeschen.Zeilen"));
        }

        /// <summary>
        /// The customers' window: the window menu's "next panel" entry moves the focus from the customers on, skipping
        /// the note while no customer is chosen and reaching it once one is; closed, it lets the program end.
        /// </summary>
        [Fact]
        public void TheWindowMenuMovesTheFocusFromPanelToPanelAndTheProgramEndsAfterIt()
        {
            this.run.AssertDone("Fenster");
            Assert.Equal("suche", this.run.Value("Fenster.OhneKunde"));
            Assert.Equal("notiz", this.run.Value("Fenster.MitKunde"));
            Assert.True(this.run.Ended, "the example did not end when its main window closed");
        }

        /// <summary>
        /// The universal navigator browses the customers (next, next, last; the wizard added a fourth); a text in its combo box that names no
        /// customer is refused: the example says so and the customer shown stays.
        /// </summary>
        [Fact]
        public void TheUniversalNavigatorBrowsesTheCustomersAndRefusesATextThatNamesNone()
        {
            this.run.AssertDone("Blaettern");
            Assert.Equal("Nummer: 10001\nName: Alpha GmbH\nOrt: Ansbach|Nummer: 10002\nName: Beta KG\nOrt: Bamberg|Nummer: 10004\nName: Delta OHG\nOrt: Dachau", this.run.Value("Blaettern.Gezeigt"));
            Assert.Contains("Blättern: kein Kunde Zeta", this.run.Messages);
            Assert.Equal("10004 - Delta OHG|Nummer: 10004\nName: Delta OHG\nOrt: Dachau", this.run.Value("Blaettern.NachFehler"));
        }

        /// <summary>
        /// The filter select button: a new filter left with Abbrechen leaves all customers; a new filter Ort = Coburg,
        /// confirmed, is chosen and selects the one customer, and is offered in the button's menu.
        /// </summary>
        [Fact]
        public void TheFilterSelectButtonKeepsAllCustomersAfterCancelAndSelectsByTheNewFilter()
        {
            this.run.AssertDone("Filterauswahl");
            Assert.Equal("Alle Kunden|10001  Alpha GmbH\n10002  Beta KG\n10003  Gamma AG\n10004  Delta OHG", this.run.Value("Filterauswahl.NachAbbruch"));
            Assert.Equal("Franken|10003  Gamma AG", this.run.Value("Filterauswahl.NachFilter"));
            Assert.Equal("Neuen Filter anlegen...|Filter verwalten...|Alle Kunden|Franken", this.run.Value("Filterauswahl.Menue"));
        }

        /// <summary>
        /// Runs the example once for the tests of the class and reads what its driver wrote.
        /// </summary>
        public sealed class StartedExample : IDisposable
        {
            private readonly string directory = Path.Combine(Path.GetTempPath(), "StandardUIJoinTests-" + Guid.NewGuid().ToString("N"));

            private readonly List<KeyValuePair<string, string>> results = new List<KeyValuePair<string, string>>();

            public StartedExample()
            {
                string example = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "AppFrameHost", "bin", "Debug", "net48"));
                Copy(example, this.directory);
                // The driver's assembly beside the program, with the xunit assemblies its attributes name.
                string tests = Path.GetDirectoryName(typeof(StandardUIDriver).Assembly.Location);
                foreach (string file in new[] { "Irw.Tests.dll" }.Concat(Directory.GetFiles(tests, "xunit*.dll").Select(Path.GetFileName)))
                {
                    File.Copy(Path.Combine(tests, file), Path.Combine(this.directory, file), true);
                }

                string driver = Path.Combine(this.directory, "Irw.Tests.dll");
                string rows = Path.Combine(this.directory, "Rows.csv");
                File.WriteAllText(rows, "Nummer;Name;Ort\n10001;Alpha GmbH;Ansbach\n10002;Beta KG;Bamberg\n10003;Gamma AG;Coburg\n");
                string output = Path.Combine(this.directory, "Ergebnis.txt");
                Directory.CreateDirectory(Path.Combine(this.directory, "home"));

                // An X server of its own (in a process group of its own, setsid): the example does not meet the windows
                // and the clipboard of the test host's programs on the tests' display.
                var info = new ProcessStartInfo("setsid", "-w xvfb-run -a -s \"-screen 0 1280x1024x24\" mono AppFrameHost.exe Rows.csv")
                {
                    WorkingDirectory = this.directory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                info.EnvironmentVariables["HOME"] = Path.Combine(this.directory, "home");
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                info.EnvironmentVariables["APPFRAMEHOST_DRIVER"] = driver + "|" + typeof(StandardUIDriver).FullName;
                info.EnvironmentVariables[StandardUIDriver.OutputVariable] = output;
                using (Process process = Process.Start(info))
                {
                    var stdout = process.StandardOutput.ReadToEndAsync();
                    var stderr = process.StandardError.ReadToEndAsync();
                    this.Ended = process.WaitForExit((int)TimeSpan.FromMinutes(5).TotalMilliseconds);
                    if (!this.Ended)
                    {
                        // Mono prints the stacks of its threads on SIGQUIT: they go into the output, then the run is killed.
                        Process.Start("pkill", "-QUIT -g " + process.Id + " mono").WaitForExit();
                        process.WaitForExit(10000);
                        Process.Start("kill", "-9 -- -" + process.Id).WaitForExit();
                        process.WaitForExit();
                    }

                    this.Output = stdout.Result + stderr.Result;
                }

                if (File.Exists(output))
                {
                    foreach (string line in File.ReadAllLines(output))
                    {
                        int tab = line.IndexOf('\t');
                        this.results.Add(new KeyValuePair<string, string>(line.Substring(0, tab), line.Substring(tab + 1).Replace("\\n", "\n")));
                    }
                }
            }

            /// <summary>Gets whether the example ended by itself when its main window closed.</summary>
            public bool Ended { get; private set; }

            /// <summary>Gets what the example printed.</summary>
            public string Output { get; private set; }

            /// <summary>Gets the texts of the messages the example showed, in their order.</summary>
            public IEnumerable<string> Messages
            {
                get { return this.results.Where(r => r.Key == "Meldung").Select(r => r.Value); }
            }

            /// <summary>The value the driver wrote last under the key, or null.</summary>
            public string Value(string key)
            {
                return this.results.Where(r => r.Key == key).Select(r => r.Value).LastOrDefault();
            }

            /// <summary>Fails unless the driver ran all steps of the part without an error.</summary>
            public void AssertDone(string part)
            {
                Assert.Null(this.Value(part + ".Fehler"));
                Assert.True(
                    this.Value(part + ".Fertig") != null,
                    "the part " + part + " did not run to its end (ended: " + this.Ended + "); last written:\n"
                    + string.Join("\n", this.results.Skip(Math.Max(0, this.results.Count - 8)).Select(r => r.Key + " " + r.Value)) + "\n" + this.Output);
            }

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
    /// Lives in the example's process, made on its thread before the start: once the start page is up, it runs the
    /// parts' steps a tick at a time (a modal dialog's steps run in its message loop; a step that opens one runs its
    /// action after the tick), each step waiting for what it needs, then closes the main window. What it sees and the
    /// messages shown (a question is answered No) go to the file named by <see cref="OutputVariable"/>. A part that
    /// fails notes its error, its open dialogs are closed, and the next part runs.
    /// </summary>
    public sealed class StandardUIDriver : IMessageListener
    {
        /// <summary>The environment variable that names the file of the results.</summary>
        public const string OutputVariable = "STANDARDUI_DRIVER_OUTPUT";

        /// <summary>How long a step waits for what it needs before its part fails.</summary>
        private static readonly TimeSpan Patience = TimeSpan.FromMinutes(2);

        private readonly Queue<KeyValuePair<string, Action>> steps = new Queue<KeyValuePair<string, Action>>();

        private readonly string output = Environment.GetEnvironmentVariable(OutputVariable);

        private readonly string rows = Path.GetFullPath("Rows.csv");

        private readonly Timer timer;

        private Form shell;

        private IActionManager actionManager;

        /// <summary>What the next step waits for (checked each tick), or null; and since when.</summary>
        private Func<bool> waitFor;

        private DateTime waitingSince;

        public StandardUIDriver()
        {
            this.Part("Auswahl",
                () => this.Open("AppFrameHost.StandardUI.Auswahl", "StandardSelectionView"),
                () =>
                {
                    Form dialog = Dialog("StandardSelectionView");
                    this.Write("Auswahl.Optionen", string.Join("|", Controls(dialog).OfType<RadioButton>().Select(r => r.Text)));
                    Click(dialog, "okButton");
                },
                () => this.Open("AppFrameHost.StandardUI.Auswahl", "StandardSelectionView"),
                () =>
                {
                    Form dialog = Dialog("StandardSelectionView");
                    Controls(dialog).OfType<RadioButton>().ElementAt(1).Checked = true;
                    Click(dialog, "okButton");
                });

            // The filter dialog: a number condition without its value, then with it.
            this.Part("Filter",
                () => this.Open("AppFrameHost.StandardUI.Filter", "FilterDialogView"),
                () =>
                {
                    Form dialog = Dialog("FilterDialogView");
                    Controls(dialog).OfType<TextBox>().Single(t => t.Name == "nameTextBox").Text = "Gesucht";
                    var field = (ExtendedComboBox)Controls(dialog).Single(c => c.Name == "cmbField0");
                    ComboBox.ObjectCollection items = Controls(field).OfType<ComboBox>().Single().Items;
                    this.Write("Filter.Felder", string.Join("|", items.Cast<object>().Select(Convert.ToString).Where(t => t.Length > 0)));
                    field.SelectedIndex = items.Cast<object>().Select(Convert.ToString).ToList().IndexOf("Nummer");
                    Click(dialog, "okButton");
                },
                () =>
                {
                    Form dialog = Dialog("FilterDialogView");
                    this.Write("Filter.BliebOffen", (dialog != null).ToString());
                    Control von = Controls(dialog).Single(c => c.Name == "txtVon0");

                    // The value reaches the condition as the field's validation writes it.
                    von.Text = "10003";
                    von.DataBindings["Text"].WriteValue();
                    Click(dialog, "okButton");
                });

            // The wizard: finish without a name, then with name and town.
            this.Part("Assistent",
                () => this.Open("AppFrameHost.StandardUI.Assistent", "WizardView"),
                () =>
                {
                    Form wizard = Dialog("WizardView");
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                },
                () =>
                {
                    Form wizard = Dialog("WizardView");
                    this.Write("Assistent.BliebOffen", (wizard != null).ToString());
                    WizardField(wizard, "Ort:").Text = "Dachau";
                    Click(wizard, "backButton");
                },
                () =>
                {
                    Form wizard = Dialog("WizardView");
                    WizardField(wizard, "Name:").Text = "Delta OHG";
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                    this.waitFor = () => Dialog("WizardView") == null;
                },
                () => this.Write("Assistent.Zeilen", File.ReadAllText(this.rows)));

            // The template wizard: on from the title without a value, then with it; the town, back and on again.
            this.Part("Vorlage",
                () => this.Open("AppFrameHost.StandardUI.Vorlage", "WizardView"),
                () =>
                {
                    Form wizard = Dialog("WizardView");
                    var view = Controls(wizard).OfType<Torderel.Irw.SystemComponents.StandardUI.Presentation.WizardView>().Single();
                    this.Write("Vorlage.ErsterSchritt", view.CurrentStepKey);
                    Click(wizard, "nextButton");
                    this.Write("Vorlage.SchrittOhneWert", view.CurrentStepKey);
                    WizardField(wizard, "Titel:").Text = "Kunden Nord";
                    Click(wizard, "nextButton");
                    WizardField(wizard, "Ort:").Text = "Coburg";
                    Click(wizard, "backButton");
                    this.Write("Vorlage.Zurueck", view.CurrentStepKey);
                    Click(wizard, "nextButton");
                    Click(wizard, "finishButton");
                    this.waitFor = () => Dialog("WizardView") == null;
                },
                () => this.Write("Vorlage.Datei", File.ReadAllText(Path.Combine(Path.GetDirectoryName(this.rows), "Vorlage.xml"))));

            // The customers' file: the third customer chosen in the property navigator.
            this.Part("Kundenakte",
                () => this.Execute("AppFrameHost.StandardUI.Kundenakte", "PropertyNavigatorView"),
                () =>
                {
                    ListView list = Controls(this.shell).Where(c => c.GetType().Name == "PropertyNavigatorView").SelectMany(Controls).OfType<ListView>().Single();
                    this.Write("Kundenakte.Eintraege", string.Join("|", list.Items.Cast<ListViewItem>().Select(i => i.Text)));
                    list.Items[2].Selected = true;

                    // Beside it, the simple tool window "Alle Kunden" with the customers' panel (attached when it is shown).
                    this.waitFor = () => (this.ShownCustomer("PropertyNavigatorView") ?? string.Empty).StartsWith("Nummer: 10003", StringComparison.Ordinal)
                        && this.ToolWindowText() != null;
                },
                () =>
                {
                    this.Write("Kundenakte.Gezeigt", this.ShownCustomer("PropertyNavigatorView"));
                    this.Write("Kundenakte.Werkzeugfenster", this.ToolWindowText());
                });

            // The customers' details: the second customer's link clicked.
            this.Part("Kundendetails",
                () => this.Execute("AppFrameHost.StandardUI.Kundendetails", "DetailsNavigatorView"),
                () =>
                {
                    LinkLabel[] links = Controls(this.shell).Where(c => c.GetType().Name == "DetailsNavigatorView").SelectMany(Controls).OfType<LinkLabel>().ToArray();
                    this.Write("Kundendetails.Verweise", string.Join("|", links.Select(l => l.Text)));
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(links[1], new object[] { new LinkLabelLinkClickedEventArgs(links[1].Links[0]) });
                    this.waitFor = () => (this.ShownCustomer("DetailsNavigatorView") ?? string.Empty).StartsWith("Nummer: 10002", StringComparison.Ordinal);
                },
                () => this.Write("Kundendetails.Gezeigt", this.ShownCustomer("DetailsNavigatorView")));

            // The password dialog: a password, refused.
            this.Part("Passwort",
                () => this.Open("AppFrameHost.StandardUI.Passwort", "KrPwdPasswortCheckerView"),
                () =>
                {
                    Form dialog = Dialog("KrPwdPasswortCheckerView");
                    Controls(dialog).Single(c => c.Name == "textBox1").Text = "geheim";
                    Click(dialog, "button1");
                    this.Write("Passwort.ImDialogAbgelehnt", (!Controls(dialog).Single(c => c.Name == "textBox1").Enabled && Controls(dialog).Single(c => c.Name == "labelUngueltigMessage").Visible).ToString());
                    Click(dialog, "button1");
                    this.waitFor = () => Dialog("KrPwdPasswortCheckerView") == null;
                });

            // Del in the customer list on the second row, answered No.
            this.Part("Loeschen",
                () => this.Execute("AppFrameHost.Kunden", "ExtendedGrid"),
                () =>
                {
                    ExtendedGrid grid = Controls(this.shell).OfType<ExtendedGrid>().Single();
                    grid.ClearSelection();
                    grid.GetRows()[1].Selected = true;
                    typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                    this.Write("Loeschen.Zeilen", File.ReadAllText(this.rows));
                });

            // The universal navigator: next, next, last; then a text that names no customer.
            this.Part("Blaettern",
                () => this.Execute("AppFrameHost.StandardUI.Blaettern", "UniversalNavigatorView"),
                () =>
                {
                    Control navigator = this.View("UniversalNavigatorView");
                    var shown = new List<string>();
                    foreach (string button in new[] { "btnNext", "btnNext", "btnLast" })
                    {
                        Controls(navigator).OfType<Button>().Single(b => b.Name == button).PerformClick();
                        shown.Add(this.Bereich(navigator));
                    }

                    this.Write("Blaettern.Gezeigt", string.Join("|", shown));
                    Control combo = Controls(navigator).Single(c => c.Name == "gridComboBox1");
                    combo.Text = "Zeta";
                    typeof(Control).GetMethod("OnValidating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { new System.ComponentModel.CancelEventArgs() });
                    this.Write("Blaettern.NachFehler", combo.Text + "|" + this.Bereich(navigator));
                });

            // The filter select button: a new filter cancelled, then one confirmed (Ort = Coburg).
            this.Part("Filterauswahl",
                () => this.Execute("AppFrameHost.StandardUI.Filterauswahl", "FilterSelectButtonView"),
                () => this.OpenFromMenu("Neuen Filter anlegen..."),
                () => Click(Dialog("FilterDialogView"), "cancelButton"),
                () =>
                {
                    this.Write("Filterauswahl.NachAbbruch", this.Filterauswahl());
                    this.OpenFromMenu("Neuen Filter anlegen...");
                },
                () =>
                {
                    Form dialog = Dialog("FilterDialogView");
                    Controls(dialog).OfType<TextBox>().Single(t => t.Name == "nameTextBox").Text = "Franken";
                    var field = (ExtendedComboBox)Controls(dialog).Single(c => c.Name == "cmbField0");
                    field.SelectedIndex = Controls(field).OfType<ComboBox>().Single().Items.Cast<object>().Select(Convert.ToString).ToList().IndexOf("Ort");
                    Control von = Controls(dialog).Single(c => c.Name == "txtVon0");
                    von.Text = "Coburg";
                    von.DataBindings["Text"].WriteValue();
                    Click(dialog, "okButton");
                    this.waitFor = () => Dialog("FilterDialogView") == null;
                },
                () =>
                {
                    this.Write("Filterauswahl.NachFilter", this.Filterauswahl());
                    this.Write("Filterauswahl.Menue", string.Join("|", this.FilterMenu().Select(i => i.Text)));
                });

            // The customers' window: the focus on the customers, "next panel" from the window menu, without and with a
            // customer chosen; then the window is closed.
            this.Part("Fenster",
                () => this.Open("AppFrameHost.StandardUI.Fenster", "KundenfensterView"),
                () =>
                {
                    Form window = Dialog("KundenfensterView");
                    this.Write("Fenster.OhneKunde", NextPanel(window));
                    Controls(window).OfType<ListBox>().Single().SelectedIndex = 2;
                    this.Write("Fenster.MitKunde", NextPanel(window));
                    window.Close();
                    this.waitFor = () => Dialog("KundenfensterView") == null;
                });

            this.timer = new Timer { Interval = 300 };
            this.timer.Tick += this.OnTick;
            this.timer.Start();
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
                this.Write("Meldung", message.TextWithReplacedParameters);
                answers.Add(message.Answers.Contains(MessageResult.No.ToString()) ? MessageResult.No : MessageResult.Ok);
            }

            return answers.AsReadOnly();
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

        /// <summary>Focuses the customers, clicks the window menu's "next panel" and names the panel focused then.</summary>
        private static string NextPanel(Form window)
        {
            Controls(window).OfType<ListBox>().Single().Focus();
            ToolStripMenuItem next = window.Controls.OfType<MenuStrip>().SelectMany(m => m.Items.OfType<ToolStripMenuItem>())
                .SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>()).Single(i => i.Text == "View.GoToNextPanel");
            next.PerformClick();
            return Controls(window).Where(c => c.Focused).Select(c => c.Name).FirstOrDefault();
        }

        /// <summary>Queues the steps of a part; its last step notes that the part ran to its end.</summary>
        private void Part(string name, params Action[] partSteps)
        {
            foreach (Action step in partSteps.Concat(new Action[] { () => this.Write(name + ".Fertig", "ja") }))
            {
                this.steps.Enqueue(new KeyValuePair<string, Action>(name, step));
            }
        }

        private void Write(string key, string value)
        {
            File.AppendAllText(this.output, key + "\t" + (value ?? string.Empty).Replace("\r", string.Empty).Replace("\n", "\\n") + "\n");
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

            KeyValuePair<string, Action> step = this.steps.Peek();
            try
            {
                if (this.waitFor != null && !this.waitFor())
                {
                    if (DateTime.UtcNow - this.waitingSince > Patience)
                    {
                        throw new TimeoutException("what the step waits for did not come");
                    }

                    return;
                }

                this.waitFor = null;
                this.steps.Dequeue();
                step.Value();
                this.waitingSince = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                // The part's error is noted; its other steps are dropped and its dialogs closed.
                this.Write(step.Key + ".Fehler", ex.ToString());
                this.waitFor = null;
                while (this.steps.Count > 0 && this.steps.Peek().Key == step.Key)
                {
                    this.steps.Dequeue();
                }

                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    form.Close();
                }
            }

            if (this.steps.Count == 0)
            {
                this.timer.Stop();
                this.shell.Close();
            }
        }

        /// <summary>
        /// Runs an action that opens a modal dialog or window after the tick, so that the next steps run in its loop;
        /// the next step waits for the window of the view.
        /// </summary>
        private void Open(string action, string viewType)
        {
            this.shell.BeginInvoke((Action)(() => this.actionManager.GetAction(action).Execute()));
            this.waitFor = () => Dialog(viewType) != null;
        }

        /// <summary>Runs an action; the next step waits for a view of the type named in the main window.</summary>
        private void Execute(string action, string viewType)
        {
            this.actionManager.GetAction(action).Execute();
            this.waitFor = () => Controls(this.shell).Any(c => c.GetType().Name == viewType);
        }

        /// <summary>The view of the type named in the main window.</summary>
        private Control View(string viewType)
        {
            return Controls(this.shell).First(c => c.GetType().Name == viewType);
        }

        /// <summary>What the example's area below a StandardUI part shows.</summary>
        private string Bereich(Control part)
        {
            Control bereich = part;
            while (bereich.GetType().Name != "KundenBereichView")
            {
                bereich = bereich.Parent;
            }

            return bereich.Controls["text"].Text;
        }

        /// <summary>The filter select button's headline and the customers its filter selects.</summary>
        private string Filterauswahl()
        {
            Control button = this.View("FilterSelectButtonView");
            return Controls(button).Single(c => c.Name == "headline").Text + "|" + this.Bereich(button);
        }

        /// <summary>The entries of the filter select button's menu.</summary>
        private IEnumerable<ToolStripItem> FilterMenu()
        {
            var button = (Infragistics.Win.Misc.UltraDropDownButton)Controls(this.View("FilterSelectButtonView")).Single(c => c is Infragistics.Win.Misc.UltraDropDownButton);
            return ((ToolStripDropDownItem)((Infragistics.Win.UltraWinToolbars.ToolBase)button.PopupItem).Item).DropDownItems.OfType<ToolStripMenuItem>();
        }

        /// <summary>Clicks the entry of the filter select button's menu after the tick; the next step waits for the filter dialog.</summary>
        private void OpenFromMenu(string entry)
        {
            ToolStripItem item = this.FilterMenu().Single(i => i.Text == entry);
            this.shell.BeginInvoke((Action)item.PerformClick);
            this.waitFor = () => Dialog("FilterDialogView") != null;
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
    }
}
