/*
 * Handles the preview, check, close and Ctrl+F12 events of the welcome work item for ELSTER
 * filings made through the ERiC component. Preview and Check both rebuild the option mix
 * (LoadMixEinstellungen), get a public key from a certificate handle (EricCreateTKeyErsatz), and
 * wrap the loaded tax data in a transfer header that is then validated (ValidiereTmXmlTaxData).
 * After a valid check, Preview renders a PDF or RTF protocol and opens it in a new smart part.
 * Data moves between these steps through the work item's State dictionary (tax data, file name,
 * option mix, test marker, refresh flag) and the fields myOptionenAlle, isInPreview and
 * myERiCClassClass. LoadMixEinstellungen must run before anything reads myOptionenAlle, and
 * bERiCLoaded must be true before any ERiC call.
 */
using System;
using Torderel.Framework;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using System.ComponentModel;
using System.Globalization;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Workspaces;
using System.Data;
using System.Xml;
using System.IO;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using System.Xml.Serialization;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using System.Xml.Xsl;
using Torderel.Interop.ERiCCom;
using System.Threading;
using System.Runtime.InteropServices;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Framework.PresentationModel;
using Timer = System.Timers.Timer;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
        public partial class WelcomeWorkItem : WorkItemBase
        {
            /// <summary>
            /// Event handler for action In_Preview.
            /// </summary>

            #region RWTelemodulPro.Common.Interface.EventConstants Events


            #region UI events
                [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PreviewClicked")]
                public void OnPreviewClicked(object sender, DataEventArgs<string> e)
                {
                    bool isMessageValid = false;
                    // Set before anything else so that ValidiereTmXmlTaxData, reached further
                    // down, skips its year-stop check while a preview is built; the finally block
                    // and the last statement of the method both clear it again.
                    this.isInPreview = true;
                    // Only acts when this work item raised the event itself; any other sender
                    // falls straight through to the final reset of isInPreview.
                    if (sender == this)
                    {
                        // CheckKundeninfo must pass before ERiC is touched; if it fails nothing
                        // else runs.
                        if (CheckKundeninfo())
                        {
                            // The current cursor is kept so the exit paths and the finally block
                            // can put it back after the wait cursor.
                            Cursor currentCursor = Cursor.Current;

                            try
                            {
                                if (currentCursor != null)
                                    Cursor.Current = Cursors.WaitCursor;
                                // The ERiC libraries are loaded on each preview; bERiCLoaded then
                                // chooses between the main path and the call to
                                // InstallierenSieDieSendekomponente below.
                                string ericdir = this.GetEricDir();
                                LoadERiCDlls(ericdir);
                                if (bERiCLoaded)
                                {
                                    TmXmlTaxData xmlTaxData = null;
                                    // The loaded tax data and its source file name are read from
                                    // State under the StateDataLoaded and Filename keys.
                                    xmlTaxData = (Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                                    {
                                        xmlTaxData = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] as TmXmlTaxData;
                                        string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];
                                        // Clearing myOptionenAlle first means LoadMixEinstellungen
                                        // compares the day-file test marker with its default
                                        // "000000000" rather than with the previous options. As a
                                        // result, a day-file marker is kept only if it is one of
                                        // the two special values; any other day-file value is
                                        // replaced by the default.
                                        myOptionenAlle = null;
                                        this.LoadMixEinstellungen();
                                        // Without a file name nothing is built, and the method
                                        // leaves through the return that follows this block.
                                        if (!String.IsNullOrEmpty(filename))
                                        {
                                            // Example: C:\Daten\fall.eor splits to fall.eor, loses
                                            // its last four characters to give fall, and becomes
                                            // fall_Preview.pdf, or fall_gesendet.pdf once the tax
                                            // data carries a stored PDF. The result is placed
                                            // under the temp directory.
                                            string[] names = filename.Split(new char[] { '\\', '/' });
                                            string pdfname = names[names.GetLength(0) - 1];
                                            pdfname = pdfname.Substring(0, pdfname.Length - 4);
                                            if (xmlTaxData.PdfBlob == null)
                                                pdfname += "_Preview.pdf";

                                            if (xmlTaxData.PdfBlob != null)
                                                pdfname += "_gesendet.pdf";

                                            pdfname = Path.Combine(GetTempDir(), pdfname);

                                            // A PDF path already listed in openedPDFFiles is not
                                            // built again; the method returns without further
                                            // work.
                                            if (openedPDFFiles.IndexOf(pdfname) == -1)
                                            {		// that pdf not excist allready
                                                string privateKey = String.Empty;
                                                string publicKey = String.Empty;
                                                string message = String.Empty;
                                                // Gets the public key that goes into the transfer
                                                // header; the status code is passed on to
                                                // ValidiereTmXmlTaxData, which may overwrite it with
                                                // the status of building the header.
                                                int imyret = this.EricCreateTKeyErsatz(ref privateKey, ref publicKey, ref message);

                                                string szSign = String.Empty;
                                                string erh = String.Empty;
                                                // Value 2 of RadioUebermittlungsVerfahrenNeu selects
                                                // "send-Auth" and every other value selects
                                                // "send-NoSig"; the string is passed on as the
                                                // signature mode of the transfer header.
                                                if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
                                                {
                                                    szSign = "send-Auth";
                                                }
                                                else
                                                {
                                                    szSign = "send-NoSig";
                                                }
                                                if (xmlTaxData != null)
                                                {
                                                    // Validation builds the transfer header into erh,
                                                    // which both protocol paths below need;
                                                    // zertifikatWanted is false for a preview.
                                                    long ret = this.ValidiereTmXmlTaxData(publicKey, ref message, ref imyret, szSign, ref erh, xmlTaxData, false);
                                                    if (ret == 0)
                                                        isMessageValid = true;

                                                    // On failure, OnCheckData decides which text is
                                                    // shown: its own messages when it reports a problem,
                                                    // otherwise the ERiC message returned by validation.
                                                    if (ret != 0)
                                                    {
                                                        string meldungen = String.Empty;
                                                        if (!OnCheckData(xmlTaxData, ref meldungen, this.hasSteuernummer))
                                                        {
                                                            this.eric_ShowMsgBoxForced(ret, meldungen, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                                        }
                                                        else
                                                        {
                                                            this.eric_ShowMsgBoxForced(ret, message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                                        }
                                                    }
                                                    // Only a valid message gets a protocol.
                                                    // RadioUebermittlungsProtokollNeu picks the PDF path
                                                    // for 1 and the RTF path for 2; any other value
                                                    // shows nothing.
                                                    if (isMessageValid)
                                                    {
                                                        if (myOptionenAlle != null)
                                                            if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 1)
                                                            {
                                                                // Without a stored PDF, ERiC renders the preview PDF
                                                                // from the header in erh directly into pdfname.
                                                                if (xmlTaxData.PdfBlob == null)
                                                                {
                                                                    int artDerAufbereitung = 32;// 2 ^5 (0 Button / 1 Preview / PDF / Drucken)

                                                                    // The encryption parameters are passed in their
                                                                    // default, empty state.
                                                                    tm_verschluesselungs_parameter_t krypto_parameter = new tm_verschluesselungs_parameter_t();
                                                                    tm_druck_parameter_t druck_parameter = this.holeDruckeinstellungen();
                                                                    // The user's print settings are taken over and then
                                                                    // set to version 2, simplex and preview mode, with
                                                                    // the target file set, so the output lands at the
                                                                    // path the PDF view opens.
                                                                    druck_parameter.version = 2;
                                                                    druck_parameter.duplexDruck = 0;
                                                                    druck_parameter.pdfName = pdfname;
                                                                    druck_parameter.vorschau = 1;

                                                                    tm_fehler_t gfehler = new tm_fehler_t();
                                                                    string vorgangMeldung = null;

                                                                    try
                                                                    {
                                                                        // The data type version passed to ERiC is derived
                                                                        // from the tax data by GetDatenartVersion.
                                                                        string DatenartVersion = GetDatenartVersion(xmlTaxData);
                                                                        myERiCClassClass.EricBearbeiteVorgang(erh, DatenartVersion, artDerAufbereitung, ref vorgangMeldung, ref druck_parameter, ref krypto_parameter, ref gfehler);
                                                                        // A non-zero error code is turned into text with a
                                                                        // buffer length of 100; whichever code it is, the
                                                                        // text ends up in vorgangMeldung.
                                                                        if (gfehler.kode != 0)
                                                                        {
                                                                            string sVersionInfo = string.Empty;
                                                                            int ipufferLaenge = 100;
                                                                            myERiCClassClass.EricHoleFehlerText(gfehler.kode, ref sVersionInfo, ref ipufferLaenge);
                                                                            if (gfehler.kode == (int)ElsterCheckReturncodes.ERIC_GLOBAL_PRUEF_FEHLER)
                                                                            {
                                                                                vorgangMeldung = sVersionInfo;
                                                                            }
                                                                            else
                                                                            {
                                                                                vorgangMeldung = sVersionInfo;
                                                                            }
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                        // Any exception from ERiC ends the preview at once;
                                                                        // the finally block still restores the cursor and
                                                                        // clears isInPreview.
                                                                        return;
                                                                    }
                                                                }

                                                                // A stored PDF from an earlier transmission is
                                                                // written out as it is, replacing any file with the
                                                                // same name.
                                                                if (xmlTaxData.PdfBlob != null)
                                                                {
                                                                    try
                                                                    {
                                                                        Encoding Codierung = Encoding.GetEncoding(28591);
                                                                        using (StreamWriter fs = new StreamWriter(pdfname, false, Codierung))
                                                                        {
                                                                            // Each byte is widened to a char one to one, and the
                                                                            // writer gives it back unchanged through Latin-1.
                                                                            char[] temp = new char[xmlTaxData.PdfBlob.Length];
                                                                            for (int i = 0; i < xmlTaxData.PdfBlob.Length; i++)
                                                                                temp[i] = (char)xmlTaxData.PdfBlob[i];
                                                                            fs.Write(temp, 0, xmlTaxData.PdfBlob.Length);
                                                                            fs.Flush();
                                                                            fs.Close();
                                                                        }
                                                                    }
                                                                    catch (Exception writeex)
                                                                    {
                                                                        // A write failure is only logged to the console; the
                                                                        // view below is still created, but it opens the file
                                                                        // only if the file exists.
                                                                        if (currentCursor != null)
                                                                            Cursor.Current = currentCursor;
                                                                        System.Console.WriteLine(Resource.WelcomeWorkItem_OnPreviewClicked_The_file_could_not_be_written_);
                                                                        System.Console.WriteLine(writeex.Message);
                                                                    }
                                                                }


                                                                // Each preview gets a new smart part whose id is a
                                                                // fresh GUID, so repeated previews do not collide.
                                                                ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmPdfView", this);
                                                                IPdfView pdfView = ((IWindow)smartPart).PlatformObject as IPdfView;
                                                                IJobDefinition jobDefinition = new JobDefinition();
                                                                jobDefinition.Filename = pdfname;
                                                                // The PDF view opens the protocol of a transmission job (Uebermittlung).
                                                                jobDefinition.Job = JobTypes.Uebermittlung;
                                                                // If the platform object of the smart part is not an
                                                                // IPdfView, nothing is shown.
                                                                if (pdfView != null)
                                                                {
                                                                    pdfView.JobDefinition = jobDefinition;
                                                                    // The view is executed, shown and added to
                                                                    // openedPDFViews only if the PDF exists; otherwise
                                                                    // the smart part is created but never shown.
                                                                    if (File.Exists(jobDefinition.Filename))
                                                                    {
                                                                        pdfView.Execute();
                                                                        workspace.Show(smartPart);
                                                                        openedPDFViews.Add(pdfView);
                                                                    }
                                                                }
                                                            }

                                                        if (myOptionenAlle != null)
                                                            if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 2)
                                                            {
                                                                string rElsterRTF = string.Empty;
                                                                // PrintElsterFormat renders the header in erh into
                                                                // RTF text; an empty result skips the whole RTF
                                                                // path.
                                                                this.PrintElsterFormat(ref xmlTaxData, ref erh, ref myOptionenAlle, ref rElsterRTF);
                                                                if (rElsterRTF.Length > 0)
                                                                {
                                                                    string exception = string.Empty;
                                                                    // The print manager is started before the view
                                                                    // receives it through the job definition.
                                                                    this.printManager.StartManager();

                                                                    string filenameOut = string.Empty;
                                                                    names = filename.Split(new char[] { '\\', '/' });
                                                                    string rtfname = names[names.GetLength(0) - 1];
                                                                    rtfname = rtfname.Substring(0, rtfname.Length - 4);
                                                                    // Without a stored RTF, FlushRtf writes the rendered
                                                                    // text to the temp directory as name_Preview.rtf and
                                                                    // returns that path in filenameOut.
                                                                    if (xmlTaxData.RtfBlob == null)
                                                                    {
                                                                        rtfname += "_Preview.rtf";
                                                                        this.FlushRtf(ref rElsterRTF, ref filename, ref filenameOut, true);
                                                                    }

                                                                    // A stored RTF is written byte by byte through
                                                                    // Latin-1, the same way as the PDF above; on success
                                                                    // its name becomes the file the view opens.
                                                                    if (xmlTaxData.RtfBlob != null)
                                                                    {
                                                                        rtfname += "_gesendet.rtf";

                                                                        // flush. overwrite allways

                                                                        try
                                                                        {
                                                                            Encoding Codierung = Encoding.GetEncoding(28591);
                                                                            using (StreamWriter fs = new StreamWriter(rtfname, false, Codierung))
                                                                            {
                                                                                char[] temp = new char[xmlTaxData.RtfBlob.Length];
                                                                                for (int i = 0; i < xmlTaxData.RtfBlob.Length; i++)
                                                                                    temp[i] = (char)xmlTaxData.RtfBlob[i];
                                                                                fs.Write(temp, 0, xmlTaxData.RtfBlob.Length);
                                                                                fs.Flush();
                                                                                fs.Close();
                                                                            }
                                                                            filenameOut = rtfname;
                                                                        }
                                                                        catch (Exception writeex)
                                                                        {
                                                                            // On a write failure filenameOut stays empty, and
                                                                            // only the console receives the error.
                                                                            System.Console.WriteLine(Resource.WelcomeWorkItem_OnPreviewClicked_The_file_could_not_be_written_);
                                                                            System.Console.WriteLine(writeex.Message);
                                                                        }
                                                                    }
                                                                    ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmRtfView", this);
                                                                    IRtfView rtfView = ((IWindow)smartPart).PlatformObject as IRtfView;
                                                                    // The RTF view is docked to fill its window, and the
                                                                    // handle of that window is passed to it in the job
                                                                    // definition.
                                                                    UserControl control = ((IWindow)smartPart).PlatformObject as UserControl;
                                                                    control.Dock = DockStyle.Fill;

                                                                    IJobDefinition jobDefinition = new JobDefinition();
                                                                    jobDefinition.Filename = filenameOut;
                                                                    // The RTF view shows the file of a preview job (Vorschau).
                                                                    jobDefinition.Job = JobTypes.Vorschau;
                                                                    jobDefinition.PrintManager = this.printManager; ;
                                                                    // MeldungenAusgeben derives from the options whether
                                                                    // messages are shown, and the job receives the same
                                                                    // flag.
                                                                    jobDefinition.MeldungenAusgeben = this.MeldungenAusgeben(ref myOptionenAlle);
                                                                    jobDefinition.Handle = control.Handle;
                                                                    // The filing type is passed to the view as its
                                                                    // integer value.
                                                                    jobDefinition.Anmeldungstyp = (int)xmlTaxData.XmlDocumentTorderelAnmeldungstyp;
                                                                    rtfView.JobDefinition = jobDefinition;
                                                                    // Execute reports problems through the exception
                                                                    // string instead of throwing; a non-empty text is
                                                                    // shown only when messages are enabled.
                                                                    rtfView.Execute(ref exception);
                                                                    workspace.Show(smartPart);
                                                                    if (this.MeldungenAusgeben(ref myOptionenAlle) && exception.Length > 0)
                                                                    {
                                                                        // The cursor is restored before the message box
                                                                        // opens, so the wait cursor is not shown over it.
                                                                        if (currentCursor != null)
                                                                            Cursor.Current = currentCursor;

                                                                        eric_ShowMsgBox(ret, exception, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                                                    }
                                                                }

                                                            }
                                                    }
                                                }
                                                // The preview path returns here after either
                                                // protocol, and also after a failed validation.
                                                return;
                                            }

                                        }

                                    }
                                    // Reached when there is no file name or the PDF was already
                                    // open; nothing more is done.
                                    return;
                                }

                                // When ERiC could not be loaded, the cursor is restored first and
                                // InstallierenSieDieSendekomponente is called after it.
                                if (!bERiCLoaded)
                                {
                                    if (currentCursor != null)
                                        Cursor.Current = currentCursor;

                                    InstallierenSieDieSendekomponente();
                                }
                            }
                            finally
                            {
                                if (currentCursor != null)
                                    Cursor.Current = currentCursor;

                                this.isInPreview = false;
                            }
                        }
                    }
                    // Clears the flag on the paths that never enter the try block: another sender,
                    // or a failed CheckKundeninfo.
                    this.isInPreview = false;
                }

                /// <summary>
                /// Produces the public key for the transfer header and returns an ERiC status code,
                /// 0 on success. If there is no PSE folder in the temp directory, it first creates
                /// a key there. While sending, it asks GetZertifikat for a certificate handle; if
                /// no handle results, it falls back to a handle for the PSE folder. Finally it
                /// reads the public key from whichever handle is set. privateKey and message are
                /// not written.
                /// </summary>
                private int EricCreateTKeyErsatz(ref string privateKey, ref string publicKey, ref string message)
                {
                    string sKeyPath = GetTempDir();
                    string sPseDir = Path.Combine(GetTempDir(), "PSE");

                    int imyret = 0;

                    // When the PSE folder is missing, a key is created with fixed certificate
                    // details and PIN; when the folder exists this step is skipped and the status
                    // stays 0.
                    if (!Directory.Exists(sPseDir))
                    {    // do create keys
                        tm_zertifikat_parameter_t krypto_parameter = new tm_zertifikat_parameter_t();
                        krypto_parameter.abteilung = "E1";
                        krypto_parameter.adresse = "Musterstr. 1";
                        krypto_parameter.beschreibung = "Telemodul DÜ Transferzertifikat";
                        krypto_parameter.email = "info@torderel.example";
                        krypto_parameter.land = "Deutschland";
                        krypto_parameter.name = "TORDEREL eG";
                        krypto_parameter.organisation = "TORDEREL eG";
                        krypto_parameter.Ort = "D-00000 Musterstadt";
                        krypto_parameter.version = 1;
                        imyret = myERiCClassClass.EricCreateKey("PIN_PLACEHOLDER", sKeyPath, ref krypto_parameter);
                    }
                    tm_verschluesselungs_parameter_t krypto_parameter_global = new tm_verschluesselungs_parameter_t();
                    // A handle of -1 means no certificate handle yet; the checks below compare
                    // against this value.
                    krypto_parameter_global.zertfikatHandle = (IntPtr)(-1);

                    // Sollte nur passieren, wenn es wirklich etwas zu senden gibt (!einzelUebertragung
                    string sCertPath = string.Empty;

                    // The user's certificate is looked up only when m_IsSending is true; otherwise
                    // the handle stays at -1, and the status stays as the key step left it.
                    if (m_IsSending)
                    {
                        imyret = (int)this.GetZertifikat(ref krypto_parameter_global, ref myOptionenAlle, ref sCertPath);
                    }

                    // Falls back to the PSE folder only when no handle was obtained and the last
                    // status is 0.
                    if (krypto_parameter_global.zertfikatHandle == ((IntPtr)(-1)) && imyret == 0)
                    {
                        // occurst only on developing phase
                        string sTCPath = sPseDir;
                        int cByteCount = 0;
                        IntPtr cP_Handle = IntPtr.Zero;
                        imyret = myERiCClassClass.EricGetHandleToCertificate(sTCPath, ref cByteCount, ref cP_Handle);

                        if (imyret == 0)
                        {
                            // m_ZertifikatArray treats slots holding -1 as free; the loop looks
                            // for the first such slot, stopping at 1000, and the new handle is
                            // stored there.
                            int count = 0;
                            while (m_ZertifikatArray[count] != ((IntPtr)(-1)) && count < 1000)
                            {
                                count++;
                            }
                            m_ZertifikatArray[count] = cP_Handle;
                            krypto_parameter_global.zertfikatHandle = cP_Handle;
                            krypto_parameter_global.pin = "PIN_PLACEHOLDER";
                        }
                    }

                    // The public key is read only when the last status is 0; otherwise that status
                    // is returned and publicKey keeps its input.
                    if (imyret == 0)
                    {
                        imyret = myERiCClassClass.EricGetPublicKey(ref krypto_parameter_global, ref publicKey);
                    }
                    return imyret;
                }

                /// <summary>
                /// Copies the Nutzdatenblock from the XML in ElsterXML into the DatenTeil of the
                /// XML in rueckgabePuffer, and returns the merged document through ElsterXML.
                /// Returns true on success. Any exception, such as unparsable XML or a missing
                /// DatenTeil, is logged to the console and gives false.
                /// </summary>
                private bool MischeRawDataUndErgebnis(string rueckgabePuffer, ref string ElsterXML)
                {
                    XmlDocument result = new XmlDocument();
                    XmlDocument source = new XmlDocument();

                    bool doReturn = false;
                    try
                    {
                        result.LoadXml(rueckgabePuffer);
                        source.LoadXml(ElsterXML);

                        XmlNode oSourceDatenTeil; // Protokoll
                        XmlNode oSourceNutzdatenblock; // Protokoll
                        XmlNode oResultDatenTeil; // Ergebnis
                        XmlNode oDummyNode; // Ergebnis-Knoten der mit Protokoll-Knoten ersetzt wird

                        oSourceDatenTeil = source.SelectSingleNode("//*[local-name() = 'DatenTeil']");
                        // The '//' path is evaluated from the document root even though it is
                        // called on DatenTeil, so it takes the first Nutzdatenblock anywhere in
                        // the source.
                        oSourceNutzdatenblock = oSourceDatenTeil.SelectSingleNode("//*[local-name() = 'Nutzdatenblock']");

                        oResultDatenTeil = result.SelectSingleNode("//*[local-name() = 'DatenTeil']");
                        // ImportNode makes a deep copy owned by the result document; appending a
                        // node that belongs to the other document directly would throw.
                        oDummyNode = result.ImportNode(oSourceNutzdatenblock, true);
                        oResultDatenTeil.AppendChild(oDummyNode);

                        // ElsterXML is cleared only after the merge has succeeded, so a parse or
                        // lookup failure leaves the caller's text unchanged.
                        ElsterXML = string.Empty;

                        using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.CurrentCulture))
                        {
                            XmlTextWriter xtw = new XmlTextWriter(sw);
                            result.WriteTo(xtw);
                            ElsterXML = sw.ToString();
                        }

                        doReturn = true;
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(Resource.WelcomeWorkItem_GetZertifikat_Thread_A___0_, ex.Message);
                    }
                    return doReturn;
                }

                /// <summary>
                /// Rebuilds myOptionenAlle from the program settings and the environment, then
                /// decides which test marker it carries, and publishes both the marker and the
                /// options in State.
                /// </summary>
                private void LoadMixEinstellungen()
                {
                    // Zunächst den gesuchten Wert bestimmen: 
                    // Wenn im Tagesdatenfile was steht, dann das. Wenn nichts vorhanden ist, dann den aktuellen Wert verwenden. 
                    // Egal, ob dieser aus der IRW-Config kommt oder aus einer Überschreibung seitens der UI (in die ja auch der Default-Wert reingetankt wurde).
                    string tdfTestMerker = this.ReadTestMerkerFromTdfDii();

                    // Im DII is rausgekommen, wir sollten den Merker der letzten Ansicht nehmen. Außer die globale Testmarkerverwaltung
                    // hat grad einen anderen Wert reingesteckt.
                    string stateTestMerker = "000000000";
                    // The current marker has to be read before myOptionenAlle is replaced below;
                    // when there are no options yet, the default is kept.
                    if (myOptionenAlle != null)
                    {
                        stateTestMerker = myOptionenAlle.OptionenVerfahren.StrTestmerker;
                    }

                    // Example: with current marker 000000000 and day-file marker 700000004, the
                    // day-file value wins; a day-file value of 123 is ignored and 000000000 is
                    // kept.
                    if (tdfTestMerker != stateTestMerker)
                    {
                        if ((tdfTestMerker == "700000004") || (tdfTestMerker == "300000002"))
                        {
                            stateTestMerker = tdfTestMerker;
                        }
                    }

                    // A fresh options object replaces the old one, so in-memory changes to the
                    // previous object are lost except for the test marker carried over.
                    myOptionenAlle = new OptionenAlle(this.programmEinstellungenService);
                    myOptionenAlle.LoadMixEinstellungen(tmEnvironmentService);

                    // Aber nun noch prüfen ob nicht evtl die State(!) Einstellung geändert wurde
                    myOptionenAlle.OptionenVerfahren.StrTestmerker = stateTestMerker;

                    // Schreibe Wert noch in State zurück
                    this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"] = stateTestMerker;

                    // Nun den Mix in den State zurückschreiben, damit er auch im bzw. vor dem Senden bekannt ist.
                    this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmOptionenMix"] = myOptionenAlle;


                }

                /// <summary>
                /// Writes the RTF text to the temp directory, naming the file after the source file
                /// with its last four characters replaced by _Preview.rtf or _Gesendet.rtf, and
                /// returns that path in filenameOut. filename itself is not changed.
                /// </summary>
                private void FlushRtf(ref string rElsterRTF, ref string filename, ref string filenameOut, bool doPreview)
                {
                    string ptw = string.Empty;

                    string[] names = filename.Split(new char[] { '\\', '/' });
                    ptw = names[names.GetLength(0) - 1];
                    ptw = ptw.Substring(0, ptw.Length - 4);
                    if (doPreview)
                    {
                        ptw += "_Preview.rtf";
                    }
                    else
                    {
                        ptw += "_Gesendet.rtf";
                    }

                    ptw = Path.Combine(GetTempDir(), ptw);
                    // filenameOut is set before writing, so the caller gets the path even when the
                    // write fails.
                    filenameOut = ptw;

                    // Encoding.Default, the platform default encoding, is used here instead of the
                    // Latin-1 of the blob writers.
                    Encoding Codierung = Encoding.Default;

                    using (StreamWriter Ausgabe = new StreamWriter(filenameOut, false, Codierung))
                    {
                        // Only the write is inside the try block: an IOException is reported as a
                        // lack of disk space, while a failure to open the file, or any other
                        // exception, goes to the caller.
                        try
                        {
                            Ausgabe.WriteLine(rElsterRTF);
                            Ausgabe.Close();
                        }
                        catch (IOException)
                        {
                            MessageBoxIcon mbi = MessageBoxIcon.Hand;
                            MessageBoxButtons mbb = MessageBoxButtons.OK;
                            mbi = MessageBoxIcon.Asterisk;
                            System.Windows.Forms.MessageBox.Show("Es steht nicht genug Speicherplatz auf dem Datenträger zur Verfügung.", "TM DÜ Rechnungswesen", mbb, mbi);
                        }
                    }
                }

                /// <summary>
                /// Runs the registered ending action unless the work item has already terminated;
                /// if no action with that id is registered, nothing happens.
                /// </summary>
                [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CloseClicked")]
                public void OnCloseClicked(object sender, DataEventArgs<string> e)
                {
                    if (this.Status != WorkItemStatus.Terminated)
                    {
                        IAction action = this.ActionManager.GetAction("Torderel.Irw.Fibu.Bestand.Beenden");
                        if (action != null)
                        {
                            action.Execute();
                        }
                    }
                }

                /// <summary>
                /// Runs a test transmission of one fixed file from the data directory. It forces
                /// file transfer on and database transfer off and sets a fixed test marker. It then
                /// hands a one-case list to listeners through launcher events and starts the run
                /// with OnExtendedButtonOkClicked. Afterwards it restores the three settings and
                /// sends an empty case list.
                /// </summary>
                [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CtrlF12Clicked")]
                public void OnCtrlF12Clicked(object sender, DataEventArgs<string> e)
                {
                    if (this.Status != WorkItemStatus.Terminated)
                    {
                        // Reloads the options so that the originals saved below are the current
                        // settings.
                        LoadMixEinstellungen();

                        bool bCheckOrig, bCheckTraDB;
                        string testMerkerOrig;
                        // The three settings that the test run overrides are saved here so they
                        // can be put back afterwards.
                        bCheckOrig = myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei;
                        bCheckTraDB = myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                        testMerkerOrig = myOptionenAlle.OptionenVerfahren.StrTestmerker;

                        myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei = true;
                        myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank = false;
                        myOptionenAlle.OptionenVerfahren.StrTestmerker = "700000004";
                        // The test marker is written to State as well, matching what
                        // LoadMixEinstellungen publishes.
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"] = myOptionenAlle.OptionenVerfahren.StrTestmerker;

                        // The test file name is fixed and resolved under GetDataDir; the file is
                        // not checked for existence here.
                        string dateiName = Path.Combine(this.GetDataDir(), "919810010184_Df_SoVZ_kompr.eor");

                        string[] files = new string[1] { dateiName.ToString() };

                        BindingList<TMCase> cases = new BindingList<TMCase>();
                        cases.Clear();
                        string directory = string.Empty;

                        //TMCase.Fall ist Dateiname de.eor
                        //TMCase.FilenameFull ist voller Dateipfad

                        foreach (string file in files)
                        {
                            string[] names = file.Split(new char[] { '\\', '/' });

                            TMCase tmCase = new TMCase();
                            tmCase.Fall = names[names.GetLength(0) - 1];
                            tmCase.FilenameFull = file;
                            if (string.IsNullOrEmpty(directory))
                            {
                                // directory is the full path minus the file name and one
                                // separator; D:\Daten\x.eor gives D:\Daten. Only the first file
                                // sets it.
                                directory = file.Substring(0, tmCase.FilenameFull.Length - tmCase.Fall.Length - 1);
                            }
                            cases.Add(tmCase);
                        }

                        // The list of canceled files is emptied first, then the directory event is
                        // raised before the list event.
                        canceledKundeninfoFiles.Clear();
                        Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.RaiseTmCaseVerzeichnisClicked(this, new DataEventArgs<string>(directory));
                        Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.RaiseTmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(cases));

                        //Starte Aktualisierung der gesams Datenansicht durch den ListenView
                        object oRefresh = this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                        // TmRefresh is seeded with true if absent, so the bool casts below cannot
                        // fail; every later write flips the value, and four such flips follow in
                        // this method.
                        if (oRefresh == null)
                            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                        //Schließe alle Ginzelansichten
                        TmProgressInfo tpi = new TmProgressInfo();
                        // A progress info at position 0 of 1 is put into State under
                        // TmCloseProgressDialog before the run.
                        tpi.Pos = 0;
                        tpi.Max = 1;
                        tpi.Visible = true;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmCloseProgressDialog"] = tpi;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];

                        // The run itself uses the same handler as the OK button, called with this
                        // work item as sender.
                        OnExtendedButtonOkClicked(this, new EventArgs());

                        eric_EricCloseProgressDialog();
                        //Stopt Aktualisierung der gesams Datenansicht durch den ListenView
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];

                        // The saved originals are restored and published to State again.
                        myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei = bCheckOrig;
                        myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank = bCheckTraDB;
                        myOptionenAlle.OptionenVerfahren.StrTestmerker = testMerkerOrig;
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmTestmerker"] = myOptionenAlle.OptionenVerfahren.StrTestmerker;
                        // The case list is emptied and both events are raised again with the same
                        // directory, so listeners receive an empty list.
                        files[0] = string.Empty;
                        cases.Clear();
                        canceledKundeninfoFiles.Clear();
                        Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.RaiseTmCaseVerzeichnisClicked(this, new DataEventArgs<string>(directory));
                        Torderel.Irw.Application.RWTelemodulPro.Launcher.Events.RaiseTmCaseListClicked(this, new DataEventArgs<BindingList<TMCase>>(cases));
                        this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !(bool)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"];
                    }
                }

                /// <summary>
                /// Validates the loaded tax data without building a protocol and reports success in
                /// a message box. Failures are reported inside ValidiereTmXmlTaxData when messages
                /// are enabled. If the ERiC libraries are not loaded, it calls
                /// InstallierenSieDieSendekomponente instead.
                /// </summary>
                [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckClicked")]
                public void OnCheckClicked(object sender, DataEventArgs<string> e)
                {
                    // Unlike preview, this handler does not load the ERiC libraries; it depends on
                    // an earlier load having set bERiCLoaded.
                    if (bERiCLoaded)
                    {
                        string filename = (string)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"];
                        einzelUebertragung = true;
                        // As in preview, clearing the options first makes LoadMixEinstellungen
                        // start from the default test marker.
                        myOptionenAlle = null;
                        this.LoadMixEinstellungen();
                        if (!String.IsNullOrEmpty(filename))
                        {
                            string[] names = filename.Split(new char[] { '\\', '/' });
                            string pdfname = names[names.GetLength(0) - 1];
                            pdfname = pdfname.Substring(0, pdfname.Length - 4);
                            pdfname += "_Preview.pdf";
                            pdfname = Path.Combine(GetTempDir(), pdfname);

                            string privateKey = String.Empty;
                            string publicKey = String.Empty;
                            string message = String.Empty;

                            int imyret = 0;

                            imyret = this.EricCreateTKeyErsatz(ref privateKey, ref publicKey, ref message);

                            string szSign = string.Empty;
                            string erh = String.Empty;

                            // Same choice as in preview: value 2 selects "send-Auth", every other
                            // value "send-NoSig".
                            if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
                            {
                                szSign = "send-Auth";
                            }
                            else
                            {
                                szSign = "send-NoSig";
                            }

                            TmXmlTaxData xmlTaxData = null;
                            xmlTaxData = (Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
                            if (xmlTaxData != null)
                            {
                                // zertifikatWanted is true here, and unless isInPreview is set,
                                // the JahrStop year check also applies, so a check can fail where
                                // a preview passes.
                                long ret = this.ValidiereTmXmlTaxData(publicKey, ref message, ref imyret, szSign, ref erh, xmlTaxData, true);
                                if (ret == 0)
                                {
                                    // Non-zero results are not reported here;
                                    // ValidiereTmXmlTaxData has already shown them when messages
                                    // are enabled.
                                    this.eric_ShowMsgBox(ret, Resource.WelcomeWorkItem_OnCheckClicked_Validierung_OK_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 64);
                                }
                                return;
                            }
                            return;
                        }
                        return;
                    }
                    else
                    {
                        InstallierenSieDieSendekomponente();
                    }
                }

                /// <summary>
                /// Builds the ELSTER data document for the tax data, wraps it in a transfer header
                /// through ERiC, validates the result and returns 0 when it passes. The header goes
                /// back to the caller in ElsterXML, the header status in imyret, and the text of
                /// the last problem in message.
                /// </summary>
                private long ValidiereTmXmlTaxData(string publicKey, ref string message, ref int imyret, string szSign, ref string ElsterXML, TmXmlTaxData myTaxData, bool zertifikatWanted)
                {
                    MemoryStream memStream = null;
                    string myPUFFER1 = String.Empty;

                    Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData.Anmeldungstyp annstyp = myTaxData.XmlDocumentTorderelAnmeldungstyp;
                    myTaxData.XmlDocumentElster = null;
                    // The built document is stored on the tax data, and a second call builds the
                    // document that is serialized below.
                    myTaxData.XmlDocumentElster = this.tmXmlTaxDataService.GetTmXmlTaxDataElster(myTaxData, myOptionenAlle) as XmlDocument;
                    XmlDocument myDocument = this.tmXmlTaxDataService.GetTmXmlTaxDataElster(myTaxData, myOptionenAlle) as XmlDocument;
                    string xml = null;
                    using (memStream = new MemoryStream())
                    {
                        // XmlSerializer writes the document through an XmlTextWriter in
                        // ISO-8859-15 into memory, and the bytes are decoded with that same
                        // encoding, so the string keeps every character the encoding can hold.
                        XmlSerializer mySerializer = new XmlSerializer(typeof(XmlDocument));
                        Encoding inEnc = Encoding.GetEncoding("iso-8859-15");
                        XmlTextWriter tw = new XmlTextWriter(memStream, inEnc);
                        mySerializer.Serialize(tw, myDocument);
                        memStream = (MemoryStream)tw.BaseStream;
                        xml = inEnc.GetString(memStream.ToArray());
                        xml = xml.Trim();

                        myPUFFER1 = xml;
                    }

                    string fehlerText;
                    int jahr;
                    long ret;
                    bool isStopp;
                    // TM_USTVA, TM_UST111 and TM_DAUERFRISTVERLAENGERUNG share header type UStVA,
                    // and TM_LOHNSTEUER uses LStA; for any other type no header is built, and
                    // ElsterXML and imyret keep what the caller passed.
                    switch (annstyp)
                    {
                        case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                        case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                        case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                            // The header takes the current test marker from the options, so
                            // LoadMixEinstellungen must have run first; the caller's signature
                            // mode and public key go into it as well.
                            imyret = myERiCClassClass.EricCreateTH(myPUFFER1, "ElsterAnmeldung", "UStVA", szSign, myOptionenAlle.OptionenVerfahren.StrTestmerker, "HERSTELLER_ID_PLACEHOLDER", "Torderel e.G.", this.versionClient, publicKey, ref message, ref ElsterXML);
                            break;
                        case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                            imyret = myERiCClassClass.EricCreateTH(myPUFFER1, "ElsterAnmeldung", "LStA", szSign, myOptionenAlle.OptionenVerfahren.StrTestmerker, "HERSTELLER_ID_PLACEHOLDER", "Torderel e.G.", this.versionClient, publicKey, ref message, ref ElsterXML);
                            break;
                    }

                    fehlerText = string.Empty;
                    // The year is read before validation for the JahrStop check at the end.
                    jahr = myTaxData.GetJahr();
                    // The result code comes from Validiere alone; the status of EricCreateTH goes
                    // back only through imyret.
                    ret = Validiere(myTaxData, ElsterXML, myOptionenAlle, ref fehlerText, zertifikatWanted);
                    if (ret != 0) // Es gibt from Validation entweder Fehler oder Warnings
                    {
                        string meldungen = String.Empty;
                        // Messages appear only when MeldungenAusgeben allows it; OnCheckData's own
                        // messages win when it reports a problem, otherwise the validation text is
                        // shown.
                        if (this.MeldungenAusgeben(ref myOptionenAlle))
                        {
                            if (!OnCheckData(myTaxData, ref meldungen, this.hasSteuernummer))
                            {
                                eric_ShowMsgBox(ret, meldungen, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                            }
                            else
                            {
                                eric_ShowMsgBox(ret, fehlerText, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                            }
                        }
                        // message takes meldungen first and then fehlerText if that is non-empty
                        // too, so the validation text wins when both exist; meldungen is filled
                        // only when messages are enabled.
                        if (!String.IsNullOrEmpty(meldungen) || !string.IsNullOrEmpty(fehlerText))
                        {
                            if (!String.IsNullOrEmpty(meldungen))
                            {
                                message = meldungen;
                            }
                            if (!string.IsNullOrEmpty(fehlerText))
                            {
                                message = fehlerText;
                            }
                        }
                    }

                    // A passing result still becomes ERIC_GLOBAL_PRUEF_FEHLER when JahrStop
                    // reports a stop for the tax data's year; this check is skipped during a
                    // preview.
                    if (ret == 0)
                        if (!this.isInPreview)
                        {
                            isStopp = this.JahrStop(jahr, ref fehlerText);
                            if (isStopp)
                                ret = (int)ElsterCheckReturncodes.ERIC_GLOBAL_PRUEF_FEHLER;
                        }

                    return ret;
                }
            #endregion
            #endregion
        }
}
