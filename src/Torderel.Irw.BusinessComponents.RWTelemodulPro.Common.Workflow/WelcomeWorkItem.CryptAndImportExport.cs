/*
 * Encrypted case files (".eor") and their plain XML form are handled here, along with bulk import
 * into the case database, export of listed cases to a folder, and the enabled state of several
 * menu actions. The event handlers swap a trailing ".xml" for ".eor" (or back) and read or write
 * the document through tmXmlTaxDataService, taking the file name and loaded case either from the
 * event data or from the shared State keys Filename and StateDataLoaded. Import and the database
 * branch of ExcelVerschluesselnClicked follow the same path: SetImportData maps the tax data onto
 * a TmVerwaltung record, GetExistingOrNextId assigns its LfdNr, a blob row with the same LfdNr
 * holds the serialised XML, and tmVerwaltungService.Write stores both lists together. The transfer
 * options in myOptionenAlle decide whether data goes to files, to the database, or both, and what
 * happens to source files after import.
 */
#region Using-Direktiven

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Torderel.Framework.WorkItemModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.Kernel;

using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using System.Xml.XPath;
using System.Xml;

#endregion

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    /// <summary>
    /// Workitem für die Register Seite.
    /// </summary>
    public partial class WelcomeWorkItem : WorkItemBase
    {
        #region Implementations.
        ///<summary>
        /// Aktuell auf FÄLLE SAMMELN : EventHandling
        ///</summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.ExcelVerschluesseln")]
        public void ExcelVerschluesselnClicked(object sender, DataEventArgs<Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData> e)
        {
            // Stays empty when the event carries no data, which skips both blocks below.
            string filename = string.Empty;
            if ((e != null) && (e.Data != null))
            {
                filename = e.Data.Filename;
            }

            // Assumes the name ends with ".xml": the last four characters are cut off, so
            // "C:\Faelle\fall1.xml" becomes "C:\Faelle\fall1.eor".
            if (!string.IsNullOrEmpty(filename) && filename.Contains(".xml"))
            {
                filename = filename.Substring(0, filename.Length - 4) + ".eor";
                Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData myTaxData = null;
                if ((e != null) && (e.Data != null))
                {
                    myTaxData = e.Data;
                }

                // Only IOException is caught and shown to the user; any other exception from the
                // service leaves this handler.
                try
                {
                    tmXmlTaxDataService.WriteTmXmlTaxDataTorderel(Context, filename, myTaxData.XmlDocumentTorderel);
                }
                catch (IOException message)
                {
                    eric_ShowMsgBox(0L, message.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                }
            }
            
            // save display data in db
            if (!string.IsNullOrEmpty(filename) && filename.Contains(".eor"))
            {
                // Called before the two transfer flags in myOptionenAlle are read. Only the
                // file-only and the database-only combinations lead anywhere; with both flags set
                // or both cleared nothing more happens.
                this.LoadMixEinstellungen();
                // File transfer only: the document is written to the ".eor" path, and the write is
                // skipped when the event has no data.
                if (this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
                {
                    Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData myTaxData = null;
                    if (e != null)
                    {
                        myTaxData = e.Data;
                    }

                    try
                    {
                        if (myTaxData != null)
                        {
                            tmXmlTaxDataService.WriteTmXmlTaxDataTorderel(Context, filename, myTaxData.XmlDocumentTorderel);
                        }
                    }
                    catch (IOException message)
                    {
                        eric_ShowMsgBox(0L, message.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                    }
                }

                // Database transfer only: the case is stored as a TmVerwaltung record plus a blob
                // row holding the XML text.
                if (!this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
                {
                    // Pruefe, ob es fuer die Datenbank vorbereitet werden muss.
                    TmVerwaltungPwParams myPwParams = new TmVerwaltungPwParams();
                    // Inside this branch the expression is always true, so the metadata service is
                    // initialised each time before the lists are built.
                    myPwParams.HasDatabase = !this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                    if (myPwParams.HasDatabase)
                    {
                        // Initialize des MetaData Service fuer die Datenbank
                        var tmService = base.Services.Get<ITmMetaDataService>();
                        // The metadata service is prepared for the three tables the write below
                        // touches: the case table, its PW table and the blob table.
                        IEnumerable<string> tmDbNames = new string[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" };
                        tmService.InitNow(Context.DatabaseInfo, true, tmDbNames);
                    }

                    // Lade die anzuzeigenden Datensaetze in ein Business Object.
                    ITmVerwaltungList anzuzeigendeFaelle = new TmVerwaltungSmartList();
                    // Record and blob are built in two parallel lists; Write receives both and
                    // links them through LfdNr.
                    ITmVerwaltung_BlobList anzuzeigendeFaelleBlob = new TmVerwaltung_BlobList();
                    anzuzeigendeFaelle.Clear();
                    ITmVerwaltung importierterFall = anzuzeigendeFaelle.NewTmVerwaltung();
                    ITmVerwaltung_Blob importierterFallBlob = anzuzeigendeFaelleBlob.NewTmVerwaltung_Blob();
                    // Splitting on both separators keeps the bare file name as the last element:
                    // "C:\Faelle\fall1.eor" gives "fall1.eor".
                    string[] nameAufteilung = filename.Split('\\', '/');

                    // Setze die ganzen Informationen in die TmVerwaltung.
                    TmXmlTaxData myTaxData = null;
                    if (e != null)
                    {
                        myTaxData = e.Data;
                    }
                    // Fills the record from the XML before the key is looked up, so
                    // GetExistingOrNextId can match on the filled fields and the file name set on
                    // the next line.
                    SetImportData(myTaxData, importierterFall);
                    importierterFall.Dateiname = nameAufteilung[nameAufteilung.GetLength(0) - 1];
                    // The record is passed by ref and may come back changed; the returned number
                    // is copied to the blob row so both rows share the same key.
                    importierterFall.LfdNr = this.tmVerwaltungService.GetExistingOrNextId(Context, ref importierterFall);
                    importierterFallBlob.LfdNr = importierterFall.LfdNr;
                    importierterFall.UebermittlungsZaehler = importierterFall.UebermittlungsZaehler;
                    importierterFallBlob.UebermittlungsZaehler = importierterFall.UebermittlungsZaehler;
                   
                    string xml = string.Empty;
                    // Serialises the whole document, declaration included, into a string through
                    // an XmlTextWriter on a StringWriter.
                    using (StringWriter sw = new StringWriter(CultureInfo.CurrentCulture))
                    {
                        XmlTextWriter myWriter = new XmlTextWriter(sw);
                        myTaxData.XmlDocumentTorderel.WriteTo(myWriter);
                        xml = sw.ToString();
                    }

                    // UnicodeEncoding.Default is the inherited static Encoding.Default, not a
                    // UTF-16 encoder, so the stored bytes depend on the platform's default
                    // encoding; the reading side must decode with the same one.
                    var encoding = UnicodeEncoding.Default;
                    importierterFallBlob.XmlBlob = encoding.GetBytes(xml);

                    anzuzeigendeFaelle.Add(importierterFall);
                    anzuzeigendeFaelleBlob.Add(importierterFallBlob);

                    // Alle zu aendernden Datensätze in der Datenbank aktualisieren.
                    try
                    {
                        int result = 0;
                        // Write returns the number of records written; zero means the case was not
                        // stored and the user gets a forced message box.
                        result = tmVerwaltungService.Write(Context, anzuzeigendeFaelle, anzuzeigendeFaelleBlob);
                        
                        // zeige Warnung bei nicht Aendern/Löschen aenderbarer(er) Records an
                        if (result == 0)
                        {
                            eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden.", Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                        }
                    }
                    catch (DBConcurrencyException DBSSEx)
                    {
                        // Concurrency and update errors are only traced at information level; this
                        // handler shows the user no message for them.
                        Tracer.Information(TraceCategories.Default, "SuSaWorkItem.UpdateKontoNotizDB: " + DBSSEx.Message);
                    }
                    catch (UpdateDataIrwException UUEx)
                    {
                        Tracer.Information(TraceCategories.Default, "SuSaWorkItem.UpdateKontoNotizDB: " + UUEx.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Checks event from edit koordinaten 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.String}"/> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.VerschluesselnClicked")]
        public void VerschluesselnClicked(object sender, DataEventArgs<string> e)
        {
            // File name and loaded case come from the shared State, not from the event arguments.
            string filename = (string) State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];

            // Only reacts when this work item raised the event itself; the same topic from any
            // other sender is ignored.
            if (sender == this && !string.IsNullOrEmpty(filename) && filename.Contains(".xml"))
            {
                filename = (filename.Substring(0, filename.Length - 4) + ".eor");
                TmXmlTaxData myTaxData = null;
                // The loaded case is written as it is in State, so edits made to it in memory are
                // what end up in the ".eor" file.
                myTaxData = (TmXmlTaxData)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                try
                {
                    this.tmXmlTaxDataService.WriteTmXmlTaxDataTorderel(Context, filename, myTaxData.XmlDocumentTorderel);
                }
                catch (IOException message)
                {
                    eric_ShowMsgBox(0L, message.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                }
            }
        }
        
        /// <summary>
        /// Checks event from edit koordinaten 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Torderel.Framework.EventModel.DataEventArgs{System.String}"/> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.HelpClicked")]
        public void HelpClicked(object sender, DataEventArgs<string> e)
        {
            // Once the work item has terminated, help requests are ignored.
            if (Status != WorkItemStatus.Terminated)
            {
                // The help action is looked up by name each time; if it is not registered nothing
                // happens.
                IAction helpAction = ActionManager.GetAction("Help.HelpThemes");
                if (helpAction != null)
                {
                    helpAction.Execute();
                }
            }
        }

        /// <summary>
        /// The host's ReadDomFromFile (topic Entschluesseln): the case is read decrypted from the
        /// «.eor» file that WriteDom2File stored for the same name.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.Entschluesseln")]
        public void Entschluesseln(object sender, DataEventArgs<TmXmlTaxData> e)
        {
            // No null checks here: the event must carry data with a file name.
            string filename = e.Data.Filename;
            // Only a name containing ".xml" is converted to ".eor"; any other name is read exactly
            // as given.
            if (filename.Contains(".xml"))
            {
                filename = filename.Substring(0, filename.Length - 4) + ".eor";
            }
            // The result goes back into the event data, so the publisher sees the decrypted
            // document after the event returns; the "as" cast leaves null if the service returns
            // something that is not an XmlDocument.
            e.Data.XmlDocumentTorderel = tmXmlTaxDataService.GetTmXmlTaxDataTorderel(Context, filename) as XmlDocument;
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.EntschluesselnClicked")]
        public void EntschluesselnClicked(object sender, DataEventArgs<string> e)
        {
            // Reverse of VerschluesselnClicked: a loaded ".eor" name from State is turned into the
            // matching ".xml" name.
            string filename = (string) State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];
            // As in VerschluesselnClicked, events from other senders are ignored.
            if (sender == this && !string.IsNullOrEmpty(filename) && filename.Contains(".eor"))
            {
                filename = (filename.Substring(0, filename.Length - 4) + ".xml");
                TmXmlTaxData myTaxData = null;
                myTaxData = (TmXmlTaxData) State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                try
                {
                    // An existing plaintext file with that name is overwritten, and it is written
                    // in the encoding the document declares (XML's UTF-8 where it declares none).
                    XmlDeclaration declaration = myTaxData.XmlDocumentTorderel.FirstChild as XmlDeclaration;
                    StreamWriter sw = new StreamWriter(filename, false, declaration != null && declaration.Encoding.Length > 0 ? Encoding.GetEncoding(declaration.Encoding) : new UTF8Encoding(false));
                    try
                    {
                        // InnerXml of the document is written, which includes the XML declaration
                        // node when one is present.
                        sw.Write(myTaxData.XmlDocumentTorderel.InnerXml);
                        // Close followed by setting the writer to null means the finally block
                        // disposes it only when Write or Close threw.
                        sw.Close();
                        sw = null;
                    }
                    finally
                    {
                        if (sw != null) sw.Dispose();
                    }
                }
                catch (IOException message)
                {
                    eric_ShowMsgBox(0L, message.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                }
            }
        }

        #endregion

        #region Implementations for Action Commands.

        /// <summary>
        /// Erlaubt/verbietet dem Nutzer die Aktivierung des Menüpunktes BerwaLine steuernummer ändern.
        /// </summary>
        /// <param name="actionStatus"></param>
        [ActionStatus("Edit.Steuernummer")]
        public void OnRWTelemodulProSteuernummerStatus(CommandStatusQueryResult actionStatus)
        {
            // The action is offered to the locking manager only when a file is loaded and no tax
            // number was found in it; in every other case it is set inactive.
            if (this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] != null && !this.hasSteuernummer && actionStatus != null)
            {
                // eine XML-Datei ist aktiviert, und beim Aufbau wurde innerhalb der Kundeninfo keine Steuernummer gefunden
                this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
            }
            else
            {
                ActionStatusDefault.SetInactive(actionStatus);
            }
        }
        
        /// <summary>
        /// verbietet dem Nutzer die Aktivierung des Menüpunktes leeren, wenn keine XmlDatei geladen ist.
        /// </summary>
        /// <param name="actionStatus">Action-Status</param>
        [ActionStatus("Torderel.Irw.RWTelemodulPro.User.Reset")]
        public void OnRWTelemodulProResetStatus(CommandStatusQueryResult actionStatus)
        {
            // The "as" cast yields null when State holds no TmXmlTaxData under this key; the
            // condition below checks the same key for null before the case is used.
            var myCase = State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
            // Reset is offered only for a loaded file whose case already has a transfer ticket;
            // the locking manager then makes the final decision.
            if (this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] != null
                && this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] != null
                && myCase.HasTransferticket() && actionStatus != null)
            {
                this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
            }
            else
            {
                ActionStatusDefault.SetInactive(actionStatus);
            }
        }
        
        /// <summary>
        /// Erlaubt/verbietet dem Nutzer die Aktivierung des Menüpunktes mandantennummer ändern.
        /// </summary>
        /// <param name="actionStatus"></param>
        [ActionStatus("Edit.Kundeninfo")]
        public void OnRWTelemodulProMandantennummerStatus(CommandStatusQueryResult actionStatus)
        {
            // Same pattern as the tax number action, but gated on hasMandantennummer.
            if (this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] != null && !this.hasMandantennummer && actionStatus != null)
            {
                this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
            }
            else
            {
                ActionStatusDefault.SetInactive(actionStatus);
            }
        }

        /// <param name="actionStatus">The action status.</param>
        [ActionStatus("Torderel.Irw.RWTelemodulPro.User.Open")]
        public void OnRWTelemodulProOpenStatus(CommandStatusQueryResult actionStatus)
        {
            // Open has no file precondition; whenever a status object is passed, the locking
            // manager decides alone.
            if (actionStatus != null)
            {
                this.useCaseLockingManager.VerfiyLock(actionStatus.CommandName, this.mainContextManager.MainContext, actionStatus);
            }
        }
        #endregion

        #region ActionTarget
        /// <summary>
        /// Importiert die ausgewählten Dateien.
        /// </summary>
        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Import")]
        public void OnRWTelemodulProImport()
        {

            // lade alle datensätze
            BindingList<TMCase> listFaelle = new BindingList<TMCase>();
            // listFaelle stays empty unless files are imported; the finally block below refreshes
            // the display only when it has entries.
            listFaelle.Clear();
            // Set from the folder of the first imported file and passed to
            // TmCaseVerzeichnisClicked at the end.
            string filePath = string.Empty;

            OpenFileDialog dlgFileReportDipl = new OpenFileDialog();
            try
            {
                // The start folder comes from the options kept in State; when they are missing or
                // their source path is empty, the user's documents folder is used.
                OptionenAlle lTmOptionenMix = State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"] as OptionenAlle;
                if (lTmOptionenMix != null)
                {
                    dlgFileReportDipl.InitialDirectory = lTmOptionenMix.OptionenPfade.StrQuelldateienPfad;
                }

                if (string.IsNullOrEmpty(dlgFileReportDipl.InitialDirectory))
                {
                    // aktuelle Benutzerverzeichnis.
                    dlgFileReportDipl.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                // FilterIndex 1 selects the first filter of the resource string.
                dlgFileReportDipl.Filter = Resource.WelcomeWorkItem_OnRWTelemodulProImport_TM_Dateien____eor____eor_XML_Dateien____xml____xml_Alle_Dateien__________;
                dlgFileReportDipl.FilterIndex = 1;
                dlgFileReportDipl.RestoreDirectory = true;
                // Several files can be chosen; each one becomes one record and one blob row.
                dlgFileReportDipl.Multiselect = true;
                if (dlgFileReportDipl.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Setze das Kennzeichen ob das OptionenProgrammGruppe in der Datebank hinterlegt ist
                        TmVerwaltungPwParams myPwParams = new TmVerwaltungPwParams();
                        // Reads the myOptionenAlle field, not the options in State used for the
                        // start folder; unlike ExcelVerschluesselnClicked, LoadMixEinstellungen is
                        // not called first.
                        myPwParams.HasDatabase = !this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                        if (myPwParams.HasDatabase)
                        {
                            // Initialize des MetaData Service fuer die Datenbank
                            var tmService = base.Services.Get<ITmMetaDataService>();
                            IEnumerable<string> tmDbNames = new string[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" };
                            tmService.InitNow(Context.DatabaseInfo, true, tmDbNames);
                        }

                        // Lade die anzuzeigenden Datensaetze in ein Business Object.
                        ITmVerwaltungList anzuzeigendeFaelle = new TmVerwaltungSmartList();
                        ITmVerwaltung_BlobList anzuzeigendeFaelleBlob = new TmVerwaltung_BlobList();
                        anzuzeigendeFaelle.Clear();
                        List<string> listOfImportedFaelle = new List<string>();
                        // Each selected file is read through the service into a new TmXmlTaxData.
                        // A failure on any file jumps to the outer catch, so nothing is written,
                        // no file is moved and listFaelle stays empty.
                        foreach (string filename in dlgFileReportDipl.FileNames)
                        {
                            // Bilde das Objekt das in die Datenbank gespeichert werden muss.
                            string[] nameAufteilung = filename.Split('\\', '/');
                            ITmVerwaltung importierterFall = anzuzeigendeFaelle.NewTmVerwaltung();
                            ITmVerwaltung_Blob importierterFallBlob = anzuzeigendeFaelleBlob.NewTmVerwaltung_Blob();
                            TmXmlTaxData myTaxData = new TmXmlTaxData();
                            // The "as" cast leaves null if the service returns something other
                            // than an XmlDocument.
                            myTaxData.XmlDocumentTorderel = this.tmXmlTaxDataService.GetTmXmlTaxDataTorderel(Context, filename) as XmlDocument;

                            // Setze die ganzen Informationen in die TmVerwaltung.
                            SetImportData(myTaxData, importierterFall);
                            importierterFall.Dateiname = nameAufteilung[nameAufteilung.GetLength(0) - 1];
                            // As in ExcelVerschluesselnClicked, the record is passed by ref and
                            // its key is shared with the blob row.
                            importierterFall.LfdNr = this.tmVerwaltungService.GetExistingOrNextId(Context, ref importierterFall);
                            importierterFallBlob.LfdNr = importierterFall.LfdNr;
                            // SetImportData has just set the counter to 0, unless
                            // GetExistingOrNextId changed the record.
                            importierterFallBlob.UebermittlungsZaehler = importierterFall.UebermittlungsZaehler;
                            
                            string xml = string.Empty;
                            // The writer is disposed in finally only when an exception left it
                            // non-null; on success it is just set to null.
                            StringWriter sw = new StringWriter(CultureInfo.CurrentCulture);
                            try
                            {
                                XmlTextWriter myWriter = new XmlTextWriter(sw);
                                myTaxData.XmlDocumentTorderel.WriteTo(myWriter);
                                xml = sw.ToString();

                                // Encoding.Default reached through UnicodeEncoding, matching the
                                // single-case path so both store bytes the same way.
                                Encoding encoding = UnicodeEncoding.Default;
                                importierterFallBlob.XmlBlob = encoding.GetBytes(xml);

                                // Speicher den Dateinamen in der Gridanzeig zwischen und füge das Objekt in das Objectbinding.
                                importierterFall.Dateiname = nameAufteilung[nameAufteilung.GetLength(0) - 1];
                                // Full paths are collected for the move/delete step and for
                                // building the display list after the write.
                                listOfImportedFaelle.Add(filename);

                                anzuzeigendeFaelle.Add(importierterFall);
                                anzuzeigendeFaelleBlob.Add(importierterFallBlob);

                                sw = null;
                            }
                            finally
                            {
                                if (sw != null) sw.Dispose();
                            }
                        }

                        // Alle angezeigten Datensätze in der Datenbank einfügen.
                        try
                        {
                            int result = 0;
                            // Success requires that every record was written; on any shortfall the
                            // user is warned and no source file is moved or deleted.
                            result = this.tmVerwaltungService.Write(Context, anzuzeigendeFaelle, anzuzeigendeFaelleBlob);
                            if (result != anzuzeigendeFaelle.Count)
                            {
                                // zeige Warnung bei nicht Aendern/Löschen aenderbarer(er) Records an
                                eric_ShowMsgBoxForced(0L, "Fall konnte nicht importiert werden.", Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                            }
                            else
                            {
                                // The current cursor is kept so it can be restored before an error
                                // box is shown.
                                Cursor myCursor = Cursor.Current;
                                // Files are moved or deleted only after every case was written.
                                if (this.myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
                                {
                                    // Errors are handled per file: an IOException shows a message
                                    // and the loop goes on with the next file.
                                    foreach (string filename in listOfImportedFaelle)
                                    {
                                        try
                                        {
                                            // Value 1 moves the file into the backup folder, value
                                            // 2 deletes it; any other value leaves it where it is.
                                            if (this.myOptionenAlle.OptionenPfade.RadioQuelldateien == 1)
                                            {
                                                // Verschiebe die Datei in ein anderes Verzeichnis
                                                string newFileName = this.myOptionenAlle.OptionenPfade.StrSichernNachQuelldateien + "\\" + Path.GetFileName(filename);
                                                // File.Move fails when the target exists, so an
                                                // older copy in the backup folder is removed first.
                                                if (File.Exists(newFileName))
                                                {
                                                    File.Delete(newFileName);
                                                }

                                                File.Move(filename, newFileName);
                                            }

                                            if (this.myOptionenAlle.OptionenPfade.RadioQuelldateien == 2)
                                            {
                                                // Loesche die Datei auf der Platte
                                                File.Delete(filename);
                                            }
                                        }
                                        catch (IOException eIOEx)
                                        {
                                            if (myCursor != null)
                                            {
                                                Cursor.Current = myCursor;
                                            }

                                            eric_ShowMsgBox(0L, eIOEx.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                        }
                                    }
                                }
                            }
                        }
                        catch (DBConcurrencyException DBSSEx)
                        {
                            // Database errors are traced and shown, then processing continues, so
                            // the imported files still appear in the list below.
                            Tracer.Information(TraceCategories.Default, "SuSaWorkItem.UpdateKontoNotizDB: " + DBSSEx.Message);
                            eric_ShowMsgBoxForced(0L, "Fall konnte nicht importiert werden. " + DBSSEx.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                        }
                        catch (UpdateDataIrwException UUEx)
                        {
                            Tracer.Information(TraceCategories.Default, "SuSaWorkItem.UpdateKontoNotizDB: " + UUEx.Message);
                            eric_ShowMsgBoxForced(0L, "Fall konnte nicht importiert werden. " + UUEx.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                        }

                        // Alle zu aendernden Datensätze in der Liste Anzeigen einfuegen.
                        foreach (string filename in listOfImportedFaelle)
                        {
                            TMCase tmCase = new TMCase();
                            string[] nameAufteilung = filename.Split('\\', '/');
                            // Fall is the bare file name, and filePath is the full name minus that
                            // name and its separator: "C:\Faelle\fall1.eor" (19 characters) minus
                            // "fall1.eor" (9) minus 1 gives "C:\Faelle".
                            tmCase.Fall = nameAufteilung[nameAufteilung.GetLength(0) - 1];
                            tmCase.FilenameFull = filename;
                            if (string.IsNullOrEmpty(filePath))
                            {
                                filePath = filename.Substring(0, (tmCase.FilenameFull.Length - tmCase.Fall.Length) - 1);
                            }

                            listFaelle.Add(tmCase);
                        }

                        // Alle versandstati setzen
                        foreach (TMCase myUeberweisung in listFaelle)
                        {
                            // Matches by substring: every record whose Dateiname occurs in the
                            // case's full path passes on its traffic-light status, which
                            // SetImportData set to 1 or null.
                            foreach (ITmVerwaltung importierterFall in anzuzeigendeFaelle)
                            {
                                if (myUeberweisung.FilenameFull.Contains(importierterFall.Dateiname))
                                {
                                    myUeberweisung.VersandstatusAmpel = importierterFall.VersandstatusAmpel;
                                }
                            }
                        }

                        // Refreshes action routes so the status handlers above are asked again
                        // with the new state.
                        ActionManager.UpdateActionTargetRoutes(this);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception during reading or building is shown with the
                        // resource error text plus the exception message.
                        eric_ShowMsgBoxForced(0L, Resource.WelcomeWorkItem_OnRWTelemodulProImport_Fehler__Konnte_Datei_nicht_von_Festplatte_lesen__Original_Fehler__ + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                    }
                }
            }
            finally
            {
                // Disposal and the refresh below run even if the dialog was cancelled or an
                // exception escaped.
                dlgFileReportDipl.Dispose();

                // Anzeige und Berechtigungen aktualisieren, nur wenn liste mehr als 0 hat
                if (this.Status != WorkItemStatus.Terminated && listFaelle.Count != 0)
                {
                    this.canceledKundeninfoFiles.Clear();
                    this.TmCaseVerzeichnisClicked(this, new DataEventArgs<string>(filePath));
                    this.TmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(listFaelle));
                }
            }
        }
        #endregion

        /// <summary>
        /// Event-Handler for Export button in the telemodulWorkspace.
        /// </summary>
        [ActionTarget("Torderel.Irw.RWTelemodulPro.User.Export")]
        public void OnRWTelemodulProExport()
        {
            Tracer.Information(TraceCategories.Default, "RWTelemodulProEntryPointWorkItem: OnTestOverviewPanelTestEntry");
            TmSelectionWorkitem tmSelectionWorkitem = null;
            // The selection work item is fetched from the work item manager, given a reference
            // back to this work item, and run; its CancelClicked flag is read after Run returns.
            tmSelectionWorkitem = (TmSelectionWorkitem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.TmSelectionWorkitem");
            tmSelectionWorkitem.WelcomeWorkitem = this;
            tmSelectionWorkitem.Run();
            if (!tmSelectionWorkitem.CancelClicked)
            {
                // Export only runs when a target folder is chosen; the dialog is disposed in
                // finally either way.
                FolderBrowserDialog folderDlg = new FolderBrowserDialog();
                try
                {
                    DialogResult result = folderDlg.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        string folderPath = folderDlg.SelectedPath;
                        // Exports the case list kept in State; with no list or an empty one,
                        // nothing is written.
                        BindingList<TMCase> listFaelle = State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] as BindingList<TMCase>;
                        if ((listFaelle != null) && (listFaelle.Count > 0))
                        {
                            foreach (TMCase faellen in listFaelle)
                            {
                                // Cases with Id -1 are skipped.
                                if (faellen.Id != -1)
                                {
                                    TmXmlTaxData myTaxData = new TmXmlTaxData();
                                    string dateiname = string.Empty;
                                    // LoadOneCase fills myTaxData and the file name through ref
                                    // parameters.
                                    this.LoadOneCase(faellen, ref myTaxData, ref dateiname);

                                    // The output file keeps the case's Fall name unchanged inside
                                    // the chosen folder, so an existing file with that name is
                                    // replaced.
                                    string result1 = Path.Combine(folderPath, faellen.Fall);

                                    // überschreibt in memory die kundeninfo, wenn nicht im xml kodiert
                                    bool validKundeninfo = !(ValidKundeninfo(myTaxData));
                                    if (validKundeninfo && !(faellen.Berater == (-1)) && !(faellen.Mandant == (-1)) && !(faellen.Jahr == (-1)))
                                    {
                                        // Built invariantly as Berater/Mandant/Jahr; for example
                                        // 1234, 56 and 2023 give "1234/56/2023". This is the same
                                        // format SetImportData splits on import.
                                        string kundeninfo = faellen.Berater.ToString(CultureInfo.InvariantCulture)
                                            + "/"
                                            + faellen.Mandant.ToString(CultureInfo.InvariantCulture)
                                            + "/"
                                            + faellen.Jahr.ToString(CultureInfo.InvariantCulture);
                                        myTaxData.SetKundeninfo(kundeninfo);
                                    }

                                    AesCrypt torderelCrypt = new AesCrypt();
                                    // The document is written through WriteDom2File, the format
                                    // that Entschluesseln reads back.
                                    torderelCrypt.WriteDom2File(result1, myTaxData.XmlDocumentTorderel);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    folderDlg.Dispose();
                }
            }
        }

        #region Helpers
        private static void SetImportData(Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData myTaxData, ITmVerwaltung importierterFall)
        {
            // The registration type enum is stored as its integer value.
            int myAnmeldeTyp = (int)myTaxData.XmlDocumentTorderelAnmeldungstyp;
            importierterFall.AnmeldungsTyp = myAnmeldeTyp;
            // Marked as edited at the local time of import.
            importierterFall.Bearbeitet = System.DateTime.Now;
            // When all four values are present (none is -1), they are used directly. Jahr is
            // WjBegin with its last four digits cut off by integer division, e.g. 12345678 / 10000
            // = 1234.
            if (myTaxData.Berater != -1 && myTaxData.Mandant != -1 && myTaxData.WjBegin != -1 && myTaxData.MdtId != -1)
            {
                importierterFall.Berater = myTaxData.Berater;
                importierterFall.Mandant = myTaxData.Mandant;
                importierterFall.Jahr = (myTaxData.WjBegin / 10000);
                importierterFall.WJ = myTaxData.WjBegin;
                importierterFall.MdtId = myTaxData.MdtId;
            }
            else
            {
                // Fallback: Berater, Mandant and Jahr are parsed from the customer info string in
                // the format "Berater/Mandant/Jahr".
                string kundenInfo = myTaxData.GetKundenInfo();
                string[] shortCase = kundenInfo.Split('/');
                int berater = 0;
                int mandant = 0;
                int jahr = 0;
                // Only an exact three-part string is used: "1234/56/2023" gives 1234, 56 and 2023.
                // A part that does not parse becomes 0, because TryParse sets its out value to 0
                // on failure; with any other number of parts the three fields are left as the
                // record had them.
                if ((shortCase.Length > 0) && (shortCase.Length == 3))
                {
                    int.TryParse(shortCase[0], out berater);
                    int.TryParse(shortCase[1], out mandant);
                    int.TryParse(shortCase[2], out jahr);
                    importierterFall.Berater = berater;
                    importierterFall.Mandant = mandant;
                    importierterFall.Jahr = jahr;
                }

                // WJ and MdtId are set to -1 in this path, since the customer info carries neither
                // value.
                importierterFall.WJ = -1;
                importierterFall.MdtId = -1;
            }

            // Every import starts the transmission counter at 0.
            importierterFall.UebermittlungsZaehler = 0;
            // The correction flag is stored as byte 1 for true and 0 for false.
            importierterFall.Berichtigungskennzeichen = (byte)((myTaxData.GetBerichtigung()) ? 1 : 0);
            decimal betrag = 0;
            // Parsed with the current culture, so under a German culture "1.234,50" gives 1234.50;
            // unparsable text gives 0.
            decimal.TryParse(myTaxData.GetBetrag(), out betrag);
            importierterFall.Betrag = betrag;
            importierterFall.Erstellung = myTaxData.GetDatumErstellung();
            importierterFall.Herkunft = myTaxData.GetHerkunft();
            importierterFall.KundenInfo = myTaxData.GetKundenInfo();
            importierterFall.SteuernummerElster = myTaxData.GetSteuernummer();
            importierterFall.Steuernummer = myTaxData.GetSteuerNr();
            importierterFall.ZeitraumText = myTaxData.GetZeitraumText();
            importierterFall.Versandstatus = myTaxData.GetStatus();
            importierterFall.Transferticket = myTaxData.GetTransferticket();
            importierterFall.ElsterInfo = myTaxData.GetElsterInfo();
            importierterFall.ZeitraumMonat = myTaxData.GetZeitraum();
            importierterFall.ZeitraumJahr = myTaxData.GetJahr();
            importierterFall.NameMandant = myTaxData.GetNameMandant();
            importierterFall.Festschreibestatus = myTaxData.GetFestschreibestatus();
            DateTime? myErstellungszeitpunkt = myTaxData.GetErstellungszeitpunkt();
            // A missing creation time is stored as an empty string, not as null.
            if (myErstellungszeitpunkt == null)
            {
                importierterFall.Erstellungszeitpunkt = string.Empty;
            }
            else
            {
                // Formatted with a fixed pattern and a German culture, day.month.year followed by
                // the 24-hour time with seconds, regardless of the machine's culture.
                CultureInfo culture = new CultureInfo("de-DE");
                string format = "dd.MM.yyyy HH:mm:ss";
                importierterFall.Erstellungszeitpunkt = myErstellungszeitpunkt.Value.ToString(format, culture);
            }

            importierterFall.Datenuebermittlungsart = myTaxData.GetDueArt();
            importierterFall.VersionProgrammtabellen = myTaxData.GetVersionProgrammtabellen();
            // A case with a transfer ticket counts as sent: the traffic light is set to 1 and the
            // transmission date is taken from the creation date. Without a ticket the light stays
            // null.
            if (myTaxData.HasTransferticket())
            {
                importierterFall.VersandstatusAmpel = 1;
                importierterFall.Uebermittelt = myTaxData.GetDatumErstellung();
            }
            else
            {
                importierterFall.VersandstatusAmpel = null;
            }
        }
        #endregion
    }
}
