/*
 * Serves a multi-part work item that drives a transmission run. One group of methods receives
 * progress callbacks and records the status text, position, maximum and a refresh toggle in the
 * shared State dictionary, where other code reads them. Event handlers react to the PIN dialog and
 * the update check. They set the pinDialogOk/pinDialogCancel flags and m_PIN, and close the dialog
 * or its shell. OnCheckData validates the submitter, adviser, client and business-owner sections
 * of the outgoing XML, with CheckAdressDaten, CheckMandantDaten and ScanAccentAcute doing the
 * per-field checks. PrintElsterFormat turns the outgoing XML into RTF through an XSLT stylesheet
 * picked by the declaration type.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    using Torderel.Framework.Collections;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.Windows.Controls.MsgBox.Interface;
    using Torderel.Irw.Application.RWTelemodulPro.Launcher;
    using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
    using Torderel.Irw.Kernel;
    using System;
    using System.IO;
    using System.Xml;

    public partial class WelcomeWorkItem : WorkItemBase
    {
        /// <summary>
        /// Progress callback that records only labelStatus, pos and max; the four label/value pairs
        /// and valueStatus are accepted but not stored anywhere. It always returns 1.
        /// </summary>
        private int eric_EricUpdateProgressDialog(string label1,
                                                     string value1,
                                                     string label2,
                                                     string value2,
                                                     string label3,
                                                     string value3,
                                                     string label4,
                                                     string value4,
                                                     string labelStatus,
                                                     string valueStatus,
                                                     short pos,
                                                     short max)
        {
            // The status text goes under the same State key that eric_EricGlobalProgressCall and
            // eric_EricProgressCall use, so the latest caller's text is what readers see.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus"] = labelStatus;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogPos"] = pos;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogMax"] = max;

            // TmRefresh must hold a bool before the cast below, so a missing entry is seeded with
            // true first; the negation then turns the very first call's value into false.
            if (State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] == null)
            {
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
            }

            // Flipping the flag gives TmRefresh a different value on every call, even when pos and
            // max repeat. For example, true becomes false on one call and false becomes true on
            // the next.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !((bool)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"]);

            // The return value does not depend on the arguments; 1 is returned on every path.
            return (1);
        }

        /// <summary>
        /// Clears the status text and raises the close marker. Unlike the progress callbacks it
        /// does not touch TmRefresh, and it returns 0 rather than 1.
        /// </summary>
        private int eric_EricCloseProgressDialog()
        {
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus"] = string.Empty;
            // The stored value is always 1 and nothing here resets it.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricCloseProgressDialog"] = 1;

            return (0);
        }

        /// <summary>
        /// Same bookkeeping as eric_EricProgressCall but writes the position and maximum to the
        /// Init keys instead of the Update keys, so the two progress streams are kept apart while
        /// sharing one status text and one TmRefresh toggle.
        /// </summary>
        private int eric_EricGlobalProgressCall(string labelStatus, int pos, int max)
        {
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus"] = labelStatus;
            // pos and max arrive as int here, whereas eric_EricUpdateProgressDialog stores short
            // values under its keys; code reading these entries sees boxed values of whichever
            // type was written.
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogPos"] = pos;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInitProgressDialogMax"] = max;

            if (State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] == null)
            {
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
            }

            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !((bool)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"]);

            return (1);
        }

        /// <summary>
        /// Int-typed counterpart of eric_EricUpdateProgressDialog: it writes to the same Update
        /// position and maximum keys and toggles TmRefresh the same way, without the unused
        /// label/value parameters.
        /// </summary>
        private int eric_EricProgressCall(string labelStatus, int pos, int max)
        {
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.EricTransferStatus"] = labelStatus;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogPos"] = pos;
            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricUpdateProgressDialogMax"] = max;

            if (State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] == null)
            {
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = true;
            }

            State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"] = !((bool)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmRefresh"]);

            return (1);
        }

        /// <summary>
        /// This picks the driver name for the configured smart card from the static list. An entry
        /// only counts if its name matches the option and it is flagged TorderelSmartCard. If
        /// several entries qualify, the last one wins because the loop does not break. If none
        /// qualifies, the ref string is left untouched.
        /// </summary>
        private void getSmartCardDll(ref OptionenAlle optionenAlle, ref string m_SmartCardDLLNameWithPath)
        {
            foreach (var value in SmartCard.static_SmartCard)
            {
                // C# string == is an ordinal, case-sensitive comparison, so the configured name
                // must match SmartCardName exactly, including letter case.
                if (optionenAlle.OptionenVerfahren.StrAuthentifizierungsartSmartcard == value.SmartCardName &&
                    (value.TorderelSmartCard))
                {
                    m_SmartCardDLLNameWithPath = string.Empty;
                    m_SmartCardDLLNameWithPath += value.SmartCardDLLName;
                }
            }
        }

        /// <summary>
        /// Applies the same selection rule as getSmartCardDll to the SmartCard.static_Stick list,
        /// compared against StrAuthentifizierungartElsterStick. Because the loop does not break,
        /// the last matching flagged entry wins, and the ref string is left as passed in when
        /// nothing matches.
        /// </summary>
        private void getStickDll(ref OptionenAlle optionenAlle, ref string m_SmartCardDLLNameWithPath)
        {
            foreach (var value in SmartCard.static_Stick)
            {
                if (optionenAlle.OptionenVerfahren.StrAuthentifizierungartElsterStick == value.SmartCardName &&
                (value.TorderelSmartCard))
                {
                    m_SmartCardDLLNameWithPath = string.Empty;
                    m_SmartCardDLLNameWithPath += value.SmartCardDLLName;
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogCancelButtonClicked")]
        public void OnCancelButtonClicked(object sender, DataEventArgs<string> e)
        {
            // Both guards run before the sender check, so they apply to every event published on
            // this topic, not only those from this work item.
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");

            // Events on this topic from any other sender are ignored, so only a dialog published
            // by this instance changes its flags.
            if (sender == this)
            {
                // The two flags are always set as a pair of opposites, so code that reads them
                // after the dialog closes sees exactly one of them true.
                pinDialogOk = false;
                pinDialogCancel = true;

                // If the dialog lives in its own shell workspace (any shell whose key differs from
                // the main shell key), the whole shell is closed. Otherwise the main shell or a
                // non-shell workspace stays open and only the PIN dialog smart part is removed.
                if (workspace is IShellWorkspace &&
                    ((IKeyedObject)workspace).Key != "Torderel.Irw.ShellWorkspace")
                {
                    PresentationManager.CloseShell(workspace as IShellWorkspace);
                }
                else
                {
                    // Closes just pinDialogSmartPart, which must have been shown in this workspace
                    // beforehand.
                    workspace.Close(pinDialogSmartPart);
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogOkButtonClicked")]
        public void OnOkButtonClicked(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");

            if (sender == this)
            {
                // Mirror image of the cancel handler: OK is set and cancel cleared, then the
                // dialog is closed with the same shell-or-smart-part rule.
                pinDialogOk = true;
                pinDialogCancel = false;

                if (workspace is IShellWorkspace &&
                    ((IKeyedObject)workspace).Key != "Torderel.Irw.ShellWorkspace")
                {
                    PresentationManager.CloseShell(workspace as IShellWorkspace);
                }
                else
                {
                    workspace.Close(pinDialogSmartPart);
                }
            }
        }

        /// <summary>
        /// Stores the typed PIN as soon as the dialog publishes it, independent of whether OK or
        /// Cancel is pressed afterwards; the button handlers do not clear m_PIN.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PinDialogPinEntered")]
        public void OnPinEntered(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");

            if (sender == this)
            {
                // The PIN is kept as a plain string field for later use by the transmission code.
                m_PIN = e.Data;
            }
        }

        /// <summary>
        /// Returns 0 when no stylesheet path is needed, after a successful transform, and also
        /// after a reported IOException during the transform. It returns 110 only when the
        /// stylesheet file does not exist. rElsterRtf is overwritten only on a successful
        /// transform, so callers must check it rather than rely on the return code alone.
        /// </summary>
        private int PrintElsterFormat(ref TmXmlTaxData myTaxData, ref string rElsterXml, ref OptionenAlle optionenAlle, ref string rElsterRtf)
        {
            string filename = string.Empty;
            // Only protocol setting 2 produces RTF; for any other value the method skips
            // everything and returns 0 with rElsterRtf unchanged.
            if (optionenAlle != null && myOptionenAlle.OptionenVerfahren.RadioUebermittlungsProtokollNeu == 2)
            {
                string strKonfigDir = GetKonfigDir();

                System.Xml.XmlDocument datadoc = null;
                System.Xml.Xsl.XslCompiledTransform aufbereiteDoc = null;
                string svarString = rElsterXml;

                datadoc = new System.Xml.XmlDocument();
                aufbereiteDoc = new System.Xml.Xsl.XslCompiledTransform();
                // XmlDocument.LoadXml throws XmlException on malformed input; that exception is
                // not caught in this method and propagates to the caller.
                datadoc.LoadXml(svarString);

                var xmlDokTorderelAnmeldungstyp = myTaxData.XmlDocumentTorderelAnmeldungstyp;
                // USTVA, UST111 and DAUERFRISTVERLAENGERUNG share one stylesheet, and LOHNSTEUER
                // uses another, both resolved relative to the configuration directory.
                switch (xmlDokTorderelAnmeldungstyp)
                {
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData.Anmeldungstyp.TM_USTVA:
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData.Anmeldungstyp.TM_UST111:
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData.Anmeldungstyp.TM_DAUERFRISTVERLAENGERUNG:
                        {
                            filename = Path.Combine(strKonfigDir, Resource.WelcomeWorkItem_PrintElsterFormat__ustva_rtf_xslt);
                            break;
                        }
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.TmXmlTaxData.Anmeldungstyp.TM_LOHNSTEUER:
                        {
                            filename = Path.Combine(strKonfigDir, Resource.WelcomeWorkItem_PrintElsterFormat__lsta_rtf_xslt);
                            break;
                        }
                    // Any other declaration type leaves filename empty, so the File.Exists check
                    // below fails and the method returns 110.
                    default:
                        break;
                }

                // The exception is created and caught locally only to build the message text; the
                // method reports it and returns 110 without attempting the transform.
                if (File.Exists(filename) == false)
                {
                    try
                    {
                        throw new IOException(Resource.WelcomeWorkItem_PrintElsterFormat_Die_angegebene_Datei__ + filename + Resource.WelcomeWorkItem_PrintElsterFormat___konnte_nicht_gefunden_werden_);
                    }
                    catch (IOException ex)
                    {
                        string s = ex.Message;

                        if (MeldungenAusgeben(ref myOptionenAlle))
                        {
                            eric_ShowMsgBox(0, s, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, MessageBoxIcons.Error);
                        }
                        // 110 is the only non-zero result this method produces.
                        return 110;
                    }
                }


                var UStVAXslt = filename;
                // The stylesheet is loaded outside the try block, so a load or compile failure is
                // not handled by the IOException catch below.
                aufbereiteDoc.Load(UStVAXslt);

                try
                {
                    using (var ms = new MemoryStream())
                    {
                        // The transform writes bytes into memory rather than to a file, so the
                        // result can be handed back through the ref parameter.
                        aufbereiteDoc.Transform(datadoc, null, ms);
                        var aufbereiteByteArray = ms.ToArray();
                        // The bytes are decoded with the encoding declared in the stylesheet's
                        // output settings, so the text matches whatever encoding the XSLT
                        // specifies.
                        var aufbereiteString = aufbereiteDoc.OutputSettings.Encoding.GetString(aufbereiteByteArray);
                        rElsterRtf = string.Empty;
                        rElsterRtf = aufbereiteString;
                    }
                }
                catch (IOException ioException)
                {
                    // Only IOException is caught here; the error is reported when message output
                    // is enabled, and execution still falls through to return 0 with rElsterRtf
                    // unchanged.
                    var msg = Resource.WelcomeWorkItem_PrintElsterFormat_Fehler_bei_der_Transformation__Ursache__ + ioException.Message + Resource.WelcomeWorkItem_PrintElsterFormat___ELSTER_Format_konnte_nicht_generiert_werden;
                    if (MeldungenAusgeben(ref myOptionenAlle))
                    {
                        eric_ShowMsgBox(0, msg, Resource.WelcomeWorkItem_DoUpdate_TM_DÜ_Rechnungswesen, MessageBoxIcons.Error);
                    }
                }
            }
            return (0);
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForELSTERServer")]
        public void OnCheckForElsterServerClicked(object sender, DataEventArgs<string> e)
        {
        }

        /// <summary>
        /// Runs the update check only for events sent by this work item and records the outcome in
        /// checkUpdateDone.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.CheckForUpdateClicked")]
        public void OnCheckForUpdateClicked(object sender, DataEventArgs<string> e)
        {
            if (sender == this)
            {
                var strBrowserPath = string.Empty;
                var strUpdateResultMessage = string.Empty;
                var strUpdateFehlermeldung = string.Empty;
                var bUpdateAvailable = false;

                // DoUpdate fills all four ref variables; they start empty or false, so those are
                // the values seen if DoUpdate leaves any of them unset.
                var updateresult = this.DoUpdate(ref strBrowserPath,
                                                    ref strUpdateResultMessage,
                                                    ref strUpdateFehlermeldung,
                                                    ref bUpdateAvailable);
                // The error text is stored for every outcome, including success, where it may
                // simply be the initial empty string.
                State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmUpdate"] = strUpdateFehlermeldung;
                switch (updateresult)
                {
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.CheckUpdateResult.TelemodulUpdatePossible:
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.CheckUpdateResult.TelemodulUpdateNecessary:
                        // For both "possible" and "necessary" the check counts as done; the
                        // browser is opened at the returned path only when an update is actually
                        // reported available.
                        if (bUpdateAvailable)
                        {
                            this.ShowUrl(strBrowserPath);
                            this.checkUpdateDone = true;
                        }
                        else
                        {
                            this.checkUpdateDone = true;
                        }
                        break;
                    // Not finding update information leaves checkUpdateDone false, so the check is
                    // treated as not completed.
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.CheckUpdateResult.TelemodulUpdateNotFound:
                        this.checkUpdateDone = false;
                        break;
                    case Torderel.Irw.Application.RWTelemodulPro.Launcher.CheckUpdateResult.TelemodulUpdateUnnecessary:
                        this.checkUpdateDone = true;
                        break;
                    // Any other result leaves checkUpdateDone at its previous value.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true only when all checks pass. On failure, message is replaced by a full
        /// user-facing explanation that embeds the collected per-field lines. Any text the caller
        /// passed in becomes part of those lines, because findings are appended to it. The
        /// tax-number check runs only after every other check has passed, and if it fails it
        /// replaces the whole message with its own short text.
        /// </summary>
        private static bool OnCheckData(TmXmlTaxData myTaxData, ref string message, bool hasSteuernummer)
        {
            bool var_OnCheckData = true;

            // local-name() matches the element regardless of XML namespace, so prefixed and
            // unprefixed DatenLieferant elements are counted alike.
            var datenlieferant = myTaxData.XmlDocumentElster.SelectNodes("//*[local-name() = 'DatenLieferant']");
            // Both submitter checks run only when exactly three DatenLieferant elements exist, and
            // they use the third. With two or four matches neither the mandatory-field nor the
            // character checks are applied.
            if (datenlieferant.Count == 3)
            {
                var element_DatenLieferant = datenlieferant[2];
                var child = element_DatenLieferant.ChildNodes;
                // Only child elements that are present are checked. A missing Name, Strasse, PLZ
                // or Ort element produces no message; only one that is present but empty does.
                if (child.Count > 0)
                {
                    for (int i = 0; i < child.Count; i++)
                    {
                        if (child[i].Name == "Name")
                        {
                            // An element holding only whitespace is not empty by this test and
                            // passes.
                            if (string.IsNullOrEmpty(child[i].InnerText))
                            {
                                message += "Die Angabe eines Namens ist ein Pflichtfeld für die elektronische Abgabe.\r\n";
                                var_OnCheckData = false;
                            }
                        }

                        if (child[i].Name == "Strasse")
                        {
                            if (string.IsNullOrEmpty(child[i].InnerText))
                            {
                                message += "Die Angabe von Straße/Hausnummer ist ein Pflichtfeld für die elektronische Abgabe.\r\n";
                                var_OnCheckData = false;
                            }
                        }

                        if (child[i].Name == "PLZ")
                        {
                            if (string.IsNullOrEmpty(child[i].InnerText))
                            {
                                message += "Die Angabe einer Postleitzahl ist ein Pflichtfeld für die elektronische Abgabe.\r\n";
                                var_OnCheckData = false;
                            }
                        }

                        if (child[i].Name == "Ort")
                        {
                            if (string.IsNullOrEmpty(child[i].InnerText))
                            {
                                message += "Die Angabe eines Ortes ist ein Pflichtfeld für die elektronische Abgabe.\r\n";
                                var_OnCheckData = false;
                            }
                        }
                    }
                }
            }

            // Tracks whether any submitter field contained a disallowed character. Only these
            // DatenLieferant findings trigger the extra hint text; findings from Berater, Mandant
            // or Unternehmer do not.
            var anSprechParnter = false;
            if (datenlieferant.Count == 3)
            {
                var element_DatenLieferant = datenlieferant[2];
                var child = element_DatenLieferant.ChildNodes;
                string szChar = string.Empty;
                if (child.Count > 0)
                {
                    for (int i = 0; i < child.Count; i++)
                    {
                        if (child[i].Name == "Name")
                        {
                            // szChar is reset inside ScanAccentAcute on every call, so each
                            // message line lists only the characters found in that one field.
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler Namen enthält Zeichen '" + szChar + "' \r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }

                        if (child[i].Name == "Strasse")
                        {
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler Straße/Hausnummer enthalten Zeichen '" + szChar + "'\r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }

                        if (child[i].Name == "PLZ")
                        {
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler Postleitzahl enthält Zeichen '" + szChar + "'\r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }

                        if (child[i].Name == "Ort")
                        {
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler Ort enthält Zeichen '" + szChar + "'\r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }

                        if (child[i].Name == "Telefon")
                        {
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler Telefon enthält Zeichen '" + szChar + "'\r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }

                        if (child[i].Name == "Email")
                        {
                            if (ScanAccentAcute(child[i].InnerText, ref szChar))
                            {
                                message += "Übermittler E-Mail enthält Zeichen '" + szChar + "'\r\n";
                                var_OnCheckData = false;
                                anSprechParnter = true;
                            }
                        }
                    }
                }
            }

            // The adviser, client and owner sections are optional: a missing element is skipped
            // and counts as passing.
            var berater = myTaxData.XmlDocumentElster.SelectSingleNode("//*[local-name() = 'Berater']");
            // Each later section is checked only while every earlier check has passed. Once the
            // submitter or adviser check fails, the sections after it are not scanned and their
            // problems are not reported in this run.
            if (var_OnCheckData && berater != null)
            {
                // Assigning rather than combining is enough here, because this line is reached
                // only when the result is still true.
                var_OnCheckData = CheckAdressDaten("Berater", berater, ref message);
            }

            var mandant = myTaxData.XmlDocumentElster.SelectSingleNode("//*[local-name() = 'Mandant']");
            if (var_OnCheckData && mandant != null)
            {
                var_OnCheckData = CheckMandantDaten(mandant, ref message);
            }

            var unternehmer = myTaxData.XmlDocumentElster.SelectSingleNode("//*[local-name() = 'Unternehmer']");
            if (var_OnCheckData && unternehmer != null)
            {
                var_OnCheckData = CheckAdressDaten("Unternehmer", unternehmer, ref message);
            }

            // The hint stays empty unless a submitter field held a disallowed character, so it
            // appears in the final message only in that case.
            string szHint = string.Empty;
            if (anSprechParnter)
            {
                szHint = "Bitte ersetzen Sie diese Zeichen in den Stammdaten des Programms,\r\naus dem die Werte abgegeben wurden, und führen eine neue Übermittlung durch.\r\n";
            }

            // The collected lines are wrapped between a fixed header and a fixed footer. For
            // example, one empty PLZ gives the header, then the PLZ line, then the footer with no
            // hint between them.
            if (var_OnCheckData == false)
            {
                message = "Die Übertragung kann wegen unvollständiger Übermittlerdaten\r\nnicht durchgeführt werden:\r\n" + message + szHint + "Bitte ergänzen Sie diese im abgebenden Programm oder unter\r\nExtras | übergreifende Einstellungen | Übermittler.\r\nBitte beachten Sie, dass die Berateradressdaten nur als Übermittler\r\nverwendet werden können, wenn deren Weitergabe nicht\r\n(im Herkunftsprogramm) in den Eigenschaften zur UStVA unterdrückt ist.";
            }

            // STEUERNUMMER !
            if (var_OnCheckData)
            {
                // hasSteuernummer is supplied by the caller; the XML is not inspected for a tax
                // number here.
                if (hasSteuernummer == false)
                {
                    message = "Steuernummer fehlt!";
                    var_OnCheckData = false;
                }
            }

            // true means every check passed and message holds only what the caller passed in;
            // false means message holds the text built above.
            return var_OnCheckData;
        }

        /// <summary>
        /// p is the section name used as the prefix of every message line. All children are scanned
        /// and every offending field adds a line, so one call can report several problems; the
        /// result is false if any field matched.
        /// </summary>
        private static bool CheckAdressDaten(string p, XmlNode adressdaten, ref string message)
        {
            bool var_CheckAdressDaten = true;

            // Only direct children are inspected, so fields nested one level deeper inside the
            // section are not scanned.
            var child = adressdaten.ChildNodes;
            string szChar = string.Empty;
            if (child.Count > 0)
            {
                for (int i = 0; i < child.Count; i++)
                {

                    if (child[i].Name == "Bezeichnung")
                    {
                        // The same szChar variable is reused for every field; ScanAccentAcute
                        // clears it first, so earlier findings never leak into later lines.
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            // For example, with p = "Berater" and a Name containing one character
                            // from the set, the line reads "Berater Name enthält Zeichen '…'"
                            // followed by a line break.
                            message = message + p + " Bezeichnung enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Name")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Name enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Vorname")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Vorname enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Namensvorsatz")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Namensvorsatz enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Namenszusatz")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Namenszusatz enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Str")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Straße enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Hausnummer")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Hausnummer enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "HNrZusatz")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " HNrZusatz enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "AnschriftenZusatz")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " AnschriftenZusatz enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Ort")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Ort enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "PLZ")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " PLZ enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "AuslandsPLZ")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " AuslandsPLZ enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Land")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Land enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "PostfachOrt")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " PostfachOrt enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Postfach")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Postfach enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "PostfachPLZ")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " PostfachPLZ enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "GKPLZ")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " GKPLZ enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }
                    if (child[i].Name == "Telefon")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " Telefon enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }

                    if (child[i].Name == "Email")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message = message + p + " E-Mail enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckAdressDaten = false;
                        }
                    }
                }
            }

            return var_CheckAdressDaten;
        }

        /// <summary>
        /// Scans four client fields for disallowed characters and appends one line per offending
        /// field; the result is false if any matched. Other children of the client element are
        /// ignored.
        /// </summary>
        private static bool CheckMandantDaten(XmlNode mandant, ref string message)
        {
            bool var_CheckMandantDaten = true;

            var child = mandant.ChildNodes;
            string szChar = string.Empty;
            if (child.Count > 0)
            {
                for (int i = 0; i < child.Count; i++)
                {
                    if (child[i].Name == "Name")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            // This line starts with a space and has no section prefix, while the
                            // other client lines begin with "Mandant".
                            message += " Name enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckMandantDaten = false;
                        }
                    }

                    if (child[i].Name == "Vorname")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message += "Mandant Vorname enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckMandantDaten = false;
                        }
                    }

                    if (child[i].Name == "MandantenNr")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message += "Mandant MandantenNr enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckMandantDaten = false;
                        }
                    }

                    if (child[i].Name == "Bearbeiterkennzeichen")
                    {
                        if (ScanAccentAcute(child[i].InnerText, ref szChar))
                        {
                            message += "Mandant Bearbeiterkennzeichen enthält Zeichen '" + szChar + "' \r\n";
                            var_CheckMandantDaten = false;
                        }
                    }
                }
            }

            return var_CheckMandantDaten;
        }

        /// <summary>
        /// Returns true when the string contains at least one character from the fixed set, and
        /// puts every occurrence of such characters into szChar in order, duplicates included. For
        /// example, "A*b*" returns true with szChar "**". An empty string returns false with szChar
        /// empty.
        /// </summary>
        private static bool ScanAccentAcute(string bstrScanString, ref string szChar)
        {
            bool var_ScanAccentAcute = false;

            String sz = bstrScanString;
            int iLen = 0;
            szChar = "";
            iLen = 0;
            // The whole string is always walked, even after the first hit, so szChar collects all
            // matching characters rather than just the first.
            while (iLen < (sz.Length))
            {
                // The flag goes from false to true at most once; the first part of the condition
                // only skips the lookup once the flag is already set.
                if (!var_ScanAccentAcute && Strchr("\x80¦¨´¸¼½¾*", sz[iLen]) != null)
                {
                    var_ScanAccentAcute = true;
                }
                if (Strchr("\x80¦¨´¸¼½¾*", sz[iLen]) != null)
                {
                    // Characters are appended as found, so a field with the same character twice
                    // reports it twice.
                    szChar = szChar + sz[iLen];
                }
                iLen++;
            }

            // The result is false only when no character of the input occurs in the set.
            return var_ScanAccentAcute;
        }

        /// <summary>
        /// Wraps IndexOf so that "not found" becomes null instead of -1. A hit at position 0 still
        /// returns 0, which is non-null, so callers must test against null rather than for a
        /// positive value.
        /// </summary>
        private static int? Strchr(string originalString, char charToSearch)
        {
            // Finds the first occurrence of a given character in a string.
            int? result = originalString.IndexOf(charToSearch);
            // IndexOf never returns null, so result.Value is always safe to read here; -1 is the
            // only value mapped to null.
            if (result.Value > -1)
            {
                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
