/*
 * Saves a sent tax case, prints its protocols and handles the steps around sending with ERiC.
 * FileLoaded loads a case and stores its file name and tax data in the work item's State. The file
 * name helpers (GetTempPdfFile, GetPersistentPdfFile, GetTempRtfFile, holeDruckeinstellungen),
 * CreateRtf and FlushRtf all build their output names from that stored file name. SetVersandInfo
 * writes the send status from the ERiC return buffer into the tax data and yields the send time
 * that SaveTaxData stores. SaveTaxData either writes the XML to an encrypted file or stores a row
 * plus its blob row (XML and PDF or RTF printout) in the database. DoUpdate, ShowUrl and Validiere
 * run the version check, open a browser and check the data through the ERiC COM object.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
	using System;
	using System.Data;
	using System.IO;
	using System.Text;
	using System.Xml;
	using Torderel.Framework.ActionModel;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.EventModel;
	using Torderel.Framework.WorkItemModel;
	using Torderel.Interop.ERiCCom;
	using Torderel.Irw.Application.RWTelemodulPro.Launcher;
	using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
	using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
	using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
	using Torderel.Irw.Kernel;
	using Microsoft.Win32;

    public partial class WelcomeWorkItem : WorkItemBase
    {
        #region Methods

        /// <summary>
        /// Two options choose where the data goes. With only file transfer set, the XML document is
        /// written encrypted to tmCaseOrg.FilenameFull. With only database transfer set, one
        /// TmVerwaltung row and its matching blob row are built and written together. If both
        /// options are set, or neither is, nothing is stored.
        /// </summary>
        private void SaveTaxData(ref TmXmlTaxData myTaxData, string filenameOut, ref TMCase tmCaseOrg, bool isPdf, DateTime? sendTime, int ericFehler)
        {
            if (this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var encryptTools = new AesCrypt();
                encryptTools.WriteDom2File(tmCaseOrg.FilenameFull, myTaxData.XmlDocumentTorderel);
            }

            // In this branch the file option is off and the database option is on. The HasDatabase
            // expression below repeats this test, so it is true here and the metadata for the
            // three tables is always set up before the lists are used.
            if (!this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var tmVerwaltungPwParams = new TmVerwaltungPwParams();
                tmVerwaltungPwParams.HasDatabase = !this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;

                if (tmVerwaltungPwParams.HasDatabase)
                {
                    var metaDataService = this.Services.Get<Torderel.Irw.Application.RWTelemodulPro.Launcher.ITmMetaDataService>();

                    // These are the three tables that the row list and the blob list below read
                    // and write.
                    metaDataService.InitNow(this.Context.DatabaseInfo, true, new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" });
                }

                var collTmVerwaltung = new TmVerwaltungSmartList();
                var collTmVerwaltungBlob = new TmVerwaltung_BlobList();
                collTmVerwaltung.Clear();

                // The row and its blob record are created separately. They are linked only by
                // LfdNr, UebermittlungsZaehler and, when a client is set, MdtId and WJ.
                var newTmVerwaltung = collTmVerwaltung.NewTmVerwaltung();
                var newTmVerwaltungBlob = collTmVerwaltungBlob.NewTmVerwaltung_Blob();

                // The row's file name holds the case name (Fall), not a path.
                newTmVerwaltung.Dateiname = tmCaseOrg.Fall;

                // Import data from xml to database for "Rückgabekanal"
                SetImportData(myTaxData, newTmVerwaltung);

                newTmVerwaltung.Testmerker = this.myOptionenAlle.OptionenVerfahren.StrTestmerker;
                newTmVerwaltung.LfdNr = tmCaseOrg.Id;
                // MdtId -1 means the case has no client. MdtId and WJ then keep their defaults in
                // both records.
                if (tmCaseOrg.MdtId != -1)
                {
                    newTmVerwaltung.MdtId = tmCaseOrg.MdtId;
                    newTmVerwaltung.WJ = tmCaseOrg.WjBegin;
                    newTmVerwaltungBlob.MdtId = tmCaseOrg.MdtId;
                    newTmVerwaltungBlob.WJ = tmCaseOrg.WjBegin;
                }

                newTmVerwaltung.Uebermittelt = sendTime;

                // The status light is 1 only when ERiC returned 0 and the PIN dialog was not
                // cancelled; otherwise it is null. SetVersandInfo uses the same test to choose
                // between the transfer ticket and the error text.
                if (ericFehler == 0 && !this.pinDialogCancel)
                {
                    newTmVerwaltung.VersandstatusAmpel = 1; // OK: gesendet
                }
                else
                {
                    newTmVerwaltung.VersandstatusAmpel = null;
                }

                // The counter starts at 0 and is copied into the blob record further down, so both
                // records carry the same value.
                newTmVerwaltung.UebermittlungsZaehler = 0;

                // This is due to the paranoiaCounter at SmartList.Write
                // Case: Record not in DB and LfdNr == -1 => Write would fail
                newTmVerwaltung.LfdNr = this.tmVerwaltungService.GetExistingIdAndDelete(this.Context, ref newTmVerwaltung);

                // The id from tmCaseOrg.Id set above is replaced by the service result. If the
                // service returns -1 because no existing record was found, a new id is fetched so
                // that Write never receives -1.
                if (newTmVerwaltung.LfdNr == -1)
                {
                    newTmVerwaltung.LfdNr = this.tmVerwaltungService.GetNextId(this.Context, ref newTmVerwaltung);
                }

                newTmVerwaltungBlob.LfdNr = newTmVerwaltung.LfdNr;
                newTmVerwaltungBlob.UebermittlungsZaehler = newTmVerwaltung.UebermittlungsZaehler;

                // Write blobs
                string buffer = string.Empty;
                // The XML is written as text and then turned into bytes with Encoding.Default, the
                // same encoding that ReadFile and WriteFile use.
                using (StringWriter writer = new StringWriter(System.Globalization.CultureInfo.CurrentCulture))
                {
                    XmlTextWriter xmlWriter = new XmlTextWriter(writer);

                    myTaxData.XmlDocumentTorderel.WriteTo(xmlWriter);

                    // The prozess result ends with an empty string after the result because of ("<Daten>" + "\0")
                    buffer = writer.ToString();

                    Encoding encodingFile = Encoding.Default;

                    newTmVerwaltungBlob.XmlBlob = encodingFile.GetBytes(buffer);
                }

                // If filenameOut is empty, no printout blob is stored. isPdf decides whether the
                // file goes into PdfBlob or RtfBlob. A read failure is only written to the
                // console, and the row is still saved without that blob.
                if (!string.IsNullOrEmpty(filenameOut))
                {
                    if (isPdf)
                    {
                        // Write Pdf
                        try
                        {
                            // The printout is read as text and converted back to bytes with
                            // Latin-1, which maps every byte to a char and back, so PdfBlob and
                            // RtfBlob hold the file byte for byte.
                            Encoding encodingDisplayPdf = Encoding.GetEncoding(28591);

                            var filestreamPdf = new StreamReader(filenameOut, encodingDisplayPdf);

                            var bufferPdfDisplay = filestreamPdf.ReadToEnd();

                            newTmVerwaltungBlob.PdfBlob = encodingDisplayPdf.GetBytes(bufferPdfDisplay);

                            filestreamPdf.Close();
                        }
                        catch (Exception e)
                        {
                            // The error is written to the console only and not thrown, so the save
                            // continues.
                            Console.WriteLine(Resource.WelcomeWorkItem_SaveTaxData_The_file_could_not_be_read_);
                            Console.WriteLine(e.Message);
                        }
                    }
                    else
                    {
                        // Write Rtf
                        try
                        {
                            // Latin-1 is used here too, so RtfBlob holds the file byte for byte,
                            // the same as the PDF branch.
                            Encoding encodingDisplayRtf = Encoding.GetEncoding(28591);

                            var filestreamRtf = new StreamReader(filenameOut, encodingDisplayRtf);

                            var bufferRtfDisplay = filestreamRtf.ReadToEnd();

                            newTmVerwaltungBlob.RtfBlob = encodingDisplayRtf.GetBytes(bufferRtfDisplay);

                            filestreamRtf.Close();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(Resource.WelcomeWorkItem_SaveTaxData_The_file_could_not_be_read_);
                            Console.WriteLine(e.Message);
                        }
                    }
                }

                // finally put the one record into the list
                collTmVerwaltung.Add(newTmVerwaltung);

                // ...and put the matching blob record into the blob list
                collTmVerwaltungBlob.Add(newTmVerwaltungBlob);

                // save new or update, removes empty blobs if writing
                try
                {
                    // Write stores both lists together; a concurrency or update error is traced
                    // and shown to the user, as the import does, since the case was not saved.
                    this.tmVerwaltungService.Write(this.Context, collTmVerwaltung, collTmVerwaltungBlob);
                }
                catch (DBConcurrencyException e)
                {
                    // Only these two exception types are caught, traced and shown to the user. Any
                    // other exception from Write goes on to the caller.
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxData: " + e.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + e.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
                catch (UpdateDataIrwException e)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxData: " + e.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + e.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
            }
        }

        /// <summary>
        /// Prints the sent protocol from a temp PDF named after the loaded file. It also asks for a
        /// persistent copy, which falls back to the temp name. The chosen persistent name is
        /// returned in filenameout, for example GetTempDir()\fall01_gesendet.pdf when no persistent
        /// location applies.
        /// </summary>
        private void PrintPdf(TmXmlTaxData myTaxData, ref string meldung, ref string filenameout)
        {
            IJobDefinition jobDefinition = new JobDefinition();
            jobDefinition.Filename = this.GetTempPdfFile();
            string filenamePersist = this.GetPersistentPdfFile(jobDefinition.Filename);
            jobDefinition.Job = JobTypes.Print;
            jobDefinition.PrintManager = this.printManager;
            // Messages are shown only when direct printing is off.
            jobDefinition.MeldungenAusgeben = (myOptionenAlle.OptionenAusgabe.CheckBoxDirektdruck == false);
            jobDefinition.Anmeldungstyp = (int)myTaxData.XmlDocumentTorderelAnmeldungstyp;

            int printExemplareAnzahl = 0;
            int printProfil = myOptionenAlle.OptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;

            // Copies are printed only when the ELSTER protocol option is 0 or 2; for any other
            // value the count stays 0.
            if (myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 0 || myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 2)
            {
                printExemplareAnzahl = myOptionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl;
            }

            // The print manager is started before every print call; PrintRtf and CreateRtf do the
            // same.
            this.printManager.StartManager();

            this.printManager.PrintPdf(jobDefinition.Filename, filenamePersist, jobDefinition.MeldungenAusgeben, printExemplareAnzahl, printProfil, ref meldung);

            // When no persistent location applies, GetPersistentPdfFile returns the temp file
            // name, so this value is never empty as long as a file name is in State.
            filenameout = filenamePersist;
        }

        /// <summary>
        /// Writes send date, send status and, on success, the ELSTER info into the tax data. This
        /// happens only for the four listed registration types, which return 0. Any other type
        /// returns -1 and leaves both myTaxData and sendTime unchanged.
        /// </summary>
        private int SetVersandInfo(ref TmXmlTaxData myTaxData, string szReturnBuffer, ref DateTime? sendTime, int ericError, string ericMessage)
        {
            int retValue = -1;

            switch (myTaxData.XmlDocumentTorderelAnmeldungstyp)
            {
                case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                {
                    DateTime nowLocal = DateTime.Now;

                    // Datum Uhrzeit Versand
                    myTaxData.AppendDatumUhrzeitVersand(nowLocal);

                    // For example, error 0 with no cancel appends "Transferticket: " plus the
                    // ticket text. An error code of 5 with message M appends "5 M".
                    if (ericError == 0 && !this.pinDialogCancel)
                    {
                        string meldungVerisandStatus = "Transferticket: " + GetTransferticket(szReturnBuffer);

                        myTaxData.AppendVersandStatus(meldungVerisandStatus);
                    }
                    else
                    {
                        string meldungVerisandStatus = ericError.ToString(System.Globalization.CultureInfo.CurrentCulture) + " " + ericMessage;
                        myTaxData.AppendVersandStatus(meldungVerisandStatus);
                    }

                    // This test looks only at the error code. With code 0 and a cancelled PIN
                    // dialog, the status "0 message" is appended and the Zusatz info is appended
                    // as well.
                    if (ericError == 0)
                    {
                        string meldungVerisandStatus = GetElsterInfo(szReturnBuffer);
                        myTaxData.AppendElsterInfo(meldungVerisandStatus);
                    }

                    // The send time is set whether or not sending succeeded. SaveTaxData stores it
                    // in Uebermittelt.
                    sendTime = nowLocal;

                    retValue = 0;
                    break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns the text of the first element named TransferTicket, in any namespace. An empty
        /// buffer or no match returns an empty string. If parsing fails, the error is only traced
        /// and the search runs on an empty document, so the result is empty.
        /// </summary>
        private static string GetTransferticket(string szReturnBuffer)
        {
            string retValue = string.Empty;

            var nextiv = new XmlDocument();
            if (!string.IsNullOrEmpty(szReturnBuffer))
            {
                try
                {
                    nextiv.LoadXml(szReturnBuffer);
                }
                catch (Exception e)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.GetElsterInfo: " + e.Message);
                }

                XmlNodeList nodes = nextiv.SelectNodes("//*[local-name() = 'TransferTicket']");

                if (nodes.Count > 0)
                {
                    retValue = nodes.Item(0).InnerText;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Joins the text of every Zusatz element, in any namespace, each with a leading space. For
        /// example, two elements "A" and "B" give " A B". Parse errors are only traced and give an
        /// empty string.
        /// </summary>
        private static string GetElsterInfo(string szReturnBuffer)
        {
            string retValue = string.Empty;

            var nextiv = new XmlDocument();
            if (!string.IsNullOrEmpty(szReturnBuffer))
            {
                try
                {
                    nextiv.LoadXml(szReturnBuffer);
                }
                catch (Exception e)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.GetElsterInfo: " + e.Message);
                }

                XmlNodeList nodes = nextiv.SelectNodes("//*[local-name() = 'Zusatz']");
                if (nodes.Count > 0)
                {
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        XmlNode node = nodes.Item(i);

                        if (node != null)
                        {
                            retValue = retValue + " " + node.InnerText;
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Prints an RTF protocol that already exists at filenameOut; an empty name prints nothing.
        /// The persistent name is looked up with filenameOut as the fallback. If the fallback comes
        /// back, no separate copy target is passed to PrintDoc.
        /// </summary>
        private void PrintRtf(string filenameOut, ref TmXmlTaxData myTaxData, ref string meldung)
        {
            if (filenameOut.Length > 0)
            {
                IJobDefinition jobDefinition = new JobDefinition();
                string filenamePersist = this.GetPersistentPdfFile(filenameOut);

                if (filenamePersist == filenameOut)
                {
                    filenamePersist = string.Empty;
                }

                jobDefinition.Filename = filenameOut;
                jobDefinition.Job = JobTypes.Print;
                jobDefinition.PrintManager = this.printManager;
                jobDefinition.MeldungenAusgeben = (myOptionenAlle.OptionenAusgabe.CheckBoxDirektdruck == false);
                jobDefinition.Anmeldungstyp = (int)myTaxData.XmlDocumentTorderelAnmeldungstyp;

                int printExemplareAnzahl = 0;
                int printProfil = myOptionenAlle.OptionenAusgabe.ButtonPdfProfilFuerTorderelProtokoll;

                // The copy count depends here on the Torderel protocol option, whereas PrintPdf
                // uses the ELSTER protocol option.
                if (myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 0 || myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2)
                {
                	printExemplareAnzahl = myOptionenAlle.OptionenAusgabe.TextBoxExemplareAnzahl;
                }

                this.printManager.StartManager();
                // Unlike PrintPdf, PrintDoc also receives the registration type.
                this.printManager.PrintDoc(jobDefinition.Anmeldungstyp, jobDefinition.Filename, filenamePersist, jobDefinition.MeldungenAusgeben, printExemplareAnzahl, printProfil, ref meldung);
            }
        }

        /// <summary>
        /// PrintElsterFormat fills rtfData. Only non-empty RTF is written to a file through
        /// FlushRtf; filenameOut is cleared first, so afterwards it carries only what FlushRtf
        /// sets. Empty RTF returns an empty string and leaves filenameOut unchanged.
        /// </summary>
        private string CreateRtf(ref string elsterXml, ref TmXmlTaxData myTaxData, ref string filenameOut)
        {
            string rtfData = string.Empty;
            PrintElsterFormat(ref myTaxData, ref elsterXml, ref myOptionenAlle, ref rtfData);

            if (rtfData.Length > 0)
            {
                this.printManager.StartManager();
                filenameOut = string.Empty;

                string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

                FlushRtf(ref rtfData, ref filename, ref filenameOut, false);
            }

            return rtfData;
        }

        /// <summary>
        /// Takes the last path segment of the loaded file name, split on either slash, and cuts its
        /// last four characters. For example, C:\Daten\fall01.eor becomes
        /// GetTempDir()\fall01_gesendet.pdf. With no file name in State, it returns an empty
        /// string.
        /// </summary>
        private string GetTempPdfFile()
        {
            string tempPdfFile = string.Empty;

            string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

            if (!string.IsNullOrEmpty(filename))
            {
                string[] split = filename.Split('\\', '/');
                tempPdfFile = split[split.GetLength(0) - 1];
                tempPdfFile = tempPdfFile.Substring(0, tempPdfFile.Length - 4);

                // Use temp direcory for preview pdfs and rtfs if defined
                tempPdfFile = System.IO.Path.Combine(this.GetTempDir(), tempPdfFile + "_gesendet.pdf");
            }

            return tempPdfFile;
        }

        /// <summary>
        /// A persistent name is built only when the Torderel or the ELSTER protocol option is 1 or
        /// 2. The order is: the configured PDF data path first, then the loaded file's own folder,
        /// then the fallback. For example, C:\Daten\fall01.eor with no configured path gives
        /// C:\Daten\fall01_gesendet.pdf.
        /// </summary>
        private string GetPersistentPdfFile(string fallBackFilename)
        {
            string persistentPdfFile = string.Empty;

            // Use preview and protocol path to copy temp pdfs and rtfs
            string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

            if (!string.IsNullOrEmpty(filename)
                && ((myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 1 || myOptionenAlle.OptionenAusgabe.RadioTorderelProtokoll == 2)
                || (myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 1 || myOptionenAlle.OptionenAusgabe.RadioElsterProtokoll == 2)))
            {
                string[] split = filename.Split('\\', '/');
                persistentPdfFile = split[split.GetLength(0) - 1];
                persistentPdfFile = persistentPdfFile.Substring(0, persistentPdfFile.Length - 4);

                if (!string.IsNullOrEmpty(myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien))
                {
                    string path = myOptionenAlle.OptionenAusgabe.StrDatenpfadFuerPdfDateien;

                    // Only one trailing backslash is removed before the path is combined.
                    if (!string.IsNullOrEmpty(path) && path[path.Length - 1] == '\\')
                    {
                        path = path.Substring(0, path.Length - 1);
                    }

                    persistentPdfFile = System.IO.Path.Combine(path, persistentPdfFile + "_gesendet.pdf");
                }
                else if (split.Length > 1)
                {
                    // The file name minus its last segment keeps the folder, including its
                    // trailing separator, so the new name sits next to the loaded file.
                    persistentPdfFile = filename.Substring(0, filename.Length - split[split.GetLength(0) - 1].Length) + persistentPdfFile + "_gesendet.pdf";
                }
                else
                {
                    // A case loaded from its database row has no folder: its protocol stays the temp
                    // file, which SaveTaxData stores in the row.
                    persistentPdfFile = fallBackFilename;
                }
            }

            // This also covers the cases with no file name in State or no protocol option 1 or 2.
            if (string.IsNullOrEmpty(persistentPdfFile))
            {
                persistentPdfFile = fallBackFilename;
            }

            return persistentPdfFile;
        }

        /// <summary>
        /// Builds the name in the same way as GetTempPdfFile, with the suffix _gesendet.rtf.
        /// </summary>
        private string GetTempRtfFile()
        {
            string tempRtfFile = string.Empty;

            string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

            if (!string.IsNullOrEmpty(filename))
            {
                string[] split = filename.Split('\\', '/');
                tempRtfFile = split[split.GetLength(0) - 1];
                tempRtfFile = tempRtfFile.Substring(0, tempRtfFile.Length - 4);

                // Use temp direcory for preview pdfs and rtfs if defined
                tempRtfFile = System.IO.Path.Combine(this.GetTempDir(), tempRtfFile + "_gesendet.rtf");
            }

            return tempRtfFile;
        }

        /// <summary>
        /// Reads the default value of the HTML open command and returns the text between its first
        /// two double quotes. That value must start with a quoted path for this split to find one.
        /// </summary>
        private static string GetDefaultBrowserPath()
        {
            // Look for html shell open command
            RegistryKey htmlPath = Registry.ClassesRoot.OpenSubKey(@"htmlfile\shell\open\command", false);
            if (htmlPath == null)
            {
                // None registered (Mono's registry holds no such command): the desktop's opener opens the page.
                return "xdg-open";
            }

            // get default browser path, something like ""E:\Program\Opera6.0a\Opera.exe" -nosplash %1 -nosession
            string browserPath = ((string)htmlPath.GetValue(null, null)).Split('"')[1];
            return browserPath;
        }

        /// <summary>
        /// The URL is passed as the argument to the browser program. Errors from starting the
        /// process are shown in a message box and are not thrown.
        /// </summary>
        private void ShowUrl(string urlToShow)
        {
            string browserPath = GetDefaultBrowserPath();

            try
            {
                System.Diagnostics.Process.Start(browserPath, urlToShow);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// urlToShow must be non-null on entry and is then cleared, so that CheckMetadata fills it.
        /// The result starts as TelemodulUpdateNotFound. It stays so if CheckMetadata throws an
        /// IOException, which then reports "version info not available". Result values other than
        /// the four listed leave aktualisierungErforderlich and doUpdate unchanged.
        /// </summary>
        private CheckUpdateResult DoUpdate(ref string urlToShow, ref string torderelVersion, ref string aktualisierungErforderlich, ref bool doUpdate)
        {
            if (urlToShow == null)
            {
                throw new ArgumentNullException("urlToShow");
            }

            urlToShow = string.Empty;
            string minVersion = string.Empty;

            CheckUpdateResult err = CheckUpdateResult.TelemodulUpdateNotFound;

            try
            {
                err = this.CheckMetadata(ref this.myOptionenAlle, ref urlToShow, ref torderelVersion, ref minVersion);
            }
            catch (System.IO.IOException e)
            {
                // An IOException is treated as a missing or wrong proxy setup and shown to the
                // user. Other exceptions are not caught.
                this.eric_ShowMsgBoxForced(0, Resource.WelcomeWorkItem_DoUpdate_Fehlende_oder_falsche_Proxy_Konfiguration__ + e.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 0x4000 | 0x0020);
            }

            switch (err)
            {
                case CheckUpdateResult.TelemodulUpdateNotFound:

                    aktualisierungErforderlich = Resource.WelcomeWorkItem_DoUpdate_Versionsinformation_nicht_verfügbar;
                    doUpdate = false;
                    break;

                case CheckUpdateResult.TelemodulUpdateUnnecessary:

                    aktualisierungErforderlich = Resource.WelcomeWorkItem_DoUpdate_Version_aktuell_;
                    doUpdate = false;
                    break;

                case CheckUpdateResult.TelemodulUpdatePossible:

                    aktualisierungErforderlich = Resource.WelcomeWorkItem_DoUpdate_Aktualisieren_empfohlen_auf_Version_ + torderelVersion;
                    const uint mbButtonsIdYesNo = 0x00000004;
                    const uint mbIconQuestion = 0x00000020;

                    var res1 = this.eric_ShowMsgBoxForced(0, Resource.WelcomeWorkItem_DoUpdate_Es_steht_eine_neue_Version_des_Programms_Telemodul_DÜ_Rechnungswesen_zur_Verfügung__Sie_können_Ihre_bisherige_Version_aber_weiter_verwenden__Wollen_Sie_das_Update_jetzt_runterladen_und_installieren_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(mbButtonsIdYesNo | mbIconQuestion));
                    if (res1 == 6) /* Yes */
                    {
                        doUpdate = true;
                    }
                    else
                    {
                        doUpdate = false;
                    }

                    break;

                case CheckUpdateResult.TelemodulUpdateNecessary:

                    aktualisierungErforderlich = Resource.WelcomeWorkItem_DoUpdate_Minimumversion_ist_ + minVersion + Resource.WelcomeWorkItem_DoUpdate___Aktualisieren_Sie_bitte_auf_Version_ + torderelVersion;

                    const uint mbButtonsIdYesNoStop = 0x00000004;
	                const uint mbIconWarning = 0x00000030;

                    int res2 = this.eric_ShowMsgBoxForced(0, Resource.WelcomeWorkItem_DoUpdate_Ihre_derzeitige_Telemodul_DÜ_Rechnungswesen_Version_ist_veraltet__Sie_können_jetzt_eine_neue_Version_über_das_Internet_beziehen_und_installieren__Wollen_Sie_das_Update_jetzt_runterladen_und_installieren_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(mbButtonsIdYesNoStop | mbIconWarning));
                    if (res2 == 6) /* Yes */
                    {
                        doUpdate = true;
                    }
                    else
                    {
                        doUpdate = false;
                    }

                    // Any answer other than Yes shows a second warning. Its answer is not read, so
                    // in this case doUpdate ends true whatever the user answers.
                    if (res2 != 6)
                    {
                        const uint mbButtonsOkCancel = 0x00000001;
                        this.eric_ShowMsgBoxForced(0, Resource.WelcomeWorkItem_DoUpdate_Wollen_Sie_wirklich_Ihre_veraltete_Telemodul_DÜ_Rechnungswesen_Version_zur_Übertragung_verwenden___nicht_empfohlen_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, (int)(mbButtonsOkCancel | mbIconWarning));
                        doUpdate = true;
                    }

                    break;
            }

            return err;
        }

        /// <summary>
        /// Event Handler that gets the data on the "FileLoaded" event.
        /// </summary>
        /// <param name="sender">     The workitem called the assigned event. </param>
        /// <param name="e">          The calling workitem send its filename. </param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.FileLoaded")]
        public void FileLoaded(object sender, DataEventArgs<string> e)
        {
            // Depending on the name, a file is loaded through the data service (.eor) or as plain
            // XML (.xml). File name and tax data then go into State for the other methods. Missing
            // tax number or client data raises the matching prompt events.
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");

            string filename = e.Data;

            TmXmlTaxData myTaxData = new TmXmlTaxData();
            if (File.Exists(filename))
            {
                // Both checks are substring tests and run independently. A name that matches both
                // runs both branches, and the .xml branch sets State last.
                if (filename.Contains(".eor"))
                {
                    myTaxData.XmlDocumentTorderel = this.tmXmlTaxDataService.GetTmXmlTaxDataTorderel(this.Context, filename) as XmlDocument;
                    this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] = filename;
                    this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = myTaxData;

                    this.hasSteuernummer = !string.IsNullOrEmpty(myTaxData.GetSteuernummer());
                    this.hasMandantennummer = ValidKundeninfo(myTaxData);

                    // The flag is true only if this file was loaded before, because the name is
                    // added to the set right after. Loading the same .eor file a second time
                    // therefore does not ask for the client number again. The .xml branch never
                    // adds to the set.
                    this.m_MandantennummerCanceled = this.canceledKundeninfoFiles.Contains(filename);

                    // only ask once
                    if (!this.canceledKundeninfoFiles.Contains(filename))
                    {
                        this.canceledKundeninfoFiles.Add(filename);
                    }
                }

                if (filename.Contains(".xml"))
                {
                    XmlDocument tempXmlDoc = new XmlDocument();
                    try
                    {
                        tempXmlDoc.Load(filename);
                        myTaxData.XmlDocumentTorderel = tempXmlDoc;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] = filename;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = myTaxData;

                        this.hasSteuernummer = !string.IsNullOrEmpty(myTaxData.GetSteuernummer());
                        this.hasMandantennummer = ValidKundeninfo(myTaxData);

                        this.m_MandantennummerCanceled = this.canceledKundeninfoFiles.Contains(filename);
                    }
                    catch (System.IO.IOException exc)
                    {
                        // On a read or parse error, State and the has... flags keep their earlier
                        // values, so the prompts below act on the previous file's data.
                        this.eric_ShowMsgBox(0, exc.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 0x0010);
                    }
                    catch (XmlException exc)
                    {
                        this.eric_ShowMsgBox(0, exc.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 0x0010);
                    }
                }

                // The tax number prompt runs whenever one is missing. The client number prompt
                // below also requires that it was not already asked for this file.
                if (this.hasSteuernummer == false)
                {
                    this.OnGetSteuernummer();

                    if (this.SteuernummerClicked != null)
                    {
                        this.SteuernummerClicked(this, new DataEventArgs<string>(string.Empty));
                    }
                }

                if (this.hasMandantennummer == false && this.m_MandantennummerCanceled == false)
                {
                    this.OnGetMandantennummer();

                    if (this.MandantennummerClicked != null)
                    {
                        this.MandantennummerClicked(this, new DataEventArgs<string>(string.Empty));
                    }
                }
            }
            else
            {
                // For a file that does not exist, only the name is stored. StateDataLoaded is not
                // touched and no prompt is raised.
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] = filename;
            }
        }

        /// <summary>
        /// True only when the customer info splits into exactly three parts at '/'. For example,
        /// "12/34" gives two parts and false. An empty string gives one part and false.
        /// </summary>
        private static bool ValidKundeninfo(TmXmlTaxData myTaxData)
        {
            bool retValue = true;

            string kundeninfo = myTaxData.GetKundenInfo(); //  e.g. 1000/1000/00000

            string[] split = kundeninfo.Split('/');

            if (split.Length > 0 && split.Length == 3)
            {
                retValue = true;
            }
            else
            {
                retValue = false;
            }

            return retValue;
        }

        /// <summary>
        /// reads whole file and returns this as a character string
        /// </summary>
        /// <param name="sFilename">name of file</param>
        /// <returns>characterstring of whole file</returns>
        public static string ReadFile(string sFilename)
        {
            // A missing file gives an empty string, not an exception. Encoding.Default matches
            // WriteFile, so text written there reads back the same.
            string sAllData = "";

            // create the stream to read
            if (File.Exists(sFilename))
            {
                using (StreamReader streamReader = new StreamReader(sFilename, Encoding.Default))
                {
                    // read
                    sAllData = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }

            return sAllData;
        }

        /// <summary>
        /// writes a string to a file
        /// </summary>
        /// <param name="sFilename">filename of file</param>
        /// <param name="sContent">content which should be written to the file</param>
        public static void WriteFile(string sFilename, string sContent)
        {
            // create the streamwriter
            using (StreamWriter streamWriter = new StreamWriter(sFilename, false, Encoding.Default))
            {
                // The writer was opened with append set to false, so an existing file is replaced,
                // not extended.
                streamWriter.Write(sContent);
                streamWriter.Close();
            }
        }

        /// <summary>
        /// Checks the XML through EricBearbeiteVorgang with default print and encryption
        /// parameters. The return value is 0 when there is no error. Otherwise it is the COM
        /// ErrorCode, or the ERiC error code with meldung set to the matching text.
        /// </summary>
        private long Validiere(TmXmlTaxData myTaxData, string xmlDaten, OptionenAlle optionenAlle, ref string meldung, bool zertifikatWanted)
        {
            bool isValidateAndSendPossible = (optionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == (int)OptionenAlle.OptionenVerfahrenRadioUebermittlungsVerfahren.DirektUebermittlung);

            string szReturnValidationErr = string.Empty;

            meldung = string.Empty;

            string szReturnValidationBuffer = string.Empty;
            int numErrors = 0;

            // Structures for ValidateProcess with default initalization because
            // com only runs with ANSI-C style declaration of variables (all in the beginning of the procedure)
            // and not initialized structures or uninitialized (let the compoter decide) scalar values.
            tm_druck_parameter_t myDruckEinstellungen = new tm_druck_parameter_t();
            myDruckEinstellungen.version = 2;

            tm_verschluesselungs_parameter_t myEncryptParams = new tm_verschluesselungs_parameter_t();
            myEncryptParams.pin = string.Empty;
            myEncryptParams.zertfikatHandle = unchecked((System.IntPtr)(-1));

            if (isValidateAndSendPossible)
            {
                if (zertifikatWanted)
                {
                    if (numErrors != 0)
                    {
                        meldung = szReturnValidationErr;
                    }
                }
            }

            // Validate XML-datasets  -------------------------------
            if (numErrors == 0)
            {
                const int enabled = 2;
                int ericCheck = 0;

                try
                {
                    tm_fehler_t dummyError = new tm_fehler_t();

                    // Get the datenart
                    string szDatenArtVersion = GetDatenartVersion(myTaxData);

                    // The ERiC result code comes back in dummyError.kode, not as a return value.
                    this.myERiCClassClass.EricBearbeiteVorgang(
                        xmlDaten,
                        szDatenArtVersion,
                        enabled,
                        ref szReturnValidationBuffer,
                        ref myDruckEinstellungen,
                        ref myEncryptParams,
                        ref dummyError);

                    ericCheck = dummyError.kode;
                }
                catch (System.Runtime.InteropServices.COMException exc)
                {
                    Console.WriteLine(Resource.WelcomeWorkItem_Validiere_Unexpected_COM_exception__ + exc.Message);
                    meldung = exc.Message;
                    // After a COM exception, ericCheck stays 0. The error text lookup below is
                    // then skipped, and the COM error code is returned.
                    numErrors = exc.ErrorCode;
                }

                if (ericCheck != 0)
                {
                    string szMeldungPuffer = string.Empty;
                    // The buffer size is passed by reference together with the text buffer.
                    int iBuffersize = 1000;
                    this.myERiCClassClass.EricHoleFehlerText(ericCheck, ref szMeldungPuffer, ref iBuffersize);

                    // For the global check error, the detailed validation output from the buffer
                    // is shown. For any other code, the text from EricHoleFehlerText is shown.
                    if (ericCheck == (int)ElsterCheckReturncodes.ERIC_GLOBAL_PRUEF_FEHLER)
                    {
                        meldung = szReturnValidationBuffer;
                    }
                    else
                    {
                        meldung = szMeldungPuffer;
                    }

                    numErrors = ericCheck;
                }
            }

            return numErrors;
        }

        /// <summary>
        /// Builds the ERiC print settings with duplex, preview and first page all 0. The preview
        /// PDF name in the temp directory ends in _vorschau.pdf. It is an empty string when no file
        /// name is in State.
        /// </summary>
        private tm_druck_parameter_t holeDruckeinstellungen()
        {
            tm_druck_parameter_t myDruckEinstellungen;
            myDruckEinstellungen.version = 2;
            myDruckEinstellungen.duplexDruck = 0;
            myDruckEinstellungen.vorschau = 0;
            myDruckEinstellungen.ersteSeite = 0;
            myDruckEinstellungen.pdfName = null;
            myDruckEinstellungen.fussText = null;

            string tempPdfFile = string.Empty;
            string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

            if (!string.IsNullOrEmpty(filename))
            {
                // The name is cut in the same way as in GetTempPdfFile, for example fall01.eor to
                // fall01_vorschau.pdf.
                string[] split = filename.Split('\\', '/');
                tempPdfFile = split[split.GetLength(0) - 1];
                tempPdfFile = tempPdfFile.Substring(0, tempPdfFile.Length - 4);

                // Use temp direcory for preview pdfs if defined
                tempPdfFile = System.IO.Path.Combine(this.GetTempDir(), tempPdfFile + "_vorschau.pdf");
            }

            myDruckEinstellungen.pdfName = tempPdfFile;

            return myDruckEinstellungen;
        }

    #endregion
    }
}
