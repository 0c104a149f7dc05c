/*
 * Sends one prepared tax case through the ERiC interop component and records the outcome, and also
 * writes case XML back to an encrypted file or to the TmVerwaltung tables. SendOneCase takes the
 * loaded TmXmlTaxData from the work item State and validates it. It then obtains certificate data
 * and calls EricBearbeiteVorgang, and on error records the error text; on success it records send
 * info, produces an RTF or PDF protocol and saves the case through SaveTaxData. The field
 * m_IsSending is raised for the duration of a send, and myOptionenAlle selects the transfer
 * procedure, authentication type, protocol form and storage target throughout. The three
 * SaveTaxData... methods share one body: they write either to the file named by the case or to a
 * header row plus a blob row with a matching running number. ReadTestMerkerFromTdfDii reads a flag
 * from a tdf.dii ini file in the data directory and keeps the IniFile instance in the shared field
 * iniZertifikatsFile.
 */
#region

using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Interop.ERiCCom;
using Microsoft.Win32;
using IWin32Window = Torderel.Framework.Windows.Controls.Interface.IWin32Window;

#endregion

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    /// <summary> Work Item für Welcome View,
    /// </summary>
    public partial class WelcomeWorkItem : WorkItemBase
    {
        #region privates"

        /// <summary>
        /// Returns the test marker from tdf.dii in the data directory, falling back to the resource
        /// default when the file is absent or the value read is null or empty. Callers therefore
        /// never get an empty string from this method unless the default itself is empty.
        /// </summary>
        private string ReadTestMerkerFromTdfDii()
        {
            var strReturn = Resource.WelcomeWorkItem_ReadTestMerkerFromTdfDii__000000000;
            var strDataDir = GetDataDir();
            // A null data directory is turned into an empty string, so the lookup then uses the
            // relative name "tdf.dii" in the current working directory.
            var strTdfDiiFile = Path.Combine(strDataDir ?? string.Empty, "tdf.dii");
            if (File.Exists(strTdfDiiFile))
            {
                // The reader is stored in the field iniZertifikatsFile rather than a local, so it
                // replaces any instance other members of this work item were holding.
                iniZertifikatsFile = new IniFile(strTdfDiiFile);
                strReturn = iniZertifikatsFile.getValue(Resource.WelcomeWorkItem_ReadTestMerkerFromTdfDii_DUMP, Resource.WelcomeWorkItem_ReadTestMerkerFromTdfDii_Test, false);
                if (String.IsNullOrEmpty(strReturn))
                {
                    strReturn = Resource.WelcomeWorkItem_ReadTestMerkerFromTdfDii__000000000;
                }
            }
            return strReturn;
        }

        /// <summary>
        /// Simulated send with no interop call: it returns 0 or 1 with a matching message, so both
        /// the success and the failure path of a caller can be exercised.
        /// </summary>
        private long SendOneCaseDummy(ref String lvReturnMessage)
        {
            var lvReturn = 0L;
            var random = new Random();
            // Random.Next has an exclusive upper bound, so only 0 and 1 can come back and exactly
            // one of the two messages below is set.
            lvReturn = random.Next(0, 2);
            if (lvReturn == 0)
            {
                lvReturnMessage = "Senden OK";
            }
            if (lvReturn == 1)
            {
                lvReturnMessage = "Senden nicht OK";
            }
            // Blocks the calling thread for one second to imitate the delay of a real
            // transmission.
            Thread.Sleep(1000);
            return lvReturn;
        }

        /// <summary>
        /// Sends the case held in State and returns 0 on success, the nonzero validation result, or
        /// the ERiC or certificate error code. On a sending error or success the case is saved
        /// through SaveTaxData via the ref tmCase, and message carries text for the caller.
        /// </summary>
        private long SendOneCase(ref string message, ref TMCase tmCase)
        {
            var lvReturn = 0L;
            var registerToken = string.Empty;
            var requestTokenId = string.Empty;
            // Marks a send in progress for the rest of the work item; it is cleared again just
            // before the method returns.
            m_IsSending = true;
            // Fills registerToken, requestTokenId and possibly message; only requestTokenId and
            // the returned tokenResult are passed on, to the validation step.
            var tokenResult = EricCreateTKeyErsatz(ref registerToken, ref requestTokenId, ref message);
            string lvReturnXml;
            var priorRawResponse = string.Empty;
            // Procedure value 2 selects the authenticated send; any other value uses the unsigned
            // variant. The same value 2 is checked again below for the PIN handling.
            if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2)
            {
                lvReturnXml = "send-Auth";
            }
            else
            {
                lvReturnXml = "send-NoSig";
            }
            TmXmlTaxData myTaxData = null;
            // The loaded case is shared through the work item State under this key; the explicit
            // cast throws if a different type was stored there.
            myTaxData = (TmXmlTaxData)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
            // When nothing has been loaded, validation and sending are skipped and the method
            // returns its initial 0 after the cleanup below.
            if (myTaxData != null)
            {
                // priorRawResponse is filled here by reference and later feeds
                // EricBearbeiteVorgang and the protocol merge, so this call must come first. A
                // nonzero result skips everything else and is returned as is.
                var validationResult = ValidiereTmXmlTaxData(requestTokenId, ref message, ref tokenResult, lvReturnXml, ref priorRawResponse, myTaxData, true);
                long tmpRes = 0;
                if (validationResult == 0)
                {
                    var fehlerText = string.Empty;
                    var lSendeart = BestimmeSendeart(ref myOptionenAlle);
                    var returnXml = string.Empty;

                    var druckParameter = new tm_druck_parameter_t();
                    druckParameter.version = 2;

                    var verschluesselungsParameter = new tm_verschluesselungs_parameter_t();
                    var lFehlerStruktur = new tm_fehler_t();

                    var lFehlerKode = 0;
                    var tmpPin = String.Empty;

                    // tmpRes is the certificate result, and tmpPin receives the PIN or a message
                    // text. Both are examined below together with the ERiC error structure.
                    tmpRes = GetZertifikat(ref verschluesselungsParameter, ref myOptionenAlle, ref tmpPin);

                    // With the PIN dialog not confirmed, procedure 2 and authentication type 0 or
                    // 1, no ERiC processing happens and the case is marked with -2. For example,
                    // procedure 2 with type 1 and a cancelled dialog never reaches
                    // EricBearbeiteVorgang.
                    if (!pinDialogOk && myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 2
                        && (myOptionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 0 || myOptionenAlle.OptionenVerfahren.RadioAuthentifizierungsart == 1))
                    {
                        if (MeldungenAusgeben(ref myOptionenAlle))
                        {
                            // tmpPin serves as the shown text here. An empty one is replaced by
                            // the cancellation notice, which also becomes the caller's message.
                            if (!pinDialogOk && string.IsNullOrEmpty(tmpPin))
                            {
                                tmpPin = "Der PIN-Eingabe-Dialog wurde abgebrochen";
                            }
                            eric_ShowMsgBox(tmpRes, tmpPin, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                            message = tmpPin;
                        }
                        // The local code -2 forces the error branch below even when tmpRes is 0.
                        lFehlerStruktur.kode = -2;
                    }
                    else
                    {
                        // Print settings for the ERiC call: no preview and no duplex, with the
                        // output written to a temporary PDF file name.
                        druckParameter.vorschau = 0;
                        druckParameter.ersteSeite = 0;
                        druckParameter.duplexDruck = 0;
                        druckParameter.version = 2;
                        druckParameter.pdfName = GetTempPdfFile();
                        druckParameter.fussText = "";

                        // Builds the data type and year string such as "UStVA_" or "LStA_"
                        // followed by the case year, which tells ERiC how to process the data.
                        var lDatenartVersion = GetDatenartVersion(myTaxData);

                        // On return, returnXml holds the server answer and lFehlerStruktur.kode
                        // holds the ERiC result; the encryption parameters come from GetZertifikat
                        // above.
                        myERiCClassClass.EricBearbeiteVorgang(
                            priorRawResponse,
                            lDatenartVersion,
                            lSendeart,
                            ref returnXml,
                            ref druckParameter,
                            ref verschluesselungsParameter,
                            ref lFehlerStruktur);
                    }

                    // Either an ERiC error, a certificate error or the cancelled PIN dialog leads
                    // here. For example, kode 0 with tmpRes 5 reports 5, and kode -2 with tmpRes 0
                    // reports -2.
                    if (lFehlerStruktur.kode != 0 || tmpRes != 0)
                    {
                        if (lFehlerStruktur.kode != 0 || tmpRes != 0)
                        {
                            lFehlerKode = lFehlerStruktur.kode;
                            // A structure code of -2 is the local marker for a cancelled PIN
                            // dialog, so the reported code is taken from the certificate result
                            // instead where that gave one (else -2 stays); the same holds when
                            // only tmpRes is nonzero.
                            if (lFehlerStruktur.kode == -2 && tmpRes != 0)
                            {
                                lFehlerKode = (int)tmpRes;
                            }
                            if (lFehlerStruktur.kode == 0)
                            {
                                lFehlerKode = (int)tmpRes;
                            }
                            var nFehler = 100;
                            myERiCClassClass.EricHoleFehlerText(lFehlerKode, ref fehlerText, ref nFehler);
                            if (lFehlerKode == (int)ElsterCheckReturncodes.ERIC_GLOBAL_PRUEF_FEHLER)
                            {
                                returnXml = fehlerText;
                            }
                            else
                            {
                                returnXml = fehlerText;
                            }

                            DateTime? lVersandedatum = null;
                            // The failure is recorded on the case with a null send date and no
                            // protocol file, then saved, before any shutdown below can end the
                            // application.
                            this.SetVersandInfo(ref myTaxData, returnXml, ref lVersandedatum, lFehlerKode, fehlerText);
                            this.SaveTaxData(ref myTaxData, String.Empty, ref tmCase, false, lVersandedatum, lFehlerKode);

                            // A wrong PIN closes the whole application after the message, with
                            // m_ReturnValue holding the reason; the case has already been saved
                            // above.
                            if (lFehlerKode == (int)ElsterCheckReturncodes.ERIC_CRYPT_E_PIN_WRONG)
                            {
                                eric_ShowMsgBox(0, Resource.WelcomeWorkItem_GetZertifikat_Fehler_in_der_Verarbeitung__vermutlich_falsche_PIN__Die_Anwendung_wird_aus_Sicherheitsgründen_geschlossen_, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16);
                                m_ReturnValue = "Fehler in der Verarbeitung, vermutlich falsche PIN";
                                ApplicationInstance.Shutdown();
                            }

                            // The readable message for the code is shown only when messages are
                            // enabled in the options.
                            if (MeldungenAusgeben(ref myOptionenAlle))
                            {
                                GebeHuebscheMeldungAus(lFehlerKode);
                                MeldungenAusgeben(ref myOptionenAlle);
                            }
                        }
                    }
                    else
                    {
                        // Leading '|' characters are removed from the server answer before it is
                        // stored or merged; inner ones are kept.
                        returnXml = returnXml.TrimStart('|');

                        // Protocol value 2 produces an RTF protocol from the merged raw data and
                        // answer, and value 1 produces a PDF protocol. For any other value neither
                        // branch runs, so no send info is saved in this method.
                        if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 2)
                        {
                            var filenameOut = string.Empty;
                            var lVersandedatum = new DateTime?();

                            SetVersandInfo(ref myTaxData, returnXml, ref lVersandedatum, lFehlerKode, fehlerText);
                            // The RTF is created and printed only when the merge succeeds;
                            // otherwise filenameOut stays empty and the case is saved without a
                            // protocol file.
                            if (MischeRawDataUndErgebnis(returnXml, ref priorRawResponse))
                            {
                                CreateRtf(ref priorRawResponse, ref myTaxData, ref filenameOut);
                                PrintRtf(filenameOut, ref myTaxData, ref tmpPin);
                            }
                            // The case is saved with the RTF name before the file is deleted, and
                            // the temporary RTF is removed right after saving.
                            SaveTaxData(ref myTaxData, filenameOut, ref tmCase, false, lVersandedatum, lFehlerKode);

                            DeleteRtf(filenameOut);
                        }
                        else if (myOptionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 1)
                        {
                            var lResult = string.Empty;
                            var lVersandedatum = new DateTime?();

                            SetVersandInfo(ref myTaxData, returnXml, ref lVersandedatum, lFehlerKode, fehlerText);
                            // lResult receives the PDF protocol name, which is stored with the
                            // case; the true flag here differs from the RTF path's false.
                            PrintPdf(myTaxData, ref tmpPin, ref lResult);
                            SaveTaxData(ref myTaxData, lResult, ref tmCase, true, lVersandedatum, lFehlerKode);
                        }
                    }

                    // On the success path lFehlerKode is still 0; after an error it holds the code
                    // chosen above.
                    lvReturn = lFehlerKode;
                }
                else
                {
                    lvReturn = validationResult;
                }

            } // ende, wenn das größte Konstrukt überhaupt geladen ist

            // Reached on every normal return, including when no case was loaded, so the sending
            // flag and progress dialog are reset together.
            m_IsSending = false;
            eric_EricCloseProgressDialog();
            return lvReturn;
        }


        #endregion privates"

        #region publics
        /// <summary>
        /// Maps the case's declaration type to the ERiC data type prefix and appends the year. The
        /// three VAT-related types share "UStVA_", while Lohnsteuer uses "LStA_".
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", MessageId = "Member")]
        private static string GetDatenartVersion(TmXmlTaxData myTaxData)
        {
            var strDatenartVersion = string.Empty;
            // A type not listed leaves the prefix empty, so the result is then only the year
            // digits.
            switch (myTaxData.XmlDocumentTorderelAnmeldungstyp)
            {
                case TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                    strDatenartVersion = "UStVA_";
                    break;

                case TmXmlTaxData.Anmeldungstyp.TM_UST111:
                    strDatenartVersion = "UStVA_";
                    break;

                case TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                    strDatenartVersion = "UStVA_";
                    break;

                case TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                    strDatenartVersion = "LStA_";
                    break;
            }
            // Invariant culture keeps the year free of culture-specific formatting, so a
            // Lohnsteuer case for year N always yields "LStA_" followed by N's plain digits.
            strDatenartVersion += myTaxData.GetJahr().ToString(CultureInfo.InvariantCulture);
            return strDatenartVersion;
        }

        /// <summary>
        /// Removes a temporary protocol file through the print manager; the second argument is the
        /// negated direct-print option, and the returned text is not used.
        /// </summary>
        private void DeleteRtf(string filenameOut)
        {
            var lvReturn = String.Empty;
            // An empty name, as SendOneCase leaves it when no RTF was produced, means there is
            // nothing to delete.
            if (filenameOut.Length > 0)
            {
                lvReturn = printManager.DeleteFile(filenameOut, !myOptionenAlle.OptionenAusgabe.CheckBoxDirektdruck, lvReturn);
            }
        }

        /// <summary>
        /// Writes the case XML back to storage. In file mode it goes encrypted to the case's full
        /// file name; in database mode it becomes a TmVerwaltung row plus a blob row. When both
        /// options or neither are set, nothing is written.
        /// </summary>
        private void SaveTaxDataWithNewTaxNumber(ref TmXmlTaxData myTaxData, ref TMCase tmCaseOrg)
        {
            if (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var lAesCrypt = new AesCrypt();
                lAesCrypt.WriteDom2File(tmCaseOrg.FilenameFull, myTaxData.XmlDocumentTorderel);
            }

            // HasDatabase repeats this branch's own condition, so the metadata initialisation for
            // the three tables always runs before the lists are created.
            if (!myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var tmVerwaltungPwParams = new TmVerwaltungPwParams();
                tmVerwaltungPwParams.HasDatabase = !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                if (tmVerwaltungPwParams.HasDatabase)
                {
                    var metaDataService = Services.Get<ITmMetaDataService>();
                    var injectDataReaderWriter = true;
                    var metaDataTables = new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" };
                    metaDataService.InitNow(Context.DatabaseInfo, injectDataReaderWriter, metaDataTables);
                }

                var myTmVerwaltungList = new TmVerwaltungSmartList();
                var myTmVerwaltung_BlobList = new TmVerwaltung_BlobList();
                myTmVerwaltungList.Clear();

                // The header record and blob record are created from their own lists and later
                // added back to them, so Write receives exactly one of each.
                var myTmVerwaltung = myTmVerwaltungList.NewTmVerwaltung();

                var myTmVerwaltung_Blob = myTmVerwaltung_BlobList.NewTmVerwaltung_Blob();
                myTmVerwaltung.Dateiname = tmCaseOrg.Fall;
                SetImportData(myTaxData, myTmVerwaltung);
                myTmVerwaltung.Testmerker = myOptionenAlle.OptionenVerfahren.StrTestmerker;
                // LfdNr is seeded with the case id before the lookup, and the record is passed by
                // reference to the service. MdtId and WJ are copied only when the case has a
                // client id other than -1.
                myTmVerwaltung.LfdNr = tmCaseOrg.Id;
                if (tmCaseOrg.MdtId != -1)
                {
                    myTmVerwaltung.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung.WJ = tmCaseOrg.WjBegin;
                    myTmVerwaltung_Blob.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung_Blob.WJ = tmCaseOrg.WjBegin;
                }
                myTmVerwaltung.UebermittlungsZaehler = 0;
                // The service returns the running number of an existing entry, or -1 when there is
                // none; in that case a fresh number is requested.
                myTmVerwaltung.LfdNr = tmVerwaltungService.GetExistingIdAndDelete(Context, ref myTmVerwaltung);
                if (myTmVerwaltung.LfdNr == -1)
                {
                    myTmVerwaltung.LfdNr = tmVerwaltungService.GetNextId(Context, ref myTmVerwaltung);
                }

                // The blob row must carry the same running number and transmission counter (0
                // here) as the header row so the two stay paired.
                myTmVerwaltung_Blob.LfdNr = myTmVerwaltung.LfdNr;
                myTmVerwaltung_Blob.UebermittlungsZaehler = myTmVerwaltung.UebermittlungsZaehler;
                var lvDataToCrypt = string.Empty;
                // The XML document is serialised to a string, then turned into bytes with the
                // system default ANSI code page, so characters outside that code page are not kept
                // exactly.
                var stringWriter = new StringWriter(CultureInfo.CurrentCulture);
                try
                {
                    var xmlTestWriter = new XmlTextWriter(stringWriter);
                    myTaxData.XmlDocumentTorderel.WriteTo(xmlTestWriter);
                    lvDataToCrypt = stringWriter.ToString();
                    var enc = System.Text.Encoding.Default;
                    myTmVerwaltung_Blob.XmlBlob = enc.GetBytes(lvDataToCrypt);
                }
                finally
                {
                    stringWriter.Dispose();
                }

                myTmVerwaltungList.Add(myTmVerwaltung);
                myTmVerwaltung_BlobList.Add(myTmVerwaltung_Blob);
                try
                {
                    // Concurrency and update errors are traced and shown in a forced message box,
                    // and the method then returns normally. Any other exception propagates to the
                    // caller.
                    tmVerwaltungService.Write(Context, myTmVerwaltungList, myTmVerwaltung_BlobList);
                }
                catch (DBConcurrencyException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataWithNewTaxNumber: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
                catch (Torderel.Irw.Kernel.UpdateDataIrwException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataWithNewTaxNumber: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
            }
        }

        /// <summary>
        /// Same storage steps as SaveTaxDataWithNewTaxNumber, including the file-or-database choice
        /// and the running number lookup; only the trace label differs.
        /// </summary>
        private void SaveTaxDataReset(ref TmXmlTaxData myTaxData, ref TMCase tmCaseOrg)
        {
            if (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var lAesCrypt = new AesCrypt();
                lAesCrypt.WriteDom2File(tmCaseOrg.FilenameFull, myTaxData.XmlDocumentTorderel);
            }

            if (!myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var tmVerwaltungPwParams = new TmVerwaltungPwParams();
                tmVerwaltungPwParams.HasDatabase = !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                if (tmVerwaltungPwParams.HasDatabase)
                {
                    var metaDataService = Services.Get<ITmMetaDataService>();
                    var injectDataReaderWriter = true;
                    var metaDataTables = new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" };
                    metaDataService.InitNow(Context.DatabaseInfo, injectDataReaderWriter, metaDataTables);
                }

                var myTmVerwaltungList = new TmVerwaltungSmartList();
                var myTmVerwaltung_BlobList = new TmVerwaltung_BlobList();
                myTmVerwaltungList.Clear();

                var myTmVerwaltung = myTmVerwaltungList.NewTmVerwaltung();

                var myTmVerwaltung_Blob = myTmVerwaltung_BlobList.NewTmVerwaltung_Blob();
                myTmVerwaltung.Dateiname = tmCaseOrg.Fall;
                SetImportData(myTaxData, myTmVerwaltung);
                myTmVerwaltung.Testmerker = myOptionenAlle.OptionenVerfahren.StrTestmerker;
                myTmVerwaltung.LfdNr = tmCaseOrg.Id;
                if (tmCaseOrg.MdtId != -1)
                {
                    myTmVerwaltung.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung.WJ = tmCaseOrg.WjBegin;
                    myTmVerwaltung_Blob.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung_Blob.WJ = tmCaseOrg.WjBegin;
                }
                myTmVerwaltung.UebermittlungsZaehler = 0;
                myTmVerwaltung.LfdNr = tmVerwaltungService.GetExistingIdAndDelete(Context, ref myTmVerwaltung);
                if (myTmVerwaltung.LfdNr == -1)
                {
                    myTmVerwaltung.LfdNr = tmVerwaltungService.GetNextId(Context, ref myTmVerwaltung);


                }

                myTmVerwaltung_Blob.LfdNr = myTmVerwaltung.LfdNr;
                myTmVerwaltung_Blob.UebermittlungsZaehler = myTmVerwaltung.UebermittlungsZaehler;
                var lvDataToCrypt = string.Empty;
                var stringWriter = new StringWriter(CultureInfo.CurrentCulture);
                try
                {
                    var xmlTestWriter = new XmlTextWriter(stringWriter);
                    myTaxData.XmlDocumentTorderel.WriteTo(xmlTestWriter);
                    lvDataToCrypt = stringWriter.ToString();
                    var enc = System.Text.Encoding.Default;
                    myTmVerwaltung_Blob.XmlBlob = enc.GetBytes(lvDataToCrypt);
                }
                finally
                {
                    stringWriter.Dispose();
                }

                myTmVerwaltungList.Add(myTmVerwaltung);
                myTmVerwaltung_BlobList.Add(myTmVerwaltung_Blob);
                try
                {
                    tmVerwaltungService.Write(Context, myTmVerwaltungList, myTmVerwaltung_BlobList);
                }
                catch (DBConcurrencyException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataReset: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
                catch (Torderel.Irw.Kernel.UpdateDataIrwException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataReset: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
            }
        }


        /// <summary>
        /// Same storage steps as SaveTaxDataWithNewTaxNumber, including the file-or-database choice
        /// and the paired header and blob rows; only the trace label differs.
        /// </summary>
        private void SaveTaxDataWithNewKundeninfo(ref TmXmlTaxData myTaxData, ref TMCase tmCaseOrg)
        {
            if (myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var lAesCrypt = new AesCrypt();
                lAesCrypt.WriteDom2File(tmCaseOrg.FilenameFull, myTaxData.XmlDocumentTorderel);
            }

            if (!myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank)
            {
                var tmVerwaltungPwParams = new TmVerwaltungPwParams();
                tmVerwaltungPwParams.HasDatabase = !myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatei && myOptionenAlle.OptionenAllgemein.CheckDatenuebergabeDatenbank;
                if (tmVerwaltungPwParams.HasDatabase)
                {
                    var metaDataService = Services.Get<ITmMetaDataService>();
                    var injectDataReaderWriter = true;
                    var metaDataTables = new[] { "TmVerwaltung", "TmVerwaltung_PW", "TmVerwaltung_Blob" };
                    metaDataService.InitNow(Context.DatabaseInfo, injectDataReaderWriter, metaDataTables);
                }

                var myTmVerwaltungList = new TmVerwaltungSmartList();
                var myTmVerwaltung_BlobList = new TmVerwaltung_BlobList();
                myTmVerwaltungList.Clear();

                var myTmVerwaltung = myTmVerwaltungList.NewTmVerwaltung();

                var myTmVerwaltung_Blob = myTmVerwaltung_BlobList.NewTmVerwaltung_Blob();
                myTmVerwaltung.Dateiname = tmCaseOrg.Fall;
                SetImportData(myTaxData, myTmVerwaltung);
                myTmVerwaltung.Testmerker = myOptionenAlle.OptionenVerfahren.StrTestmerker;
                myTmVerwaltung.LfdNr = tmCaseOrg.Id;
                if (tmCaseOrg.MdtId != -1)
                {
                    myTmVerwaltung.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung.WJ = tmCaseOrg.WjBegin;
                    myTmVerwaltung_Blob.MdtId = tmCaseOrg.MdtId;
                    myTmVerwaltung_Blob.WJ = tmCaseOrg.WjBegin;
                }
                myTmVerwaltung.UebermittlungsZaehler = 0;
                myTmVerwaltung.LfdNr = tmVerwaltungService.GetExistingIdAndDelete(Context, ref myTmVerwaltung);
                if (myTmVerwaltung.LfdNr == -1)
                {
                    myTmVerwaltung.LfdNr = tmVerwaltungService.GetNextId(Context, ref myTmVerwaltung);


                }

                myTmVerwaltung_Blob.LfdNr = myTmVerwaltung.LfdNr;
                myTmVerwaltung_Blob.UebermittlungsZaehler = myTmVerwaltung.UebermittlungsZaehler;
                var lvDataToCrypt = string.Empty;
                var stringWriter = new StringWriter(CultureInfo.CurrentCulture);
                try
                {
                    var xmlTestWriter = new XmlTextWriter(stringWriter);
                    myTaxData.XmlDocumentTorderel.WriteTo(xmlTestWriter);
                    lvDataToCrypt = stringWriter.ToString();
                    var enc = System.Text.Encoding.Default;
                    myTmVerwaltung_Blob.XmlBlob = enc.GetBytes(lvDataToCrypt);
                }
                finally
                {
                    stringWriter.Dispose();
                }

                myTmVerwaltungList.Add(myTmVerwaltung);
                myTmVerwaltung_BlobList.Add(myTmVerwaltung_Blob);
                try
                {
                    tmVerwaltungService.Write(Context, myTmVerwaltungList, myTmVerwaltung_BlobList);
                }
                catch (DBConcurrencyException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataWithNewKundeninfo: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
                catch (Torderel.Irw.Kernel.UpdateDataIrwException ex)
                {
                    Tracer.Information(TraceCategories.Default, "WelcomeWorkItem.SaveTaxDataWithNewKundeninfo: " + ex.Message);
                    eric_ShowMsgBoxForced(0L, "Fall konnte nicht geschrieben werden. " + ex.Message, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, 16416);
                }
            }
        }



        #endregion publics

    }
}
