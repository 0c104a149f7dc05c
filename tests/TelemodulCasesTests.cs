using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework.ActionModel;
using Torderel.Interop.ERiCCom;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Auswertungen;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The Telemodul's cases (JOBS.md 3-7, 10) as the welcome screen hands them to its work item: a case chosen in the
    /// list is loaded, and the file actions run through the action manager against the ERiC stand-in.
    /// </summary>
    public partial class TelemodulJobsTests
    {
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

        [Fact]
        public void CheckActionPassesACompleteCaseAndReportsAWrongTaxNumber()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            this.Choose(welcome, this.WriteCase("Gut.xml", "9181"));
            // The preview loads the ERiC libraries as the start of the welcome screen does (no protocol is set).
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Preview");
            string good = CloseMessageBoxesWhile(() => this.Execute("Torderel.Irw.RWTelemodulPro.User.Check"));
            this.Choose(welcome, this.WriteCase("Falsch.xml", "9981"));
            string wrong = CloseMessageBoxesWhile(() => this.Execute("Torderel.Irw.RWTelemodulPro.User.Check"));

            Assert.DoesNotContain("FehlerRegelpruefung", good);
            Assert.Contains("<Feldidentifikator>Steuernummer</Feldidentifikator>", wrong);
            Assert.DoesNotContain("Kz09", wrong);
        }

        [Fact]
        public void DeCryptActionWritesTheCaseInTheEncodingItDeclares()
        {
            WelcomeWorkItem welcome = this.NewWelcome();
            string xml = this.WriteCase("Fall.xml", "9181");
            this.Choose(welcome, xml);
            this.Execute("Torderel.Irw.RWTelemodulPro.User.Crypt");
            File.Delete(xml);
            this.Choose(welcome, Path.ChangeExtension(xml, ".eor"));

            this.Execute("Torderel.Irw.RWTelemodulPro.User.DeCrypt");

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
        public void TaxOfficesOfAFederalStateComeFromTheEricDirectoryForTheTaxNumberDialog()
        {
            WelcomeWorkItem welcome = this.NewWelcome();

            welcome.OnTmGetBundesland(welcome, new Torderel.Framework.EventModel.DataEventArgs<string>(string.Empty));
            welcome.OnTmGetFinanzamt(welcome, new Torderel.Framework.EventModel.DataEventArgs<string>("92"));
            welcome.OnTmGetSteuernummer(welcome, new Torderel.Framework.EventModel.DataEventArgs<string>("9241081508150"));

            Assert.Contains("Bayern (Zuständigkeit LfSt - Nürnberg) (92)", (string[])welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland"]);
            Assert.Equal(new[] { "Nürnberg-Nord (238)", "Nürnberg-Zentral (241)", "Regensburg (244)" }, (string[])welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt"]);
            Assert.True((bool)welcome.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer"]);
        }

        [Fact]
        public void SendingThroughEricOpensTheCertificateWithThePinAndTakesKz09AsText()
        {
            var eric = new ERiCClassClass();
            string certificate = Path.Combine(this.directory, "zertifikat.pfx");
            var holder = new tm_zertifikat_parameter_t { name = "Kanzlei" };
            eric.EricCreateKey("1234", certificate, ref holder);
            int pinRequired = 0;
            IntPtr handle = IntPtr.Zero;
            eric.EricGetHandleToCertificate(certificate, ref pinRequired, ref handle);
            string elster = "<Elster xmlns='http://www.elster.de/2002/XMLSchema'><TransferHeader><Verfahren>ElsterAnmeldung</Verfahren><DatenArt>UStVA</DatenArt>" +
                "<Vorgang>send-Auth</Vorgang><HerstellerID>00000</HerstellerID><DatenLieferant>Kanzlei</DatenLieferant></TransferHeader><DatenTeil><Nutzdatenblock>" +
                "<NutzdatenHeader><Empfaenger>9181</Empfaenger></NutzdatenHeader><Nutzdaten><Anmeldungssteuern><Steuerfall><Umsatzsteuervoranmeldung><Jahr>2026</Jahr>" +
                "<Zeitraum>11</Zeitraum><Steuernummer>9181081508155</Steuernummer><Kz09>00555*Huber*Steuerberater</Kz09><Kz81>100</Kz81></Umsatzsteuervoranmeldung>" +
                "</Steuerfall></Anmeldungssteuern></Nutzdaten></Nutzdatenblock></DatenTeil></Elster>";

            string wrong = this.Send(eric, elster, handle, "4321");
            string right = this.Send(eric, elster, handle, "1234");

            Assert.Contains("Die PIN ist falsch.", wrong);
            Assert.Contains("<TransferTicket>", right);
        }

        #region Helpers

        /// <summary>A double click on the case in the welcome screen's list; returns the list.</summary>
        private BindingList<TMCase> Choose(WelcomeWorkItem welcome, string file)
        {
            WelcomeView view = welcome.Items.OfType<object>().Select(i => i is System.Collections.Generic.KeyValuePair<string, object> ? ((System.Collections.Generic.KeyValuePair<string, object>)i).Value : i).OfType<WelcomeView>().Single();
            view.Controller.TmCaseList = new BindingList<TMCase> { new TMCase { Id = -1, FilenameFull = file, Fall = Path.GetFileName(file) } };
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

        private string Send(ERiCClassClass eric, string elster, IntPtr handle, string pin)
        {
            string answer = null;
            var print = new tm_druck_parameter_t();
            var crypto = new tm_verschluesselungs_parameter_t { zertfikatHandle = handle, pin = pin };
            var error = new tm_fehler_t();
            eric.EricBearbeiteVorgang(elster, "UStVA_2026", ERiCClassClass.FlagValidiere | ERiCClassClass.FlagSende, ref answer, ref print, ref crypto, ref error);
            return answer;
        }

        /// <summary>Runs the action while closing the message boxes it opens; returns their texts.</summary>
        private static string CloseMessageBoxesWhile(Action action)
        {
            var texts = new StringBuilder();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        texts.AppendLine((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }

            return texts.ToString();
        }

        #endregion
    }
}
