/*
 * Tests of the reports component, run one by one with no state shared between them. Write and Read
 * are a pair: Write wraps the output of PrintManagerSettings.WriteXml in its own
 * PrintManagerSettings element, and Read takes off that same element around ReadXml. Most tests
 * build their objects in memory and check the values that come back. The tests that touch the file
 * system make a temporary file or folder under a fresh GUID and delete it in finally. The
 * configuration test sets TORDEREL_CONFIGDB for the whole process and puts back the value it found
 * before. The last test starts examples/PrintHost through PrintHostRun and checks the exported
 * text file and the exit code.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The reports: examples/PrintHost's text export of a Crystal list through the print helper; the report server finding a report's job in the program's configuration; the print manager's output settings as the print manager persists them
    /// (its own PrintManagerSettings element around the settings' values) and as the decorating
    /// managers save and restore them, and the e-mail address rule the e-mail output checks.
    /// </summary>
    [Collection(PrintHostRun.Collection)]
    public class ReportsTests
    {
        /// <summary>
        /// Writes the enclosing PrintManagerSettings element itself around WriteXml's output; Read
        /// expects exactly this element, so a change to the wrapper must be made in both helpers.
        /// </summary>
        private static string Write(PrintManagerSettings settings)
        {
            StringWriter text = new StringWriter();
            // Indent only makes the text readable; the reader in Read skips the whitespace, so the
            // values read back are the same with or without it.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement("PrintManagerSettings");
                settings.WriteXml(writer);
                writer.WriteEndElement();
            }
            // Read the text only after the using block: disposing the XmlWriter flushes it, so the
            // closing tags are in the StringWriter only from then on.
            return text.ToString();
        }

        private static PrintManagerSettings Read(string xml)
        {
            PrintManagerSettings settings = new PrintManagerSettings();
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                // Moves past the XML declaration that XmlWriter.Create writes by default, so the
                // reader stands on the root element.
                reader.MoveToContent();
                // Throws an XmlException unless the root is named PrintManagerSettings; afterwards
                // the reader stands on the first value for ReadXml.
                reader.ReadStartElement("PrintManagerSettings");
                settings.ReadXml(reader);
                // Needs ReadXml to leave the reader on the closing tag of the wrapper; if ReadXml
                // reads too far or not far enough, this call throws.
                reader.ReadEndElement();
            }
            return settings;
        }

        [Fact]
        public void PrintManagerSettingsSurviveThePrintManagersXmlAndTheSaveRestoreOfTheDecorators()
        {
            // One value of each kind: counts, flags, an enum stored as int, a printer name and a
            // string array that contains empty strings.
            PrintManagerSettings settings = new PrintManagerSettings
            {
                AnzahlDruck = 3,
                DruckAuftraegeZusammmenhalten = true,
                PDFExportGesamtDoku = (int)PDFExportGesamtDokuType.Val2_GesamtDokument,
                PdfParamSetID = 7,
                BuildLogicExportFilename = true,
                ZoomLevelSeitenansicht = 1,
                GeneralPrinterName = "Fax",
                ExportPaketStringarray = new[] { "/tmp/export", "", "Tag", "", "concat(@Name)" },
            };

            PrintManagerSettings read = Read(Write(settings));
            Assert.Equal(3, read.AnzahlDruck);
            Assert.True(read.DruckAuftraegeZusammmenhalten);
            // PDFExportGesamtDoku is kept as an int, so the enum value Val2_GesamtDokument comes
            // back as the number 2.
            Assert.Equal(2, read.PDFExportGesamtDoku);
            Assert.Equal(7, read.PdfParamSetID);
            Assert.Equal("Fax", read.GeneralPrinterName);
            // Compared element by element, so the empty strings at index 1 and 3 of the array must
            // survive the round trip as empty strings.
            Assert.Equal(settings.ExportPaketStringarray, read.ExportPaketStringarray);
            // What was not set stays unset, so the export falls back to the item naming.
            Assert.Null(read.ExportItemStringarray);
            // Even a default instance survives the round trip: an unset printer name comes back as
            // null, not as an empty string.
            Assert.Null(Read(Write(new PrintManagerSettings())).GeneralPrinterName);

            // A decorator saves a copy, changes the settings for its run and restores them.
            PrintManagerSettings saved = settings.Clone() as PrintManagerSettings;
            // Changing the original after Clone must leave the saved copy as it was, so the
            // restore below has the old values to work with.
            settings.PDFExportGesamtDoku = 0;
            settings.GeneralPrinterName = "Other";
            // CopyFrom puts back the cloned values: PDFExportGesamtDoku goes from 0 back to 2, and
            // the printer name from Other back to Fax.
            settings.CopyFrom(saved);
            Assert.Equal(2, settings.PDFExportGesamtDoku);
            Assert.Equal("Fax", settings.GeneralPrinterName);
            // CopyFrom with null does not throw and leaves every value as it is; AnzahlDruck stays
            // 3.
            settings.CopyFrom(null);
            Assert.Equal(3, settings.AnzahlDruck);
        }

        /// <summary>
        /// A list of several addresses is separated by a semicolon. The rule rejects a domain
        /// without a dot, a space in place of the @, and an empty string.
        /// </summary>
        [Theory]
        [InlineData("max@example.de", true)]
        [InlineData("max@example.de; eva.m@firma.com", true)]
        [InlineData("max@example", false)]
        [InlineData("max example.de", false)]
        [InlineData("", false)]
        public void EmailAddressListRule(string addresses, bool valid)
        {
            Assert.Equal(valid, Helper.CheckEmailSyntax(addresses));
        }

        [Fact]
        public void EveryJobIsFormattedUnderThePrintManagersName()
        {
            // The workflow sets jobs under the names of its actions (PDF, PassToWord, JobPreview, View,
            // ...), the print managers compare them with their own names (Export_PDF, PassTo_Word,
            // Preview, ...): the same values. The engine lookup contains(@JobType, job) and the job
            // files format the job, so each value must come out under the print managers' name, which
            // is declared last of the value's names, whichever alias set it.
            FieldInfo[] fields = typeof(JobTypes).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                JobTypes job = (JobTypes)field.GetValue(null);
                // The name expected for a value is the last public field that has it, so aliases
                // declared earlier must not be the name the value is printed under. For example,
                // View and PrintOrPreview share the value of Preview and both print as Preview.
                string own = fields.Last(f => (JobTypes)f.GetValue(null) == job).Name;
                Assert.Equal(own, job.ToString());
            }

            Assert.Equal("Preview", JobTypes.View.ToString());
            Assert.Equal("Preview", JobTypes.PrintOrPreview.ToString());
            // PDF is an alias, not a value of its own, so a job set under the action name compares
            // equal to the print manager's Export_PDF.
            Assert.Equal(JobTypes.Export_PDF, JobTypes.PDF);
            // Combined bits print as their names joined by a comma and a space, each under the
            // print manager's name. The engine lookup with contains(@JobType, job) matches this
            // text.
            Assert.Equal("Export_PDF, Execute_Job", (JobTypes.PDF | JobTypes.ExecuteZusatz).ToString());
            // Parsing the name an alias prints as gives the print manager's member back, so
            // PassToSw and PassTo_Writer share one value.
            Assert.Equal(JobTypes.PassTo_Writer, (JobTypes)Enum.Parse(typeof(JobTypes), JobTypes.PassToSw.ToString()));
        }

        [Fact]
        public void YearAndYearRangeAreNotTheMonthNamesDateType()
        {
            // The two year bits print as separate names, so DateTyp is combined like a flags enum.
            Assert.Equal("Year, YearRange", (DateTyp.Year | DateTyp.YearRange).ToString());
            // OnlyMonthNames must not contain the Year bit; otherwise a year field would count as
            // a month-name date type in HasFlag checks.
            Assert.False(DateTyp.OnlyMonthNames.HasFlag(DateTyp.Year));
        }

        [Fact]
        public void AJobSetUnderAnActionsNamesIsWrittenAndReadBackAsThePrintManagersJob()
        {
            // A job file (JobDefinition.WriteXml/ReadXml) of a PDF export started by the ExportPDF
            // action with the extra job bit, the property and output-control windows, and the data
            // mode a report component has by default.
            XmlDocumentEx report = new XmlDocumentEx((IReportServer)null, (IVariablen)null);
            // The smallest report the job needs: a root with a Name and an empty Engines element,
            // whose navigator becomes the job's Node.
            report.LoadXml("<Report Name=\"GuV\"><Engines /></Report>");
            JobDefinition job = new JobDefinition
            {
                Application = "Bilanz",
                Name = "GuV",
                Job = JobTypes.PDF | JobTypes.ExecuteZusatz,
                JobSub = JobSubTypes.UKU | JobSubTypes.Store_View,
                DataMode = DataModes.DataWithReport,
                Node = report.DocumentElement.CreateNavigator(),
            };

            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                // As with the settings, the caller writes the enclosing element, and WriteXml adds
                // the job's attributes and content to it.
                writer.WriteStartElement("JobDefinition");
                job.WriteXml(writer);
                writer.WriteEndElement();
            }

            XmlDocument written = new XmlDocument();
            written.LoadXml(text.ToString());
            // The Job attribute carries the print manager's names, not the action names PDF and
            // ExecuteZusatz the job was set with.
            Assert.Equal("Export_PDF, Execute_Job", written.DocumentElement.GetAttribute("Job"));
            Assert.Contains("Job = Export_PDF, Execute_Job", job.ToString());

            JobDefinition read = new JobDefinition();
            using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // Unlike Read above, ReadXml starts on the JobDefinition element itself, because
                // the Job attribute is on that element.
                reader.MoveToContent();
                read.ReadXml(reader);
            }

            Assert.Equal(JobTypes.Export_PDF | JobTypes.Execute_Job, read.Job);
            // UKU and Store_View are read back under their other names; the bits are the same,
            // only the names differ.
            Assert.Equal(JobSubTypes.WithProperties | JobSubTypes.WithAusgabesteuerung, read.JobSub);
            // DataWithReport is the combination Fetch, Refresh and PrintNow, so the default data
            // mode comes back as these three bits.
            Assert.Equal(DataModes.Fetch | DataModes.Refresh | DataModes.PrintNow, read.DataMode);
            // The Node is written into the job file and rebuilt on reading: the rebuilt node still
            // has the report's Name attribute GuV.
            Assert.Equal("GuV", ((XPathNavigator)read.Node.CreateNavigator()).GetAttribute("Name", string.Empty));
        }

        [Fact]
        public void AKeyRemovedFromTheReportArchiveStaysRemovedAfterSave()
        {
            // A fresh GUID keeps parallel runs from sharing one archive file; finally deletes the
            // file whatever the asserts do.
            string file = Path.Combine(Path.GetTempPath(), "IrwArchiv" + Guid.NewGuid().ToString("N") + ".rbin");
            try
            {
                var archiv = new PersistDictionary();
                archiv.Open(file);
                archiv.Add("Rechnung.xml", new MemoryStream(new byte[] { 1, 2, 3 }));
                archiv.Add("Mahnung.xml", new MemoryStream(new byte[] { 4, 5 }));
                // Saving both entries first puts the key to be removed into the file, so the
                // second save must drop a key that is already stored.
                archiv.Save();

                // Remove returns true only for a key that exists; Mahnung.xml was added above.
                Assert.True(archiv.Remove("Mahnung.xml"));
                archiv.Save();

                // A new instance opened on the same file shows what the second Save really wrote,
                // apart from the in-memory state of archiv.
                var read = new PersistDictionary();
                read.Open(file);
                Assert.Equal(new[] { "Rechnung.xml" }, read.Keys.ToArray());
                // The instance that saved must also keep showing the removal after its own Save.
                Assert.Equal(new[] { "Rechnung.xml" }, archiv.Keys.ToArray());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LabelsLayoutListsTheCategoriesAndShowsTheChosenOnesView()
        {
            var options = new XmlDocument();
            // Two options whose Categorie attributes lie under /Report: Layout and then Druck, in
            // this document order.
            options.LoadXml("<Options><Option Name=\"Titel\" Categorie=\"/Report/Layout\" /><Option Name=\"Kopien\" Categorie=\"/Report/Druck\" /></Options>");
            using (var form = new System.Windows.Forms.Form())
            {
                var workspace = new Torderel.Irw.SystemComponents.Reports.Presentation.GroupWorkspace { Group = GroupType.Labels, WorkItem = new Torderel.Irw.Kernel.WorkItemBase() };
                form.Controls.Add(workspace);
                form.Show();
                // With the base category /Report, the tree lists the part of each category after
                // that base.
                workspace.AddElements(options.CreateNavigator().Select("/Options/Option"), "/Report", null);
                workspace.Show();

                var split = workspace.Controls.OfType<System.Windows.Forms.SplitContainer>().Single();
                var tree = split.Panel1.Controls.OfType<System.Windows.Forms.TreeView>().Single();
                // The nodes keep the order in which the options name their categories: Layout
                // first, then Druck.
                Assert.Equal(new[] { "Layout", "Druck" }, tree.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text));

                // Choosing the second node must switch the view in the right panel to that
                // category.
                tree.SelectedNode = tree.Nodes[1];
                var view = split.Panel2.Controls.OfType<Torderel.Irw.SystemComponents.Reports.Presentation.XmlPropertyView>().Single();
                // The view gets the full category path, base included, not just the node text
                // Druck.
                Assert.Equal("/Report/Druck", view.ParentCategory);
            }
        }

        [Fact]
        public void ACopiedJobLeavesTheOriginalsNodeWithTheOriginalsVariables()
        {
            XmlDocumentEx report = new XmlDocumentEx((IReportServer)null, (IVariablen)null);
            // The job's node and the job share one BaseVariablen, as a report's navigator and its
            // job do.
            report.LoadXml("<Report Name=\"GuV\" />");
            BaseVariablen variablen = new BaseVariablen(null);
            XPathNavigatorEx node = (XPathNavigatorEx)report.DocumentElement.CreateNavigator();
            node.Variablen = variablen;
            JobDefinition job = new JobDefinition { Name = "GuV", Node = node, Variablen = variablen };

            // Clone gives the copy its own variables and rebinds the copy's node to them.
            JobDefinition copy = (JobDefinition)job.Clone();

            // A copy with its own variables can change values without changing the original job.
            Assert.NotSame(variablen, copy.Variablen);
            Assert.Same(copy.Variablen, ((XPathNavigatorEx)copy.Node).Variablen);
            // The original's node still holds the original's variables after cloning; a clone that
            // rebound the shared node would break this.
            Assert.Same(variablen, ((XPathNavigatorEx)job.Node).Variablen);
        }

        /// <summary>The print helper's output runs on a copy of the job; ending the copy's variables leaves the job's own to it and its other copies.</summary>
        [Fact]
        public void EndingACopiedJobsVariablesLeavesTheOriginalsVariablesInUse()
        {
            BaseVariablen variablen = new BaseVariablen(null);
            // One value set before cloning, so that both copies and the original can be checked
            // against it.
            variablen["Kunde"] = "Müller";
            JobDefinition job = new JobDefinition { Name = "GuV", Variablen = variablen };
            JobDefinition ausgabe = (JobDefinition)job.Clone();
            JobDefinition vorschau = (JobDefinition)job.Clone();

            ((IDisposable)ausgabe.Variablen).Dispose();

            // The other copy still reads Kunde after one copy's variables are disposed, so a clone
            // does not share the disposable state in a way that disposing would clear.
            Assert.Equal("Müller", vorschau.Variablen["Kunde"]);
            Assert.Equal("Müller", job.Variablen["Kunde"]);
        }

        [Fact]
        public void AChangedUnionSettingReachesAReportWhoseSettingHoldsOnlyText()
        {
            XmlDocumentEx paket = new XmlDocumentEx((IReportServer)null, (IVariablen)null);
            // The Union holds a P7 entry whose Titel is marked Changed, while the package's own
            // Report has the plain text title Bilanz.
            paket.LoadXml("<Reports PaketID=\"7\"><Union><P7><Report><Settings><Titel Changed=\"true\">Bilanz 2024</Titel></Settings></Report></P7></Union>" +
                "<Report><Settings><Titel>Bilanz</Titel></Settings></Report></Reports>");
            // Selects the Report at the top of the package, not the one inside the Union, so the
            // change must reach it from the Union.
            XPathNavigator report = paket.CreateNavigator().SelectSingleNode("/Reports/Report");

            ReportPropertyHelper.SetÜbergreifendEinstellungen(report);

            // The changed union value takes the place of the report's text: Bilanz becomes Bilanz
            // 2024.
            Assert.Equal("Bilanz 2024", report.SelectSingleNode("Settings/Titel").Value);
        }

        [Fact]
        public void JobThatThrowsEndsCancelledWithoutAResultAndFreesItsThreadForTheNextJob()
        {
            // The manager is built with 1, and the failing job is queued before the next one. The
            // next job can only finish if the failure frees what the first job held.
            using (AsyncJobManager manager = new AsyncJobManager(1))
            {
                // The action throws at once. The job must end cancelled, and the exception must
                // not end the test.
                AsyncJob failing = new AsyncJob("Fehler", job => { throw new InvalidOperationException(); }, null, false);
                AsyncJob next = new AsyncJob("Weiter", job => job.Result = 2, null, false);
                manager.SetJob(failing);
                manager.SetJob(next);

                // Both waits run on a task with a 30 second limit, so a job that never finishes
                // fails the test and does not hang it.
                Assert.True(Task.Run(() => { failing.WaitForFinish(); next.WaitForFinish(); }).Wait(TimeSpan.FromSeconds(30)));
                Assert.True(failing.IsCanceled);
                // A job that threw leaves no result under its name, while a finished job is
                // returned itself with the Result its action set.
                Assert.Null(manager.GetJobResult("Fehler"));
                Assert.Same(next, manager.GetJobResult("Weiter"));
                Assert.Equal(2, next.Result);
            }
        }

        [Fact]
        public void SingleEmailAddressRuleRejectsAList()
        {
            // The single-address rule accepts one address, and rejects a list that the list rule
            // above would accept.
            Assert.True(Helper.CheckEmailSyntax1Adresse("max@example.de"));
            Assert.False(Helper.CheckEmailSyntax1Adresse("max@example.de;eva@firma.com"));
        }

        [Fact]
        public void HierarchicalVariablesListTheirOwnAndTheParentsNamesOnce()
        {
            var parent = new BaseVariablen(null);
            parent["Client"] = 12;
            // The child starts empty and looks up names in the parent; Name is set only in the
            // child.
            BaseVariablen child = parent.CloneHierarchically();
            child["Name"] = "Journal";

            var names = new System.Collections.Generic.List<string>();
            // The limit of 10 stops an enumerator that repeats names or never ends, so the assert
            // fails instead of looping.
            using (var e = child.GetEnumerator())
                while (names.Count < 10 && e.MoveNext())
                    names.Add(e.Current);

            // The child's own names come first, then the parent's; each name appears once.
            Assert.Equal(new[] { "Name", "Client" }, names);
        }

        [Fact]
        public void ReportCheckListsDifferencesBetweenDataSetsAndTheVariableTableAndSkipsReportsWithoutTableInfo()
        {
            DirectoryInfo ordner = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwReportCheck" + Guid.NewGuid().ToString("N")));
            try
            {
                // The RDL 2010 namespace; the check finds the CustomProperty and DataSet elements
                // under it.
                const string ns = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";
                File.WriteAllText(Path.Combine(ordner.FullName, "journal.rdl"),
                    "<Report xmlns=\"" + ns + "\"><CustomProperties><CustomProperty><Name>VariablenTableInfo</Name><Value>Fibu/Journal</Value></CustomProperty></CustomProperties>" +
                    "<DataSets><DataSet Name=\"Buchungen\"><Fields><Field Name=\"Konto\" /><Field Name=\"Betrag\" /></Fields></DataSet></DataSets></Report>");
                // A report without VariablenTableInfo has no table rows to compare with, so it is
                // listed as not checked.
                File.WriteAllText(Path.Combine(ordner.FullName, "ohne.rdl"), "<Report xmlns=\"" + ns + "\" />");
                var csv = new FileInfo(Path.Combine(ordner.FullName, "Datenfelder.csv"));
                // Rows 1 and 2 belong to Fibu/Journal even though row 2 is written fibu;JOURNAL,
                // because case is ignored. Row 3 belongs to Kost/Journal and is left out, so the
                // table gives Konto and Datum.
                File.WriteAllText(csv.FullName, "Nr;Anwendung;Auswertung;Kategorie;Unterkategorie;x;Bezeichnung;Feld\n" +
                    "1;Fibu;Journal;Konten;;;Konto;Konto\n2;fibu;JOURNAL;Konten;;;Datum;Datum\n3;Kost;Journal;Konten;;;Betrag;Betrag\n");
                var vergleich = new FileInfo(Path.Combine(ordner.FullName, Torderel.Irw.SystemComponents.Reports.Diagnostics.CheckVarTableWithReports.VergleichsDokumentName));

                // Returns how many reports were compared: 1, because only journal.rdl has table
                // info.
                int geprueft = Torderel.Irw.SystemComponents.Reports.Diagnostics.CheckVarTableWithReports.CheckReports(ordner, csv, vergleich);

                // Datum is only in the table rows of Fibu/Journal (case ignored), the data set and Betrag
                // only in the report; Konto is in both and the Kost row belongs to another evaluation.
                string[] zeilen = File.ReadAllLines(vergleich.FullName);
                Assert.Equal(1, geprueft);
                // Datum comes only from the table rows, so the first line lists it after the text
                // and a semicolon.
                Assert.Equal("Folgende Variablen sind in der Tabelle 'Datenfelder.csv' vorhanden aber nicht im Report 'journal.rdl': ;Datum", zeilen[0]);
                // The report side lists the data set's name Buchungen and then, on the next line,
                // the field Betrag; Konto is in both and appears nowhere.
                Assert.Equal("Folgende DatenFelder sind im Report 'journal.rdl' vorhanden aber nicht in der Tabelle 'Datenfelder.csv': ;Buchungen", zeilen[1]);
                Assert.Equal(";Betrag", zeilen[2]);
                Assert.StartsWith("Report 'ohne.rdl' nicht geprüft: ;", zeilen[3]);
                Assert.Equal(4, zeilen.Length);
            }
            finally
            {
                ordner.Delete(true);
            }
        }

        [Fact]
        public void XmlTableOfACrystalReportGetsItsConnectionValuesFromTheJobsBinding()
        {
            var job = new XmlDocument();
            // The binding Kunden points at the state entry KundenXml through the prefix State:.
            job.LoadXml("<Report><Bindings><Binding Name=\"Kunden\" Source=\"State:KundenXml\" /></Bindings></Report>");
            var workItem = new Torderel.Framework.PresentationModel.UIWorkItem();
            // The controller finds the job under the JobDefinition's full type name as the state
            // key, and reads the bindings from the job's node.
            workItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = new JobDefinition { Node = job.DocumentElement };
            workItem.State["KundenXml"] = new[] { "/tmp/kunden.xml", "/tmp/kunden.xsd" };
            var controller = new Torderel.Irw.SystemComponents.Reports.Engines.PrintController { WorkItem = workItem };

            // The binding returns the state entry's XML and schema paths in their order; a binding
            // the job does not name throws an ArgumentException.
            Assert.Equal(new[] { "/tmp/kunden.xml", "/tmp/kunden.xsd" }, controller.XmlBinding("Kunden"));
            Assert.Throws<ArgumentException>(() => controller.XmlBinding("Lieferanten"));
        }

        [Fact]
        public void ReportServerFindsTheJobOfAReportInItsApplicationsFolderAndRefusesAMissingOne()
        {
            // As examples/PrintHost runs it: the report server of the program's environment reads the report's
            // job from the configuration folder (APPLICATION/Reports/NAME.XML) and marks it with its href.
            DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "IrwReportServer" + Guid.NewGuid().ToString("N")));
            // The variable is process wide, so its earlier value is kept and set back in finally
            // for the tests that follow.
            string previous = Environment.GetEnvironmentVariable("TORDEREL_CONFIGDB");
            try
            {
                Directory.CreateDirectory(Path.Combine(folder.FullName, "Konfig", "Druck", "Reports"));
                // The job lies under APPLICATION/Reports/NAME.XML in the configuration folder,
                // here Druck and Rechnung.
                File.WriteAllText(Path.Combine(folder.FullName, "Konfig", "Druck", "Reports", "Rechnung.XML"),
                    "<Report Name=\"Rechnung\"><Engines><Engine JobType=\"Preview,\" /></Engines></Report>");
                string configDb = Path.Combine(folder.FullName, "ConfigDB.xml");
                // The ConfigDB names one installed component whose ConfigPath is the Konfig folder
                // above; the report server reads its configuration from there.
                File.WriteAllText(configDb, "<ConfigDB><Package Id=\"PAKTEST\" ComponentId=\"IRWTEST\" Installed=\"true\" />" +
                    "<Component Id=\"IRWTEST\" ProgPath=\".\" ConfigPath=\"" + Path.Combine(folder.FullName, "Konfig") + "\" Installed=\"true\" /></ConfigDB>");
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", configDb);
                var server = new ReportServer(new HostEnvironment(new Torderel.ConfigDB.ConfigDBManager()), null, null, null, null);

                // The report is found by application and name; the navigable's root holds the
                // Report element read from the file.
                XPathNavigator report = server.GetReportNavigable("Druck", "Rechnung").CreateNavigator().SelectSingleNode("Report");
                // The report is marked with its href, the application and the name joined by a
                // slash.
                Assert.Equal("Druck/Rechnung", report.GetAttribute("href", string.Empty));
                Assert.Equal("Preview,", report.SelectSingleNode("Engines/Engine/@JobType").Value);
                // A report with no file in the folder ends in an ArgumentNullException, not in a
                // null result.
                Assert.Throws<ArgumentNullException>(() => server.GetReportNavigable("Druck", "Mahnung"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("TORDEREL_CONFIGDB", previous);
                folder.Delete(true);
            }
        }

        [Fact]
        public void ACrystalFieldWithoutAValueIsHandedOverEmpty()
        {
            // The Crystal engine's flex report (CrystalDynamisch) binds each column through this descriptor; here an
            // invoice's logo (bytes, which the converter neither lists nor converts to) that has none.
            var logo = System.ComponentModel.TypeDescriptor.GetProperties(typeof(Rechnung))["Logo"];
            // The descriptor gets the column name, the field name Logo_Bild and the Logo property
            // of the invoice to read from.
            var field = new Torderel.Irw.SystemComponents.Reports.Engines.Crystal.CrystalPropertyDescriptor("Logo", "Logo_Bild", logo);

            // The Logo of a new invoice is null, and GetValue hands that on as null without a
            // conversion.
            Assert.Null(field.GetValue(new Rechnung()));
        }

        /// <summary>An invoice of a list that a Crystal report shows.</summary>
        public sealed class Rechnung
        {
            public byte[] Logo { get; set; }
        }

        [Fact]
        public void LeavingAReportsTextFieldRaisesItsLeaveEvent()
        {
            // A report's properties window builds a field of ControlType TextEx (UIElementCreator); the focus moves on
            // to the next field.
            var field = new Torderel.Irw.SystemComponents.Reports.Presentation.TextEx(null);
            // Top 40 puts the second field below the first, so each has its own place on the form.
            var next = new System.Windows.Forms.TextBox { Top = 40 };
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(field);
                form.Controls.Add(next);
                bool left = false;
                // Leave is raised from the message loop, so the handler runs only while messages
                // are processed.
                field.Leave += (s, e) => left = true;
                form.Show();
                field.Focus();
                next.Focus();

                DateTime end = DateTime.Now.AddSeconds(20);
                // DoEvents processes the queued focus messages until Leave has come, for at most
                // 20 seconds.
                while (!left && DateTime.Now < end)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                Assert.True(left);
            }
        }

        [Fact]
        public void PrintHostExportsTheCrystalListAsTextThroughThePrintHelperAndStopsAtAMissingReport()
        {
            // From examples/PrintHost's start: the reports' print helper runs the Crystal engine on the report
            // Druck/Buchungen with the rows of the file and exports its text; a report the configuration lacks ends
            // the job before any output.
            using (var host = new PrintHostRun())
            {
                // A header and three rows; the Betrag values 12.50, 7.25 and 3.10 add up to the
                // total checked below.
                string data = host.Write("Lager.csv", "Artikel;Menge;Betrag", "Schrauben;100;12.50", "Muttern;50;7.25", "Duebel;20;3.10");
                string folder = Path.Combine(host.Directory, "Ausgabe");

                // Runs the export job Export_TXT on Druck/Buchungen with the rows of the file into
                // the folder Ausgabe.
                Tuple<int, string> run = host.Run("report", "Druck/Buchungen", data, "Export_TXT", folder);

                Assert.True(run.Item1 == 0, run.Item2);
                // Collapsing runs of spaces makes the checks independent of how the text export
                // pads its columns.
                string[] lines = File.ReadAllLines(Path.Combine(folder, "Buchungen.txt"), System.Text.Encoding.GetEncoding(28591))
                    .Select(l => string.Join(" ", l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
                Assert.Contains("Buchungsliste", lines);
                Assert.Contains("Schrauben 100.00 12.50", lines);
                Assert.Contains("Duebel 20.00 3.10", lines);
                // The sum line is the total of the Betrag column: 12.50 + 7.25 + 3.10 = 22.85.
                Assert.Contains("Summe 22.85", lines);

                Tuple<int, string> missing = host.Run("report", "Druck/Mahnung", data, "Export_TXT", Path.Combine(host.Directory, "Fehlt"));

                // A report the configuration lacks ends the run with exit code 1, and the message
                // names xpathdoc.
                Assert.Equal(1, missing.Item1);
                Assert.Contains("xpathdoc", missing.Item2);
                // The job stops before any output, so the output folder Fehlt is never created.
                Assert.False(Directory.Exists(Path.Combine(host.Directory, "Fehlt")));
            }
        }
    }
}
