using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework.ActionModel;
using Torderel.Interop.ERiCCom;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The Telemodul's cases as the welcome screen hands them to its work item: a case chosen in the
    /// list is loaded, the file actions run through the action manager against the ERiC stand-in, and the dialogs
    /// they open (PIN, tax number, client info) are answered in their windows.
    /// </summary>
    public partial class TelemodulJobsTests
    {
        private const string Transfer = "Torderel.Irw.RWTelemodulPro.User.Transfer";

        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        [Fact]
        public void FileCaseChosenInTheWelcomeListIsLoadedFromItsFileAndEnablesItsFileActions()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string file = this.WriteCase("Fall.xml", "9181");

            this.Choose(welcome, file);

            Assert.Equal(file, welcome.State[StateFilename]);
            Assert.Equal("9181081508155", ((TmXmlTaxData)welcome.State[StateDataLoaded]).GetSteuernummer());
            IActionManager actions = this.root.Services.Get<IActionManager>();
            Assert.All(new[] { "Check", "Preview", "Transfer", "Crypt" }, a => Assert.True(actions.GetAction("Torderel.Irw.RWTelemodulPro.User." + a).QueryStatus().Executable, a));
            Assert.Empty(this.messages.Messages);
        }

        /// <summary>
        /// A case file cut off while it was written: loading it leaves the case unloaded (the questions its loading asks
        /// are cancelled) and the welcome screen goes on.
        /// </summary>
        [Fact]
        public void AnXmlCaseCutOffIsNotLoaded()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string file = this.WriteCase("Fall.xml", "9181");
            File.WriteAllText(file, File.ReadAllText(file, Latin1).Substring(0, 300), Latin1);

            AnswerWhile(view => view.Controls.OfType<Button>().Single(b => b.Text == "Abbrechen").PerformClick(), () => this.Choose(welcome, file));

            Assert.Null(welcome.State[StateFilename]);
            Assert.Null(welcome.State[StateDataLoaded]);
        }

        [Fact]
        public void CryptActionStoresTheCaseEncryptedAndDeCryptWritesItInTheEncodingItDeclares()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string xml = this.WriteCase("Fall.xml", "9181");
            this.Choose(welcome, xml);
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Crypt");
            File.Delete(xml);
            string eor = Path.ChangeExtension(xml, ".eor");
            this.Choose(welcome, eor);

            this.Execute("Torderel.Irw.RWTelemodulPro.User.DeCrypt");

            Assert.DoesNotContain("Finanzamt", File.ReadAllText(eor, Latin1));
            byte[] written = File.ReadAllBytes(xml);
            Assert.Equal((byte)'<', written[0]);
            Assert.Contains("<NAME>Finanzamt München</NAME>", Latin1.GetString(written));
        }

        [Fact]
        public void EvaluationOfAllUsersStartsItsUseCaseWhichAnswersNotImplemented()
        {
            this.root.WorkItems.AddNew<Torderel.Irw.ApplicationComponents.RWTelemodulPro.EntryPoint.RWTelemodulProEntryPointWorkItem>();
            this.Execute("Torderel.Irw.RWTelemodulPro.Auswertungen.AllUsers");
            this.root.WorkItems.AddNew<AllUsersWorkItem>(this.launched.Single()).Run();

            Assert.Equal(new[] { NotImplemented }, this.messages.Messages.Select(m => m.MessageId));
        }

        [Fact]
        public void TransferActionSendsTheListedCaseWithThePinTypedAndSavesTicketDateAndProtocolBesideIt()
        {
            string certificate = Path.Combine(this.directory, "zertifikat.pfx");
            var holder = new tm_zertifikat_parameter_t { name = "Kanzlei" };
            new ERiCClassClass().EricCreateKey("1234", certificate, ref holder);
            this.SaveSettings<OptionenVerfahrenUserSettings>("OptionenVerfahrenUserSettings.Prg", "UserRWT", s =>
            {
                s.RadioUebermittlungsVerfahrenNeu = 2;
                s.RadioUebermittlungsProtokollNeu = 1;
                s.StrAuthentifizierungsartDatei = certificate;
            });
            this.SaveSettings<OptionenAusgabeUserSettings>("OptionenAusgabeUserSettings.Prg", "UserRWT", s => s.RadioElsterProtokoll = 1);
            this.SaveSettings<OptionenAllgemeinEorSettings>("OptionenAllgemeinUserSettings.Eor", "KanzleiRWT", s => s.CheckBeiJederUebermittlungNachUpdatesSuchen = false);
            WelcomeWorkItem welcome = this.NewWelcome();
            string file = this.WriteCase("Fall.xml", "9181");
            this.Choose(welcome, file);

            Assert.Equal(string.Empty, AnswerWhile(view => Fill(view, "1234"), () => this.Execute(Transfer)));

            string sent = File.ReadAllText(file, Latin1);
            Assert.Matches("<VERSANDSTATUS>Transferticket: [0-9a-f]{20}</VERSANDSTATUS>\\s*<DATUM_VERSAND type=\"datum\">[0-9-]{10}</DATUM_VERSAND>", sent);
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(this.directory, "Fall_gesendet.pdf")));
        }

        /// <summary>
        /// The ELSTER stick chosen on a machine without its driver: its certificate cannot be opened, so the case is
        /// not sent.
        /// </summary>
        [Fact]
        public void TransferWithAnElsterStickWhoseDriverIsMissingSendsNothing()
        {
            this.SaveSettings<OptionenVerfahrenUserSettings>("OptionenVerfahrenUserSettings.Prg", "UserRWT", s =>
            {
                s.RadioUebermittlungsVerfahrenNeu = 2;
                s.RadioUebermittlungsProtokollNeu = 1;
                s.RadioAuthentifizierungsart = 1;
                s.StrAuthentifizierungartElsterStick = "GuDStarSignUSBTokenFuerELSTER";
            });
            this.SaveSettings<OptionenAllgemeinEorSettings>("OptionenAllgemeinUserSettings.Eor", "KanzleiRWT", s => s.CheckBeiJederUebermittlungNachUpdatesSuchen = false);
            WelcomeWorkItem welcome = this.NewWelcome();
            string file = this.WriteCase("Fall.xml", "9181");
            this.Choose(welcome, file);

            AnswerWhile(view => Fill(view, "1234"), () => this.Execute(Transfer));

            Assert.DoesNotContain("Transferticket", File.ReadAllText(file, Latin1));
        }

        /// <summary>
        /// Two listed cases (the messages for stored cases are off), sent files to be deleted, and the PIN dialog cancelled:
        /// neither case is sent, so both files stay.
        /// </summary>
        [Fact]
        public void TransferOfTwoCasesWithThePinDialogCancelledKeepsBothFiles()
        {
            string certificate = Path.Combine(this.directory, "zertifikat.pfx");
            var holder = new tm_zertifikat_parameter_t { name = "Kanzlei" };
            new ERiCClassClass().EricCreateKey("1234", certificate, ref holder);
            this.SaveSettings<OptionenVerfahrenUserSettings>("OptionenVerfahrenUserSettings.Prg", "UserRWT", s =>
            {
                s.RadioUebermittlungsVerfahrenNeu = 2;
                s.RadioUebermittlungsProtokollNeu = 1;
                s.StrAuthentifizierungsartDatei = certificate;
            });
            this.SaveSettings<OptionenPfadeUserSettings>("OptionenPfadeUserSettings.Prg", "UserRWT", s => s.RadioQuelldateien = 2);
            this.SaveSettings<OptionenAllgemeinEorSettings>("OptionenAllgemeinUserSettings.Eor", "KanzleiRWT", s => s.CheckBeiJederUebermittlungNachUpdatesSuchen = false);
            WelcomeWorkItem welcome = this.NewWelcome();
            string first = this.WriteCase("Fall1.xml", "9181");
            string second = this.WriteCase("Fall2.xml", "9181");
            this.Choose(welcome, first);
            welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = new BindingList<TMCase>
            {
                new TMCase { Id = -1, FilenameFull = first, Fall = Path.GetFileName(first) },
                new TMCase { Id = -1, FilenameFull = second, Fall = Path.GetFileName(second) }
            };

            AnswerWhile(view => view.Controls.OfType<Button>().Single(b => b.Text == "Abbrechen").PerformClick(), () => this.Execute(Transfer));

            Assert.True(File.Exists(first));
            Assert.True(File.Exists(second));
        }

        [Fact]
        public void ResetTakesTheTicketBackAndTheTaxNumberOfAnOfficeOfTheDirectoryAndTheClientInfoChangeTheCase()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string file = this.WriteCase("Fall.xml", "9181");
            // A sent case without tax number and client info; the questions its loading asks are cancelled.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file, Latin1), "<(KUNDENINFO|FINANZAMTSNUMMER|BEZIRKSNUMMER|UNTERSCHEIDUNGSNUMMER|PRUEFZIFFER)>[^<]*</\\1>", string.Empty)
                .Replace("<VERSANDSTATUS>", "<VERSANDSTATUS>Transferticket: 4711"), Latin1);
            AnswerWhile(view => view.Controls.OfType<Button>().Single(b => b.Text == "Abbrechen").PerformClick(), () => this.Choose(welcome, file));
            string[] offices = null;

            AnswerWhile(
                view =>
                {
                    ComboBox[] lists = view.Controls.OfType<ComboBox>().OrderBy(c => c.TabIndex).ToArray();
                    if (lists.Length == 2)
                    {
                        lists[0].SelectedItem = "Bayern (Zuständigkeit LfSt - Nürnberg) (92)";
                        offices = lists[1].Items.Cast<string>().ToArray();
                        lists[1].SelectedItem = "Nürnberg-Zentral (241)";
                    }

                    Fill(view, lists.Length == 2 ? new[] { "241/815/08150" } : new[] { "12", "346", "2026" });
                },
                () =>
                {
                    this.Execute("Torderel.Irw.RWTelemodulPro.User.Reset");
                    this.Execute("Edit.Steuernummer");
                    this.Execute("Edit.Kundeninfo");
                });

            string saved = File.ReadAllText(file, Latin1);
            Assert.Equal(new[] { "Nürnberg-Nord (238)", "Nürnberg-Zentral (241)", "Regensburg (244)" }, offices);
            Assert.DoesNotContain("VERSANDSTATUS", saved);
            Assert.Contains("<FINANZAMTSNUMMER>9241</FINANZAMTSNUMMER>", saved);
            Assert.Contains("<KUNDENINFO>12/346/2026</KUNDENINFO>", saved);
        }

        #region Helpers

        /// <summary>
        /// The case handed to the welcome work item as the file selection hands it over, then a double click on it in
        /// the welcome screen's list; returns the list.
        /// </summary>
        private BindingList<TMCase> Choose(WelcomeWorkItem welcome, string file)
        {
            WelcomeView view = welcome.Items.OfType<object>().Select(i => i is System.Collections.Generic.KeyValuePair<string, object> ? ((System.Collections.Generic.KeyValuePair<string, object>)i).Value : i).OfType<WelcomeView>().Single();
            welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = new BindingList<TMCase> { new TMCase { Id = -1, FilenameFull = file, Fall = Path.GetFileName(file) } };
            DataGridView grid = view.Controls.OfType<DataGridView>().Single();
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
            return view.Controller.TmCaseList;
        }

        /// <summary>The README's example case with another tax office number.</summary>
        private string WriteCase(string name, string finanzamt)
        {
            string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "examples", "TelemodulHost", "UStVA-2026-11.xml");
            string file = Path.Combine(this.directory, name);
            File.WriteAllText(file, File.ReadAllText(example, Latin1).Replace(">9181<", ">" + finanzamt + "<"), Latin1);
            return file;
        }

        /// <summary>Saves a settings group as the settings dialogs save it: the user's level "UserRWT", the office's "KanzleiRWT".</summary>
        private void SaveSettings<T>(string key, string level, Action<T> change)
            where T : Torderel.Framework.SettingsModel.ISettings
        {
            var service = this.root.Services.Get<ITmProgrammEinstellungenService>();
            key = "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface." + key;
            T settings = service.GetUserSettings<T>(key, level);
            change(settings);
            service.PutUserSettings(settings, key, level);
        }

        /// <summary>
        /// Runs the action while answering the dialogs it opens: once a dialog window of this thread (other tests run
        /// beside it) is shown and its message loop waits, its view goes to the answer. A modal window without a view
        /// (a message box) is closed, so that the action ends; returns the texts of those.
        /// </summary>
        internal static string AnswerWhile(Action<Control> answer, Action action)
        {
            var unanswered = new StringBuilder();
            WhileShown(f => f.Modal, dialog =>
            {
                List<Control> views = dialog.Controls.OfType<Panel>().SelectMany(p => p.Controls.Cast<Control>()).ToList();
                if (views.Count == 0)
                {
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    unanswered.AppendLine(text == null ? dialog.Text : (string)text.GetValue(dialog));
                    dialog.Close();
                }

                foreach (Control view in views)
                {
                    answer(view);
                }
            }, action);
            return unanswered.ToString();
        }

        /// <summary>
        /// Runs the action; whenever this thread's message loop (a modal window's too) waits for input, each window that
        /// this thread shows and that the filter takes goes to the handler. Mono raises Idle on every thread with a
        /// message loop, and a window whose handle is not made yet answers InvokeRequired with false on any thread: only
        /// this thread's shown windows are taken.
        /// </summary>
        private static void WhileShown(Func<Form, bool> filter, Action<Form> handle, Action action)
        {
            Thread thread = Thread.CurrentThread;
            EventHandler idle = (sender, e) =>
            {
                if (Thread.CurrentThread == thread)
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.IsHandleCreated && f.Visible && !f.InvokeRequired && filter(f)).ToList())
                    {
                        handle(form);
                    }
                }
            };
            Application.Idle += idle;
            try
            {
                action();
            }
            finally
            {
                Application.Idle -= idle;
            }
        }

        /// <summary>Types the texts into the dialog's text boxes in their tab order and confirms it.</summary>
        internal static void Fill(Control view, params string[] texts)
        {
            TextBox[] boxes = view.Controls.OfType<TextBox>().OrderBy(t => t.TabIndex).ToArray();
            for (int i = 0; i < texts.Length; i++)
            {
                boxes[i].Text = texts[i];
            }

            view.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
        }

        /// <summary>Runs the action while closing the message boxes it opens on this thread; returns their texts.</summary>
        private static string CloseMessageBoxesWhile(Action action)
        {
            var texts = new StringBuilder();
            WhileShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                texts.AppendLine((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                box.Close();
            }, action);
            return texts.ToString();
        }

        #endregion
    }
}
