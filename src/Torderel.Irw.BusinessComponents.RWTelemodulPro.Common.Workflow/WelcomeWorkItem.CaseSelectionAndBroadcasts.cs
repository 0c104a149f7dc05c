/*
 * Holds the WelcomeWorkItem's handlers for loading cases and for the lookups and dialogs around
 * them. A case chosen on the welcome screen arrives as FallLoaded. LoadOneCase pulls its XML, PDF
 * and RTF blobs through tmVerwaltungService, the result goes into the Filename and StateDataLoaded
 * state, and then the tax number and customer info are checked. Case lists from the selection or
 * the host land in the TmCaseList state, and a change there resets the per-list memory in
 * canceledKundeninfoFiles. Other handlers fill the Bundesland and Finanzamt state arrays from
 * myERiCClassClass, close the tax-number and client-number dialogs, track open PDF views and fetch
 * update metadata over HTTP.
 */
using Torderel.Framework;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Interop.ERiCCom;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.BusinessComponents.Telemodul.Common.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    public partial class WelcomeWorkItem : WorkItemBase
    {
        /// <summary>
        /// Loads the chosen case into state, then makes sure it has a tax number and a valid
        /// customer info, building the latter from the case's numbers when the loaded data lacks
        /// it.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.FallLoaded")]
        public void TmSelectionFallLoaded(object sender, DataEventArgs<TMCase> e)
        {
            // Only FallLoaded events raised by this work item itself are handled, so another work
            // item's case never replaces this state.
            if (sender == this && e != null)
            {
                // Starts empty. LoadOneCase fills it only when blob data is found, so a case
                // without a blob leaves an empty TmXmlTaxData and an empty file name in state.
                TmXmlTaxData myTaxData = new TmXmlTaxData();
                string filename = string.Empty;
                this.LoadOneCase(e.Data, ref myTaxData, ref filename);
                // Both entries are written even when nothing was loaded, which replaces any
                // earlier case.
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.Filename"] = filename;
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = myTaxData;
                // The checks below run only when the case matched a row by file name and its blob
                // was read; otherwise the tax data is left unchecked.
                if (!string.IsNullOrEmpty(filename))
                {
                    // A file already in canceledKundeninfoFiles was loaded without valid customer
                    // info earlier in this list, and the flag carries that into the steps below.
                    this.m_MandantennummerCanceled = this.canceledKundeninfoFiles.Contains(filename);
                    // The flag is false for a missing or empty tax number in the loaded XML, and
                    // only then is OnGetSteuernummer called.
                    this.hasSteuernummer = !string.IsNullOrEmpty(myTaxData.GetSteuernummer());
                    if (!this.hasSteuernummer)
                    {
                        this.OnGetSteuernummer();
                    }

                    this.hasMandantennummer = ValidKundeninfo(myTaxData);
                    if (!this.hasMandantennummer)
                    {
                        // falls keine gültige kundeninfo in der eric zurückgegeben wird, wird die kundeninfo aus Beraternummer, Mandantennummer und jahr zusammengebaut
                        // berater/mandant/jahr
                        if (e.Data.Berater != -1 && e.Data.Mandant != -1 && e.Data.Jahr != -1)
                        {
                            // Uses invariant culture so no group separators appear. For example,
                            // Berater 4711, Mandant 12 and Jahr 5 give "4711/12/5".
                            string myKundeninfo = e.Data.Berater.ToString(CultureInfo.InvariantCulture) + "/" + e.Data.Mandant.ToString(CultureInfo.InvariantCulture) + "/" + e.Data.Jahr.ToString(CultureInfo.InvariantCulture);
                            myTaxData.SetKundeninfo(myKundeninfo);
                            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] = myTaxData;
                        }

                        // Checked again because the built value may still fail ValidKundeninfo, or
                        // nothing was set because one of the numbers was -1.
                        this.hasMandantennummer = ValidKundeninfo(myTaxData);
                    }

                    // The file is remembered only on its first failure. m_MandantennummerCanceled
                    // stays false on that load and becomes true when the same file is loaded again
                    // before the case list changes.
                    if (!this.hasMandantennummer && !this.m_MandantennummerCanceled && !this.canceledKundeninfoFiles.Contains(filename))
                    {
                        this.canceledKundeninfoFiles.Add(filename);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the case's row and blobs for TmSelectionFallLoaded. First the client id is
        /// resolved again from Berater and Mandant: if CheckBM accepts the pair, its MdtId is used;
        /// otherwise the id for 0/0 is used and WjBegin becomes 0. Both values are written back
        /// into the TMCase, so the caller's object changes.
        /// </summary>
        private void LoadOneCase(TMCase e, ref TmXmlTaxData myTaxData, ref string filenname)
        {
            int index = -1;
            int i = 0;
            IDataAccessService dataService = this.Services.Get<IDataAccessService>();
            int actualMdtId = e.MdtId;
            // Without the data service, or with either number at -1, the case keeps its own MdtId.
            if (dataService != null && e.Berater != -1 && e.Mandant != -1)
            {
                if (this.tmVerwaltungService.CheckBM(this.Context, e.Berater, e.Mandant))
                {
                    actualMdtId = dataService.GetMdtId(this.Context.DatabaseInfo, e.Berater, e.Mandant, 0);
                }
                else
                {
                    actualMdtId = dataService.GetMdtId(this.Context.DatabaseInfo, 0, 0, 0);
                    e.WjBegin = 0;
                }

                if (e.MdtId != actualMdtId)
                {
                    e.MdtId = actualMdtId;
                }
            }

            TmVerwaltungParams p = new TmVerwaltungParams
            {
                Uebermittelt = null,
                VersandstatusAmpel = e.VersandstatusAmpel,
                Id = e.Id,
                MdtId = actualMdtId,
                WJ  = e.WjBegin
            };

            var list = this.tmVerwaltungService.Get(this.Context, p).Value;
            // A null or empty list leaves index at -1, and the query keeps the case's own MdtId
            // and WjBegin.
            if (list != null && list.Count >= 1)
            {
                i = 0;
                // When several rows carry the case's file name, the last one wins. Its MdtId and
                // WJ replace the query values, so the blob request below targets that row.
                foreach (ITmVerwaltung myTmVerwaltung in list)
                {
                    if (e.Fall == myTmVerwaltung.Dateiname)
                    {
                        p.MdtId = myTmVerwaltung.MdtId;
                        p.WJ = myTmVerwaltung.WJ;
                        index = i;
                    }

                    i++;
                }
            }

            // Only the first blob row is used. PdfBlob and RtfBlob are cast straight to byte
            // arrays, so a null blob stays null.
            var blob = this.tmVerwaltungService.GetBlobData(this.Context, p).Value;
            if (blob != null && blob.Count > 0)
            {
                XmlDocument myDocument = new XmlDocument();
                try
                {
                    // Decodes with the process's default encoding; parsing from a string, LoadXml
                    // does not apply the XML's own encoding declaration.
                    Encoding myEncoding = Encoding.Default;

                    string myXml = myEncoding.GetString((byte[])blob[0].XmlBlob);

                    myDocument.LoadXml(myXml);
                    myTaxData.XmlDocumentTorderel = myDocument;
                    // The file name comes from the matched row only. Without a match, the caller's
                    // value stays as it was.
                    filenname = index >= 0 ? list[index].Dateiname : filenname;

                    myTaxData.PdfBlob = (byte[])blob[0].PdfBlob;
                    myTaxData.RtfBlob = (byte[])blob[0].RtfBlob;
                }
                catch (Exception)
                {
                    // Datei ... in Mandant ... beschädigt

                    string myTxt = "Datei/Fall " + (index >= 0 ? (object)list[index].LfdNr : e.Fall) + "in Mandant " + (index >= 0 ? (object)list[index].MdtId : p.MdtId) + "beschädigt. Fehler in Methode TmSelectionFallLoaded";

                    // A failing step shows a message naming the row's LfdNr and MdtId when a row
                    // matched, and the case's Fall and the queried MdtId otherwise. The tax data
                    // keeps whatever was set before the failing step.
                    var myButton = MessageBoxButtons.OK;
                    var myMessageboxIcon = MessageBoxIcon.Hand;

                    myMessageboxIcon = MessageBoxIcon.Asterisk;
                    MessageBox.Show(myTxt, "TM DÜ Rechnungswesen", myButton, myMessageboxIcon);
                }
            }
        }

        /// <summary>
        /// gets called after successful Login an MDT-Selection
        /// </summary>
        /// <param name="sender">The eventsender</param>
        /// <param name="e">DataEventArgs with Beginn of TM-conditions</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewOkClicked")]
        public void TmSelectionViewOkClicked(object sender, DataEventArgs<BindingList<TMCase>> e)
        {
            // The sender must be a TmSelectionWorkitem, since any other type throws on the cast.
            // Its list is taken only when BroadcastSetWelcomeWorkitem linked that selection to
            // this work item.
            if (((TmSelectionWorkitem)sender).WelcomeWorkitem == this && e != null)
            {
                // Writing this key is what the StateChanged handler below is registered for.
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = e.Data;
            }
        }

        /// <summary>
        /// The cases handed over (the host's SendFile, or the selection) become the list the
        /// welcome screen shows.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmCaseList")]
        public void OnTmCaseList(object sender, DataEventArgs<BindingList<TMCase>> e)
        {
            // Unlike the selection path there is no sender check, so any publisher of TmCaseList
            // replaces the list. A null e throws here.
            this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList"] = e.Data;
        }

        /// <summary>
        /// gets called after successful cancel at MDT-Selection
        /// </summary>
        /// <param name="sender">The eventsender</param>
        /// <param name="e">DataEventArgs with Beginn of TM-conditions</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmSelectionViewCancelClicked")]
        public void TmSelectionViewOkClicked(object sender, DataEventArgs<string> e)
        {
            var welcomeWi = ((TmSelectionWorkitem)sender).WelcomeWorkitem;
        }

        /// <summary>
        /// gets called after successful Login an MDT-Selection
        /// </summary>
        /// <param name="sender">The eventsender</param>
        /// <param name="e">DataEventArgs with Beginn of TM-conditions</param>
        [StateChanged("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.TmCaseList", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // A new case list starts with no remembered files, so m_MandantennummerCanceled is
            // false again on each file's first load.
            this.canceledKundeninfoFiles.Clear();
            var shellmanager = Services.Get<IShellManager>();
            // The main window is a Form only when its platform object is one; otherwise the
            // as-cast gives null and nothing changes.
            var hshell = shellmanager.StandardShellWorkspace.MainWindow.PlatformObject as Form;
            if (hshell != null)
            {
                // Form.Opacity takes values from 0 to 1 and caps larger ones at 1, so 100 makes
                // the window fully opaque.
                hshell.Opacity = 100;
            }
        }

        /// <summary>
        /// this is for the regional competenz
        /// </summary>
        /// <param name="sender">The eventsender</param>
        /// <param name="e">DataEventArgs with Beginn of TM-conditions</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetBundesland")]
        public void OnTmGetBundesland(object sender, DataEventArgs<string> e)
        {
            // EricGetFinanzamt with "L" fills this string with XML whose entries carry
            // FinanzamtLandNummer and Name elements, as read below.
            var EricHoleFinanzamtLandNummern = string.Empty; ////Name=ChildNodes Value=InnerText
            this.myERiCClassClass.EricGetFinanzamt("L", ref EricHoleFinanzamtLandNummern);
            XmlDocument myXmlDocument = new XmlDocument();
            try
            {
                // Any failure from here on is swallowed by the empty catch and leaves the
                // Bundesland state unchanged. That covers unparsable XML, a missing list node, an
                // empty list or a missing entry element.
                myXmlDocument.LoadXml(EricHoleFinanzamtLandNummern);
                // local-name() finds the element whatever namespace the document uses.
                XmlNode myNode = myXmlDocument.SelectSingleNode("//*[local-name() = 'EricHoleFinanzamtLandNummern']");

                XmlNodeList myNodeList = myNode.ChildNodes;

                string[] myArray = new string[myNode.ChildNodes.Count];
                myArray[0] = string.Empty;

                for (int i = 0; i < myNodeList.Count; i++)
                {
                    string myValue = string.Empty;

                    XmlNode myOneEntry = myNode.ChildNodes[i];

                    string myFinAmtLandNummer = myOneEntry["FinanzamtLandNummer"].InnerText;
                    string myName = myOneEntry["Name"].InnerText;

                    // A name that already has a parenthesis is kept as the label, unless that
                    // parenthesis opens with "(Z". All others get the number appended, so Name
                    // "Nord" with number 7 becomes "Nord (7)".
                    if (myName.IndexOf("(", 0) != -1 && myName.IndexOf("(Z", 0) == -1)
                    {
                        myValue = myName;
                    }
                    else
                    {
                        myValue = myName + " (" + myFinAmtLandNummer + ")";
                    }

                    myArray[i] = myValue;
                }

                // This array keeps the XML's order, unlike the Finanzamt list, which is sorted.
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Bundesland"] = myArray;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Testet das Finanzamt
        /// </summary>
        /// <param name="sender">The eventsender</param>
        /// <param name="e">DataEventArgs with Beginn of TM-conditions</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetFinanzamt")]
        public void OnTmGetFinanzamt(object sender, DataEventArgs<string> e)
        {
            // Filled only when e is given. Otherwise LoadXml below gets an empty string and
            // throws, and the Finanzamt state stays unchanged.
            var EricHoleFinanzaemter = string.Empty;
            if (e != null)
            {
                this.myERiCClassClass.EricGetFinanzamt(e.Data, ref EricHoleFinanzaemter);
            }

            int bundesland = 0;

            if (e != null)
            {
                // A non-numeric code leaves bundesland at 0, so none of the rewrites below
                // applies.
                int.TryParse(e.Data, out bundesland);
            }

            XmlDocument myXmlDocument = new XmlDocument();

            try
            {
                myXmlDocument.LoadXml(EricHoleFinanzaemter);
                XmlNode myNode = myXmlDocument.SelectSingleNode("//*[local-name() = 'EricHoleFinanzaemter']");

                XmlNodeList myNodeList = myNode.ChildNodes;

                string[] myArray = new string[myNode.ChildNodes.Count];
                myArray[0] = string.Empty;

                for (int i = 0; i < myNodeList.Count; i++)
                {
                    string myValue = string.Empty;

                    XmlNode myOneEntry = myNode.ChildNodes[i];

                    string myBuFaNummer = myOneEntry["BuFaNummer"].InnerText;
                    string myName = myOneEntry["Name"].InnerText;
                    // Each label starts from BuFaNummer. At most one of the following rules fires,
                    // since bundesland has a single value, and ReplaceFirst changes only the first
                    // occurrence of the code.
                    myValue = myBuFaNummer;
                    if (bundesland == 11)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "11", string.Empty);
                    }

                    if (bundesland == 28)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "28", string.Empty);
                    }

                    if (bundesland == 91)
                    {
                        // For example, with bundesland 91 the value "9100" becomes "100": the
                        // first "91" is cut out and "1" put in its place.
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "91", "1");
                    }

                    if (bundesland == 92)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "92", "2");
                    }

                    if (bundesland == 30)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "30", "0");
                    }

                    if (bundesland == 22)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "22", string.Empty);
                    }

                    if (bundesland == 24)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "24", string.Empty);
                    }

                    if (bundesland == 26)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "26", "0");
                    }

                    if (bundesland == 40)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "40", "0");
                    }

                    if (bundesland == 23)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "23", string.Empty);
                    }

                    if (bundesland == 51)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "51", "1");
                    }

                    if (bundesland == 52)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "52", "2");
                    }

                    if (bundesland == 53)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "53", "3");
                    }

                    if (bundesland == 27)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "27", string.Empty);
                    }

                    if (bundesland == 10)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "10", "0");
                    }

                    if (bundesland == 32)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "32", "2");
                    }

                    if (bundesland == 31)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "31", "1");
                    }

                    if (bundesland == 21)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "21", string.Empty);
                    }

                    if (bundesland == 41)
                    {
                        myValue = WelcomeWorkItem.ReplaceFirst(myValue, "41", "1");
                    }

                    // The "Finanzamt " prefix is dropped before the label is built; a name without
                    // it passes unchanged.
                    myName = myName.Replace("Finanzamt ", string.Empty);
                    if (myName.LastIndexOf("(", 0, System.StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        myValue = myName;
                    }
                    else
                    {
                        myValue = myName + " (" + myValue + ")";
                    }

                    myArray[i] = myValue;
                }

                // Every label begins with the name, so the sort orders offices by name. Array.Sort
                // on strings uses the current culture's comparison.
                Array.Sort(myArray);
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Finanzamt"] = myArray;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces only the first occurrence, wherever it is: ReplaceFirst("a11b11", "11", "")
        /// gives "ab11". If search is not found, text comes back unchanged. IndexOf(string)
        /// compares using the current culture.
        /// </summary>
        public static string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }

            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// checks the steuernummer with ERiC and stores the result in the state
        /// </summary>
        /// <param name="sender">eventsender</param>
        /// <param name="e">eventargs with steuernummer</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmGetSteuernummer")]
        public void OnTmGetSteuernummer(object sender, DataEventArgs<string> e)
        {
            // A return of 0 from EricPruefeSteuernummer counts as valid. Any other code, or a
            // missing e, stores false, so the state always holds a bool after this runs.
            if (e != null && this.myERiCClassClass.EricPruefeSteuernummer(e.Data) == 0)
            {
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer"] = true;
            }
            else
            {
                this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.Steuernummer"] = false;
            }
        }

        /// <summary>
        /// closes the steuernummer dialog after confirmation
        /// </summary>
        /// <param name="sender">eventsender</param>
        /// <param name="e">eventargs with steuernummer</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastSteuernummerOk")]
        public void BroadcastSteuernummerOk(object sender, DataEventArgs<string> e)
        {
            // Guard throws for a null e or e.Data before the sender is checked, so even events
            // meant for another work item must carry data.
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");
            if (sender == this)
            {
                // A dialog opened in its own shell (any shell workspace except the main one) is
                // closed together with that shell. Otherwise only the smart part is closed and its
                // reference dropped. broadcastSteuernummer 1 records the confirmation.
                if (this.workspace is IShellWorkspace
                    && this.workspace.Key != "Torderel.Irw.ShellWorkspace")
                {
                    this.PresentationManager.CloseShell(this.workspace as IShellWorkspace);
                    this.broadcastSteuernummer = 1;
                }
                else
                {
                    this.workspace.Close(this.tmStrNrSmartPart);
                    this.tmStrNrSmartPart = null;
                    this.broadcastSteuernummer = 1;
                }
            }
        }

        /// <summary>
        /// closes the steuernummer dialog after cancellation
        /// </summary>
        /// <param name="sender">eventsender</param>
        /// <param name="e">eventargs with cancel message</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastSteuernummerCancel")]
        public void BroadcastSteuernummerCancel(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");
            if (sender == this)
            {
                if (this.workspace is IShellWorkspace
                    && this.workspace.Key != "Torderel.Irw.ShellWorkspace")
                {
                    this.PresentationManager.CloseShell(this.workspace as IShellWorkspace);
                    // Same closing rule as BroadcastSteuernummerOk; -1 records the cancellation.
                    this.broadcastSteuernummer = -1;
                }
                else
                {
                    this.workspace.Close(this.tmStrNrSmartPart);
                    this.tmStrNrSmartPart = null;
                    this.broadcastSteuernummer = -1;
                }
            }
        }

        /// <summary>
        /// Counterpart of the tax-number handlers for the client-number dialog. It closes the shell
        /// or tmMdtNrSmartPart and sets broadcastMandantennummer to 1.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastMandantennummerOk")]
        public void BroadcastMandantennummerOk(object sender, DataEventArgs<string> e)
        {
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");
            if (sender == this)
            {
                if (this.workspace is IShellWorkspace
                    && this.workspace.Key != "Torderel.Irw.ShellWorkspace")
                {
                    this.PresentationManager.CloseShell(this.workspace as IShellWorkspace);
                    this.broadcastMandantennummer = 1;
                }
                else
                {
                    this.workspace.Close(this.tmMdtNrSmartPart);
                    this.tmMdtNrSmartPart = null;
                    this.broadcastMandantennummer = 1;
                }
            }
        }

        /// <summary>
        /// closes the mandantennummer dialog after cancellation
        /// </summary>
        /// <param name="sender">eventsender</param>
        /// <param name="e">eventargs with cancel message</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.NotifyBroadcastMandantennummerCancel")]
        public void BroadcastMandantennummerCancel(object sender, DataEventArgs<string> e)
        {
            // Same as BroadcastMandantennummerOk, but broadcastMandantennummer becomes -1.
            Guard.ArgumentNotNull(e, "e");
            Guard.ArgumentNotNull(e.Data, "e.Data");
            if (sender == this)
            {
                if (this.workspace is IShellWorkspace
                    && this.workspace.Key != "Torderel.Irw.ShellWorkspace")
                {
                    this.PresentationManager.CloseShell(this.workspace as IShellWorkspace);
                    this.broadcastMandantennummer = -1;
                }
                else
                {
                    this.workspace.Close(this.tmMdtNrSmartPart);
                    this.tmMdtNrSmartPart = null;
                    this.broadcastMandantennummer = -1;
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.SetWelcomeWorkitem")]
        public void BroadcastSetWelcomeWorkitem(object sender, DataEventArgs<TmSelectionWorkitem> e)
        {
            // Links a selection work item to this one. TmSelectionViewOkClicked accepts a case
            // list only from a selection linked this way.
            if (e != null && e.Data != null)
            {
                e.Data.WelcomeWorkitem = this;
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PDFViewOpen")]
        public void BroadcastPDFViewOpen(object sender, DataEventArgs<string> e)
        {
            if (e != null)
            {
                // Records the name of each opened PDF; the close handler takes it out again.
                this.openedPDFFiles.Add(e.Data);
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.PDFViewClose")]
        public void BroadcastPDFViewClose(object sender, DataEventArgs<string> e)
        {
            if (e != null)
            {
                this.openedPDFFiles.Remove(e.Data);
                // Only the first view whose JobDefinition.Filename equals the name is dropped.
                // Leaving the loop right after Remove keeps the enumerator from moving on over the
                // changed collection.
                foreach (var oneView in this.openedPDFViews)
                {
                    if (oneView.JobDefinition.Filename == e.Data)
                    {
                        this.openedPDFViews.Remove(oneView);
                        break;
                    }
                }
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.GetTempDir")]
        public void BroadcastGetTempDir(object sender, DataEventArgs<string> e)
        {
            // The sender must be an EricInfoWorkItem, and the directory is handed back by setting
            // its TempDir. Any other sender throws on the cast.
            var wi = (EricInfoWorkItem)sender;
            wi.TempDir = this.GetTempDir();
        }

        /// <summary>
        /// Overwrites the recipient's name, street, postal code and town in the loaded case's XML
        /// with the office data myERiCClassClass reads for myFinanzamt. It needs a case in
        /// StateDataLoaded with XmlDocumentTorderel set. Nodes missing from the document are
        /// skipped.
        /// </summary>
        public void SetEmpfaenger(string myFinanzamt)
        {
            TmXmlTaxData taxData = (TmXmlTaxData)this.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];

            TMFinanzamtsdatenstruktur_V2 finanzamtsdaten = new TMFinanzamtsdatenstruktur_V2();
            this.myERiCClassClass.EricFinanzamtsdatenLesen(myFinanzamt, ref finanzamtsdaten);

            XmlNode nameEmpfaenger = taxData.XmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/EMPFAENGER/NAME");
            XmlNode strasseEmpfaenger = taxData.XmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/EMPFAENGER/STRASSE");
            XmlNode plzEmpfaenger = taxData.XmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/EMPFAENGER/PLZ");
            XmlNode ortEmpfaenger = taxData.XmlDocumentTorderel.SelectSingleNode("/ERKLAERUNGS_UEBERMITTLUNG/PRUEFSATZ/EMPFAENGER/ORT");

            if (nameEmpfaenger != null)
            {
                nameEmpfaenger.InnerText = finanzamtsdaten.Finanzamtsname;
            }

            if (strasseEmpfaenger != null)
            {
                strasseEmpfaenger.InnerText = finanzamtsdaten.Strasse;
            }

            if (plzEmpfaenger != null)
            {
                plzEmpfaenger.InnerText = finanzamtsdaten.PLZ;
            }

            if (ortEmpfaenger != null)
            {
                ortEmpfaenger.InnerText = finanzamtsdaten.Ort;
            }
        }

        /// <summary>
        /// Downloads the update metadata, matches it against the installed base version through
        /// tmEnvironmentService and returns the result. urlToShow, torderelVersion and
        /// minimumVersion are written only when that step succeeds. A failed download leaves the
        /// body empty, and an empty or broken body ends in an IOException instead of a result.
        /// </summary>
        public CheckUpdateResult CheckMetadata(ref OptionenAlle myParOptionenAlle, ref string urlToShow, ref string torderelVersion, ref string minimumVersion)
        {
            StringBuilder myStringBuilder = new StringBuilder();
            byte[] myBufferRead = new byte[8192];

            // The application setting TorderelTmUpdateUrl names the update server; without it the vendor's is asked.
            var myHttpWebRequest = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["TorderelTmUpdateUrl"] ?? "http://downloads.example/files/pub/download/metadata2.xml");

            // A proxy is set only when both address and port are non-empty. A malformed address
            // makes WebProxy throw, the exception is ignored, and the request keeps its default
            // proxy.
            if (myParOptionenAlle != null && myParOptionenAlle.OptionenProxy != null && myParOptionenAlle.OptionenProxy.StrProxyAdresse != string.Empty && myParOptionenAlle.OptionenProxy.StrProxyPort != string.Empty)
            {
                try
                {
                    myHttpWebRequest.Proxy = new WebProxy("http://" + myParOptionenAlle.OptionenProxy.StrProxyAdresse + ":" + myParOptionenAlle.OptionenProxy.StrProxyPort);
                }
                catch (Exception)
                {
                }
            }

            // Credentials need both user and password. They go onto whatever proxy the request has
            // at this point, the configured one or the default.
            if (myParOptionenAlle != null && myParOptionenAlle.OptionenProxy != null && myParOptionenAlle.OptionenProxy.ReadProxyPasswort() != string.Empty && myParOptionenAlle.OptionenProxy.StrProxyUser != string.Empty)
            {
                myHttpWebRequest.Proxy.Credentials = new NetworkCredential(myParOptionenAlle.OptionenProxy.StrProxyUser, myParOptionenAlle.OptionenProxy.ReadProxyPasswort());
            }

            try
            {
                HttpWebResponse myHttpWebResponse = null;
                try
                {
                    // Only a 407 from the proxy and a malformed URI are reported to the user.
                    // Other web errors leave myHttpWebResponse null and the body empty.
                    myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse();
                }
                catch (System.Net.WebException ex)
                {
                    if (ex.Response is HttpWebResponse && (ex.Response as HttpWebResponse).StatusCode == HttpStatusCode.ProxyAuthenticationRequired)
                    {
                        var myButtons = MessageBoxButtons.OK;
                        var myMessageboxIcon = MessageBoxIcon.Asterisk;

                        myMessageboxIcon = MessageBoxIcon.Asterisk;
                        MessageBox.Show("Der Remoteserver hat einen Fehler zurückgegeben:\r\n" + "(407) Proxyauthentifizierung erforderlich.\r\n" + "Bitte hinterlegen Sie in den Telemodul-Einstellungen einen Proxyserver.", "TM DÜ Rechnungswesen", myButtons, myMessageboxIcon);
                    }
                }
                catch (System.UriFormatException ex)
                {
                    var myButtons = MessageBoxButtons.OK;
                    var myMessageboxIcon = MessageBoxIcon.Asterisk;

                    myMessageboxIcon = MessageBoxIcon.Asterisk;
                    MessageBox.Show("Der Remoteserver hat einen Fehler zurückgegeben:\r\n" + ex.Message + "\r\nBitte hinterlegen Sie in den Telemodul-Einstellungen einen Proxyserver.", "TM DÜ Rechnungswesen", myButtons, myMessageboxIcon);
                }

                if (myHttpWebResponse != null)
                {
                    Stream myHttpResponseStream = myHttpWebResponse.GetResponseStream();
                    int myBytesRead = 0;
                    // Reads the body in 8192-byte chunks and decodes each as ASCII, so bytes above
                    // 127 turn into '?'. A null stream leaves myBytesRead at 0, which ends the
                    // loop after one pass.
                    do
                    {
                        if (myHttpResponseStream != null)
                        {
                            myBytesRead = myHttpResponseStream.Read(myBufferRead, 0, myBufferRead.Length);
                        }

                        if (myBytesRead != 0)
                        {
                            string myStrBytesRead = Encoding.ASCII.GetString(myBufferRead, 0, myBytesRead);

                            myStringBuilder.Append(myStrBytesRead);
                        }
                    }
                    while (myBytesRead > 0);

                    // Frees the connection for the next check (Mono keeps it busy until the response is closed).
                    myHttpWebResponse.Close();
                }
            }
            catch (WebException)
            {
            }

            XmlDocument myDocument = null;
            myDocument = new XmlDocument();

            var myCheckUpdateResult = CheckUpdateResult.TelemodulUpdateUnnecessary;
            try
            {
                // An empty body from a failed download fails to parse here, and the catch turns
                // that into an IOException with the resource text.
                myDocument.LoadXml(myStringBuilder.ToString());

                string compversionbasis = this.tmEnvironmentService.GetCompVersionBasis();
                TMUpdateInfo updateInfoStruct = new TMUpdateInfo(); //// struct with update inforamtion
                // The result of GetMatchingUpdate is cast directly to CheckUpdateResult, and
                // updateInfoStruct supplies the three ref outputs.
                myCheckUpdateResult = (CheckUpdateResult)this.tmEnvironmentService.GetMatchingUpdate(compversionbasis, myDocument, ref updateInfoStruct);
                urlToShow = updateInfoStruct.StrUrl;
                torderelVersion = updateInfoStruct.CurrentVersion;
                minimumVersion = updateInfoStruct.MinimumVersion;
            }
            catch (Exception)
            {
                myCheckUpdateResult = CheckUpdateResult.TelemodulUpdateNotFound;
                throw new IOException(Resource.WelcomeWorkItem_CheckMetadata_Metadaten_beschädigt__Fehler_in_Methode_CheckMetaData);
            }

            return myCheckUpdateResult;
        }

        /// <summary>
        /// Runs once, on the first idle moment after loading. It unsubscribes itself first so later
        /// idle events do not repeat the messages, and with automation set no message is shown at
        /// all.
        /// </summary>
        private void IdleAfterLoaded(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= this.IdleAfterLoaded;

            if (!this.automation)
            {
                string checkNet474 = "Torderel.RWTelemodulPro.Application.GlobalShares.00027";
                if (!string.IsNullOrEmpty(checkNet474))
                {
                    // A message object that cannot be found is skipped without error.
                    IMessageObject msgNmGrp92 = this.messageManager.GetMessageObject(checkNet474);
                    if (msgNmGrp92 != null)
                    {
                        this.messageManager.Show(this, msgNmGrp92);
                    }
                }

                // The second message also depends on the RadioUebermittlungsVerfahrenNeu option;
                // other values show only the first message.
                if (this.myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 0 || this.myOptionenAlle.OptionenVerfahren.RadioUebermittlungsVerfahrenNeu == 1)
                {
                    IMessageObject msgNmGrp1 = this.messageManager.GetMessageObject("Torderel.RWTelemodulPro.Application.GlobalShares.00001");
                    if (msgNmGrp1 != null)
                    {
                        this.messageManager.Show(this, msgNmGrp1);
                    }
                }
            }
        }

        /// <summary>
        /// Shows message 00005 when the message manager returns an object for it; nothing else
        /// happens.
        /// </summary>
        private void InstallierenSieDieSendekomponente()
        {
            IMessageObject msgNmGrp1 = this.messageManager.GetMessageObject("Torderel.RWTelemodulPro.Application.GlobalShares.00005");
            if (msgNmGrp1 != null)
            {
                this.messageManager.Show(this, msgNmGrp1);
            }
        }

        /// <summary>
        /// Starts the executable named by tmEnvironmentService with a fixed request document as its
        /// command line. Any failure to find or start it is swallowed by the inner catch, so no
        /// message appears.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.LexinformLink")]
        public void LexinformLinkClicked(object sender, DataEventArgs<string> e)
        {
            GetDefaultBrowserPath();
            try
            {
                try
                {
                    string exePath = this.tmEnvironmentService.GetLexinformExeWithPath();
                    string strParameter = "<RequestData><ForceRzConnection>True</ForceRzConnection><DocumentNumbers><DocumentNumber>1020909</DocumentNumber></DocumentNumbers></RequestData>";
                    System.Diagnostics.Process.Start(exePath, strParameter);
                }
                catch
                {
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
    }
}
