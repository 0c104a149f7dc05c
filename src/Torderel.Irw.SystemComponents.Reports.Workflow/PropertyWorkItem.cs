/*
 * Builds and shows a property panel (a GroupWorkspace) for report settings held as XML. The panel
 * can show one report, or a merged view of several selected reports or packages. Setting
 * CurrentReport or SelectedReports creates or clears the group through PrepareGroup and fills it
 * through DoEigenschaften. The group then appears either at once or on the next Application.Idle,
 * depending on DelayedShow. For a multi-selection, DoUebergreifendeEigenschaften writes a merged
 * Settings element into the same document and hooks text-change events, so that edits flow back
 * into each selected report through SettingsChanged. RunProperty must have set m_Workspace before
 * any group is prepared, and OnTerminated unhooks the idle handler and releases every held
 * reference.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Validation;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.Reports.Kernel.XmlNodeTypeDescriptor;
using Torderel.Irw.SystemComponents.Reports.Presentation;


namespace Torderel.Irw.SystemComponents.Reports.Workflow
{
    /// <summary>
    /// Das <see cref="PropertyWorkItem"/> stellt die Eigenschaften eines einzelnen Reports, mehrerer Reports oder eines Pakets dar.
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.Reports.PropertyWorkItem")]
    public class PropertyWorkItem : WorkItemBase, IPropertyWorkItem
    {
        #region Felder

        // Referenzen
        private IWorkspace m_Workspace;
        /// <summary>
        /// Service references are injected through the constructor and set to null again in
        /// OnTerminated.
        /// </summary>
        private IWorkItemManager m_WorkItemManager;
        private IMessageManager m_MessageManager;
        private IExtendedPresentationManager m_ExtendedPresentationManager;

        /// <summary>
        /// Die View für das Property-FN
        /// </summary>
        private GroupWorkspace m_Group;

        /// <summary>
        /// es gibt mehr als ein Paket
        /// </summary>
        private bool m_MorePakets;

        /// <summary>
        /// der aktuell zu bearbeitende Report
        /// </summary>
        private XPathNavigator m_CurrentReport;

        /// <summary>
        /// die ID des Pakets
        /// </summary>
        private string m_PaketID;

        /// <summary>
        /// die Menge der Reports
        /// </summary>
        private XPathNavigator m_SelectedReports;

        /// <summary>
        /// verzögertes Anzeigen
        /// </summary>
        private bool m_DelayedShow;

        #region Überstundendialog

        /// <summary>
        /// Set by AddAdditionalPanel and handed to the group on every ShowGroupInternal.
        /// OnTerminated disposes it when it implements IDisposable.
        /// </summary>
        private object m_AdditionalPanel;

        #endregion Überstundendialog

        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        private static extern bool LockWindowUpdate(IntPtr hWndLock);

        #endregion

        /// <summary>
        /// Entfernt Revosrheinträge aus dem Report
        /// </summary>
        public bool UebernehmenSpezial { get; set; }

        /// <summary>Ermittelt oder legt den aktuellen Report fest</summary>
        /// <value>Der XmlNode des aktuellen Reports</value>
        public XPathNavigator CurrentReport
        {
            get { return m_CurrentReport; }
            set
            {
                // Assigning null while no report is set does nothing, so the group is not cleared
                // or rebuilt.
                if (m_CurrentReport == null && value == null)
                { return; }
                m_CurrentReport = value;
                if (m_CurrentReport != null)
                {
                    // The new report must be a named node. The multi-selection is dropped so that
                    // only this report feeds the panel, and the idle timer label then reads as a
                    // single report.
                    Guard.ArgumentMatchesCondition(m_CurrentReport.Name != null, "no Report");
                    m_SelectedReports = null;
                    // PrepareGroup must run first because it creates or clears m_Group, which
                    // DoEigenschaften then fills and shows.
                    PrepareGroup();
                    DoEigenschaften();
                }
                else
                {
                    // With no report, the group is only cleared and shown in the workspace,
                    // leaving an empty panel.
                    PrepareGroup();
                }
            }
        }

        /// <summary>Ermittelt oder legt die gewählten Reports fest</summary>
        /// <value>Der XmlNode der gewählten Reports</value>
        public XPathNavigator SelectedReports
        {
            get { return m_SelectedReports; }
            set
            {
                // Assigning null while no selection is set does nothing.
                if (m_SelectedReports == null && value == null)
                { return; }
                m_SelectedReports = value;
                // A multi-selection replaces any single report and resets the multi-package flag
                // before that flag is worked out again below.
                m_CurrentReport = null;
                m_MorePakets = false;
                if (m_SelectedReports != null)
                {
                    // The value may point anywhere in the tree. If it is not the SelectedReports
                    // element itself, the nearest SelectedReports ancestor is used, and with no
                    // such ancestor the selection becomes null.
                    if (m_SelectedReports.Name != "SelectedReports")
                    {
                        m_SelectedReports = m_SelectedReports.SelectSingleNode("ancestor::SelectedReports");
                    }
                    if (m_SelectedReports != null)
                    {
                        if (isPaket)
                        {
                            // More than one selected Reports element means several packages are
                            // merged. DoUebergreifendeEigenschaften then uses the package ID Multi
                            // instead of a real PaketID.
                            m_MorePakets = m_SelectedReports.Select(".//Reports[@Selected='true']").Count > 1;
                        }
                        else
                        {
                            // Only selected reports without IgnoreSettings are counted. None
                            // clears the selection, exactly one falls back to the single-report
                            // path, and two or more go on to the merged build.
                            XPathNodeIterator xaktreports = m_SelectedReports.Select(".//Report[@Selected='true' and not(@IgnoreSettings='true')]");
                            if (xaktreports.Count == 0)
                            {
                                m_SelectedReports = null;
                            }
                            else if (xaktreports.Count == 1)
                            {
                                xaktreports.MoveNext();
                                // Assigning the property rather than the field runs the full
                                // single-report path, which clears m_SelectedReports again. The
                                // return skips the merged build.
                                CurrentReport = xaktreports.Current; // dann halt ganz normal behandeln
                                return;
                            }
                        }
                        // Package mode always reaches the merged build, whatever the number of
                        // reports selected.
                        DoUebergreifendeEigenschaften();
                    }
                }
                // Reached when the value was null, had no SelectedReports ancestor, or selected no
                // report. The panel is cleared and shown immediately, without waiting for
                // DelayedShow.
                if (m_SelectedReports == null)
                {
                    PrepareGroup();
                    m_Group.Show();
                }
            }
        }

        /// <summary>
        /// Mode is a flag set; the checks below test single bits or the bits under
        /// PropertyMode.mask.
        /// </summary>
        private PropertyMode m_Mode = PropertyMode.normal;

        /// <summary>
        /// Gibt an, was gerade in diesem Fenster bearbeitet wird
        /// </summary>
        public PropertyMode Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        /// <summary>
        /// isNormal and isPaket compare only the bits selected by PropertyMode.mask, so any other
        /// flag bits do not change their result.
        /// </summary>
        private bool isNormal { get { return (m_Mode & PropertyMode.mask) == PropertyMode.normal; } }
        private bool isPaket { get { return (m_Mode & PropertyMode.mask) == PropertyMode.paket; } }

        /// <summary>Ermittelt oder legt das verzögerte Anzeigen fest</summary>
        /// <value>true, wenn die Eigenschaften verzögert angezeigt werden</value>
        public bool DelayedShow
        {
            get { return m_DelayedShow; }

            set
            {
                // Turning the delay off while it was on shows the group at once. The idle handler
                // is then removed, so a queued idle show does not display it again.
                if (m_DelayedShow && value == false)
                {
                    ShowGroupInternal();
                }
                m_DelayedShow = value;
                //Delayed show muss über idle angezeigt werden, da vorher zu viel vom Parent aktualisiert wird
                System.Windows.Forms.Application.Idle -= new EventHandler(IdleShowGroup);
                System.Windows.Forms.Application.Idle -= new EventHandler(IdleShowGroup);
            }
        }

        /// <summary>
        /// Fügt eine zusätzliche Gui hinzu (z.B für den Überstundendialog)
        /// </summary>
        /// <param name="o">das neue Gui-Element</param>
        public void AddAdditionalPanel(object o)
        {
            // Only stored here; the panel reaches the group on the next ShowGroupInternal.
            m_AdditionalPanel = o;
        }

        /// <summary>
        /// Selektiert ein Element nach Kategorie und Beschreibung
        /// </summary>
        /// <param name="category">die Kategorie</param>
        /// <param name="description">die Beschreibung</param>
        public void Select(string category, string description)
        {
            // Does nothing before the first PrepareGroup has created the group.
            if (m_Group != null)
            {
                m_Group.Select(category, description);
            }
        }

        /// <summary>
        /// Selektiert ein Element nach Message ID
        /// </summary>
        /// <param name="messageid">die MessageID</param>
        /// <returns>true wenn eine Eigenschaft ausgewählt wurde, sonst false</returns>
        public bool Select(string messageid)
        {
            // Returns false when no group exists yet; otherwise it returns whatever the group's
            // own lookup returns.
            return (m_Group != null) && (m_Group.Select(messageid));
        }

        /// <summary>
        /// anzahl der zu öffnenden Kategorien
        /// </summary>
        public int OpenPropsCount { get; set; }

        /// <summary>
        /// eventbroker publiziert, dass Eigenschaften geändert wurden
        /// </summary>
        /// <param name="sender">der Parameter</param>
        /// <param name="e">EventArgs.</param>
        [EventSubscription("Torderel.Irw.Common.Report.PropertyChanged")]
        public void PropertyChanged(object sender, EventArgs e)
        {
            // fehler becomes true as soon as any validation yields a message of severity Error.
            bool fehler = false;
            IValidationMessageMapper mapper = Services.Get<IValidationMessageMapper>();

            // The skip flag is tested first, so a mode that has both skip and center takes this
            // branch. Here the sender's subtree, when it is an XPathNavigatorEx, and the current
            // report's Settings are validated.
            if ((m_Mode & PropertyMode.skip) == PropertyMode.skip)
            {
                var navi = sender as XPathNavigatorEx;
                if (navi != null)
                {
                    var val = Validate(navi, "", "");
                    var messages = mapper.ConvertToMessageCollection(val);
                    fehler |= messages.ContainsSeverity("Error", true);
                }
                if (m_CurrentReport != null)
                {
                    var val = Validate((XPathNavigatorEx)m_CurrentReport.SelectSingleNode("Settings"), "", "");
                    var messages = mapper.ConvertToMessageCollection(val);
                    fehler |= messages.ContainsSeverity("Error", true);
                }
            }
            else if ((m_Mode & PropertyMode.center) == PropertyMode.center)
            {
                if (m_CurrentReport != null)
                {
                    if (m_Group != null)
                    {
                        var val = Validate((XPathNavigatorEx)m_CurrentReport.SelectSingleNode("Settings"), "", "");
                        var messages = mapper.ConvertToMessageCollection(val);
                        fehler |= messages.ContainsSeverity("Error", true);
                    }
                }
                if (m_Group != null)
                {
                    m_Group.EnabledAktualisieren(!fehler);
                }
            }
        }

        /// <summary>
        /// Übernimmt die benötigten Dienste
        /// </summary>
        #region Services
        [InjectionConstructor]
        public PropertyWorkItem([ServiceDependency] IWorkItemManager workItemManager, [ServiceDependency] IMessageManager messageManager, [ServiceDependency] IExtendedPresentationManager extendedPresentationManager)
        {
            // The three services are stored for the lifetime of the work item.
            m_WorkItemManager = workItemManager;
            m_MessageManager = messageManager;
            m_ExtendedPresentationManager = extendedPresentationManager;

            // Starting with DelayedShow true makes the first ShowGroup defer the display to
            // Application.Idle. The setter also removes any idle handler.
            DelayedShow = true;
            // Two categories are opened by default, and PrepareGroup copies this value into the
            // group on each rebuild.
            OpenPropsCount = 2;
        }
        #endregion

        /// <summary>
        /// OnRunStarted
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();

            // RunProperty resolves m_Workspace, which PrepareGroup needs. CurrentReport and
            // SelectedReports must therefore only be set after the work item has run.
            RunProperty();
        }

        /// <summary>
        /// Holt den Standard-Workspace zur Anzeige von Views.
        /// </summary>
        /// <exception cref="DefaultWorkspaceKeyEmptyException">Für einen Workspace ist kein Schlüssel
        /// im JobFrame-Block definiert.</exception>
        /// <exception cref="DefaultWorkspaceKeyNotExistsException">Der Default-Workspace
        /// wurde nicht gefunden.</exception>
        private void RunProperty()
        {
            // Workspace muss bekannt sein.
            if (DefaultWorkspaceKey.Length == 0)
            {
                // An empty DefaultWorkspaceKey stops the run before any lookup is made.
                throw new DefaultWorkspaceKeyEmptyException("RunPropertyWorkItem");
            }

            // Default Workspace holen
            m_Workspace = Workspaces.Get(DefaultWorkspaceKey);
            // A key that names no registered workspace is reported by its own exception type.
            if (m_Workspace == null)
            {
                throw new DefaultWorkspaceKeyNotExistsException();
            }
        }

        /// <summary>
        /// Erstellt die Eigenschaften für die ausgewählten Reports
        /// </summary>
        private void DoUebergreifendeEigenschaften()
        {
            // Builds one merged Report node from all selected reports and shows its settings as
            // one set of controls.
            if (m_SelectedReports != null)
            {
                XPathNavigatorEx uebernavi = null;
                try
                {
                    // The group is cleared before the merge and its StoreMode is set to neu,
                    // whereas single reports use update.
                    PrepareGroup();

                    XPathNodeIterator xreportlist;
                    using (new TimerHelper("DoUebergreifendeEigenschaften Teil 1"))
                    {
                        // der Mode wird erstmal auf Neu gesetzt
                        m_Group.StoreMode = StoreModeTypes.neu;

                        // Package mode takes the Report children of every selected Reports
                        // element, leaving out those with IgnoreSettings. Otherwise every selected
                        // Report is used.
                        xreportlist = m_SelectedReports.Select(isPaket ? ".//Reports[@Selected='true']/Report[not(@IgnoreSettings='true')]" : ".//Report[@Selected='true']");

                        // falls es ein Paket ist ...
                        if (isPaket)
                        {
                            if (m_MorePakets)
                            {
                                // All packages of a multi-package selection share the merged node
                                // named P plus Multi.
                                m_PaketID = "Multi";
                            }
                            else
                            {
                                // Exactly one selected Reports element exists here; its PaketID is
                                // trimmed, so an ID stored as " 12 " becomes the node name P12.
                                var xnavi1 = m_SelectedReports.SelectSingleNode(".//Reports[@Selected='true']");
                                Guard.ArgumentMatchesCondition(xnavi1.Name == "Reports", "no Reports");
                                m_PaketID = xnavi1.GetAttribute("PaketID", "");
                                //  Probleme mit der ID bei Fehldaten umgehen
                                m_PaketID = m_PaketID.Trim();
                            }
                        }

                        // ein neues Settings-Element erstellen, um die Werte der Controls im Multiselect abzulegen
                        // dabei einen eventuell vorhandenen Inhalt für Multi löschen
                        uebernavi = ((XPathNavigatorEx)m_SelectedReports.SelectSingleNode("/")).AppendChilds(isPaket ? "/Reports/Union/P" + m_PaketID + "/Report" : "/Reports/Multi/Report") as XPathNavigatorEx;
                        // The merged node lives under /Reports/Multi, or under /Reports/Union/P
                        // plus the package ID, in the same document as the reports. Emptying it
                        // removes content left over from an earlier merge into the same node, and
                        // the group title becomes the GUID attribute of the document root.
                        if (uebernavi != null)
                        {
                            uebernavi.InnerXml = "";
                            m_Group.Text = uebernavi.SelectSingleNode("/").GetAttribute("GUID", "");
                        }

                        // The merged node gets its own Settings and Descriptions children, which
                        // the loop below fills.
                        XPathNavigatorEx uebersettingsnavi = (XPathNavigatorEx)uebernavi.AppendChilds("Settings");
                        XPathNavigator ueberdescnavi = uebernavi.AppendChilds("Descriptions");

                        // cnt counts down so that the last report can be recognised. Any earlier
                        // report with the listed GUID is skipped, and the first other report sets
                        // cnt to 0 so that every later report is processed. For the list [G, A,
                        // G], the first is skipped, A is processed, and the last G is processed
                        // too.
                        int cnt = xreportlist.Count;
                        foreach (XPathNavigator report in xreportlist)
                        {
                            //der letzte Report ist ausschlaggebend, dnan!
                            cnt--;
                            // After cnt has been set to 0, later iterations drop it below zero, so
                            // the GUID test runs only until the first processed report.
                            if (cnt > 0)
                            {
                                //ist nicht der letzte das GoB und die Journale werden komplett nicht behandelt
                                string repguid = report.GetAttribute("GUID", "");
                                if (repguid == "66D3CA3A-E7F5-43df-B35A-AD2C26626733")
                                {
                                    continue;
                                }
                                else
                                {
                                    cnt = 0;
                                }
                            }

                            //sammle die Descriptions der alle mit MultiSelect = true udn teilweise mit Settingsnamen versehen sind
                            string dateswitch = null;

                            //es muss darauf geachtet werden, dass die Descriptions-Elemente nicht doppelt im neuen Ergebnis landen
                            foreach (XPathNavigator descnavi in report.Select("./Descriptions/Description[" + (isPaket ? "@Union='true' or @Paket='true']" : "@MultiSelect='true']")))
                            {
                                var desname = descnavi.GetAttribute("Name", "");
                                // A Description is added only once per Name, so the first
                                // processed report that carries that name supplies the copy.
                                if (ueberdescnavi.Select("./Description[@Name='" + desname + "']").Count == 0)
                                {
                                    ueberdescnavi.AppendChild(descnavi.Clone());
                                    // The date box description's outer XML is kept in dateswitch.
                                    // This variable is reset for each report, so only date
                                    // descriptions newly added from the current report count.
                                    if (descnavi.GetAttribute("ControlType", "") == "Torderel.Irw.BusinessComponents.Common.StandardUI.InternalShares.DateBoxSmartPart")
                                    {
                                        dateswitch = ((XPathNavigatorEx)descnavi).OuterXmlOhne;
                                    }
                                    else
                                    {
                                        if (descnavi.HasChildren)
                                        {
                                            // Description children are copied into the newly
                                            // appended node as InnerXml.
                                            var navi = ueberdescnavi.SelectSingleNode("./Description[@Name='" + desname + "']");
                                            string xml = descnavi.InnerXml;
                                            navi.InnerXml = xml;
                                        }
                                    }
                                }
                            }

                            // Each setting element of this report is merged into the combined
                            // Settings, one element name at a time.
                            XPathNodeIterator reportsettings = report.Select("./Settings/*");
                            foreach (XPathNavigatorEx reportsettingsnavi in reportsettings)
                            {
                                // wenn das Ergebniselement bereits angelegt ist...
                                string setname = reportsettingsnavi.Name;
                                // tempnavi finds a Description that matches by Name or by
                                // Settingsname. When none matches, a newly added setting is marked
                                // with Paket='0' below.
                                XPathNavigator tempnavi = uebernavi.SelectSingleNode("Descriptions/Description[@Name='" + setname + "' or @Settingsname='" + setname + "']");
                                // TextZeilen, compared without regard to case, is never marked
                                // with Paket.
                                bool istdatenachzeile = (string.Compare(setname, "TextZeilen", true) == 0);

                                // When a date box description was added, any setting whose name
                                // occurs as a substring in its XML is treated like TextZeilen and
                                // is not marked either.
                                if (!string.IsNullOrEmpty(dateswitch))
                                {
                                    //das ist ein spezieller Fall. bei Javascript wird immer dann leere Werte eingetragen wenn ein Fehler mit Anzeige auftritt
                                    //und dann be einem multiselect gültige Werte stört. die kommen dann in controls, die diese Eigenschaft nicht haben
                                    istdatenachzeile = istdatenachzeile || dateswitch.Contains(setname);
                                }

                                XPathNavigatorEx cnavi = uebersettingsnavi.SelectSingleNode("./" + setname) as XPathNavigatorEx;
                                // The first report that has a setting provides its element as it
                                // is. Without a matching Description, and unless it is treated
                                // like TextZeilen, the copy gets Paket='0' and loses any Changed
                                // attribute.
                                if (cnavi == null)
                                {
                                    //ist es noch nicht vorhanden, füge es als Kind von Settings ein
                                    uebersettingsnavi.AppendChild(reportsettingsnavi);
                                    // wenn es kein Select gibt, muss das Attribut Paket hinzugefügt werden
                                    if (tempnavi == null && !istdatenachzeile)
                                    {
                                        cnavi = uebersettingsnavi.SelectSingleNode("./" + setname) as XPathNavigatorEx;
                                        cnavi.CreateAttribute("", "Paket", "", "0");
                                        // das change-Attribut muss entfernt werden, sonst klappt es nicht!
                                        cnavi = uebersettingsnavi.SelectSingleNode("./" + setname + "/@Changed") as XPathNavigatorEx;
                                        if (cnavi != null) { cnavi.DeleteSelf(); }
                                    }
                                }
                                // ist es bereits vorhanden...
                                else
                                {
                                    // Later occurrences are compared only for plain
                                    // multi-selections or several packages; within one package the
                                    // first value stands. Differing InnerXml, such as 5 in one
                                    // report and 7 in another, is replaced by the text null, which
                                    // marks mixed values.
                                    if (!isPaket || m_MorePakets)
                                    {
                                        if (cnavi.InnerXml != reportsettingsnavi.InnerXml)
                                        {
                                            //wenn beide unterschiedlich sind, wird es mit irgendetwas gefüllt, das auf keinen fall einem Wert entspricht
                                            cnavi.InnerXml = "null";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Passing true makes DoEigenschaften use every Description of the merged node,
                    // without the mode filter. It also adds any missing settings with their
                    // Default value.
                    DoEigenschaften(uebernavi, true);

                    //den Status eines Wertes setzen
                    if (uebernavi != null)
                    {
                        // Settings without a Status get Status='1', a text node, and a change
                        // handler. Settings that already carry a Status are not wired to
                        // SettingsChanged.
                        foreach (XPathNavigatorEx naviSetting in uebernavi.Select("Settings/*"))
                        {
                            string sStatus = naviSetting.GetAttribute("Status", "");
                            if (string.IsNullOrEmpty(sStatus))
                            {
                                //keinen Status gesetzt -> neutral muessen wir ersetzt werden mit einem Status fuer multiselect
                                naviSetting.CreateAttribute("", "Status", "", "1");
                                naviSetting.EnsureTextNode();
                                AddEvent(naviSetting);
                            }
                        }
                    }
                    // ShowGroup follows DelayedShow, so the merged panel may appear only on the
                    // next idle.
                    ShowGroup();
                }
                catch (Exception e)
                {
                    // Any failure during the merge is traced and swallowed. The group stays as far
                    // as it was filled.
                    Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, e);
                }
            }
        }

        /// <summary>
        /// Hooks the setting's text node so that a change in the merged value runs SettingsChanged.
        /// The element name is captured for the XPath used there.
        /// </summary>
        private void AddEvent(XPathNavigator settingsnavi1)
        {
            XPathNavigatorEx settingsue1 = settingsnavi1 as XPathNavigatorEx;
            if (settingsue1 != null)
            {
                string elementname = settingsue1.Name;
                XPathNavigatorEx naviText = settingsue1.SelectSingleNode("./text()") as XPathNavigatorEx;
                // Only a text node whose IsRelative is false gets the handler.
                if (!naviText.IsRelative)
                {
                    naviText.NodeChanged += (sender, e) => SettingsChanged(naviText, elementname, e);
                }
            }
        }

        /// <summary>
        /// Copies an edited merged value back into the setting of the same name in every selected
        /// report, then marks the merged setting as changed.
        /// </summary>
        private void SettingsChanged(XPathNavigator node, string name, XmlNodeChangedEventArgs e)
        {
            try
            {
                //nur ändern, wenn nötig
                XPathNavigator nodeQuelle = null;
                // The clone is moved to the parent further down, so the navigator captured by the
                // handler stays on the text node.
                XPathNavigatorEx nodeChanged = (XPathNavigatorEx)node.Clone();

                // Only value changes are propagated; insertions and removals are ignored.
                if (e.Action != XmlNodeChangedAction.Change) { return; }
                // An unchanged, non-empty value is ignored, except the value changed (in any
                // case), which is still propagated.
                if (e.OldValue == e.NewValue && !string.IsNullOrEmpty(e.OldValue) && string.Compare("changed", e.OldValue, true, CultureInfo.InvariantCulture) != 0)
                {
                    return;
                }
                // Selects the same reports as the merge did, with the setting name appended to
                // reach each report's setting element.
                XPathNodeIterator nodesQuelle = m_SelectedReports.Select((isPaket ? ".//Reports[@Selected='true']/Report[not(@IgnoreSettings='true')]/Settings/" : ".//Report[@Selected='true']/Settings/") + name);
                foreach (XPathNavigatorEx nodeQuelle0 in nodesQuelle)
                {
                    // The merged value is copied first, and then any child elements of the setting
                    // one by one.
                    ReportPropertyHelper.SetNewSetting(nodeQuelle0, nodeChanged, false);
                    //jetzt noch testen, ob es mehr geben kann, die unsere Node zurückgeben
                    bool habweiteretreffer = false;
                    foreach (XPathNavigatorEx kindnavi in nodeChanged.Select("../*"))
                    {
                        if (kindnavi.NodeType == XPathNodeType.Element)
                        {
                            // erst einmal alle Gleichen setzen
                            if (kindnavi.Select("../" + kindnavi.Name).Count > 1)
                            {
                                habweiteretreffer = true;
                                break;
                            }
                            XPathNavigatorEx nodeQuelle2 = (XPathNavigatorEx)nodeQuelle0.SelectSingleNode(".//" + kindnavi.Name);
                            ReportPropertyHelper.SetNewSetting(nodeQuelle2, kindnavi, false);
                        }
                    }
                    if (habweiteretreffer)
                    {
                        // noch einmal alles in den Parameter einfügen, für fehlende Werte
                        XPathNavigatorEx testnavi1 = (XPathNavigatorEx)nodeChanged.SelectSingleNode("ancestor::Settings/" + nodeQuelle0.Name);
                        if (testnavi1 != null)
                        {
                            ReportPropertyHelper.SetNewSetting(nodeQuelle0, testnavi1, true);
                        }
                    }
                }

                // The clone moves from the text node up to its setting element, which is then
                // marked as changed.
                nodeQuelle = nodeChanged;
                nodeQuelle.MoveToParent();

                //beim Status auf extern setzen
                ReportPropertyHelper.SetChanged2True(nodeQuelle);
            }
            catch (Exception e0)
            {
                // Failures are traced and swallowed, so the edit event never throws back into the
                // XML change notification.
                Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, e0);
            }
        }

        /// <summary>prüft, ob die eingegebenen Werte korrekt sind</summary>
        /// <param name="navi">der zu testende Ast</param>
        /// <param name="member">die genaue Eigenschaft, die getestet werden soll</param>
        /// <param name="ruleset">das verwendete regelset</param>
        /// <returns>die Ergebnisse der Validierung, oder null, wenn nicht validiert werden konnte</returns>
        public IValidationResultCollection Validate(XPathNavigatorEx navi, string member, string ruleset)
        {
            // Returns null when validation throws; the exception is then only traced.
            IValidationResultCollection invalidProperties = null;

            // The validation manager is fetched once and cached in m_ValidationManager. If no
            // Luf.Settings.All entry exists yet, IDefaultVariablenService is resolved through the
            // type catalog first.
            if (m_ValidationManager == null)
            {
                m_ValidationManager = Services.Get<IValidationManager>();
                Guard.ArgumentNotNull(m_ValidationManager, "no ValidationManager");

                if (!m_ValidationManager.ValidationInformation.ContainsKey("Luf.Settings.All"))
                {
                    ITypeCatalog tc = Services.Get<ITypeCatalog>();
                    tc.GetRegisteredType(typeof(IDefaultVariablenService));
                }
            }
            if (m_ValidationManager != null)
            {
                try
                {
                    var tp = new ValidationParameters();
                    // An empty rule set name falls back to Default.
                    tp.RuleSet = string.IsNullOrEmpty(ruleset) ? "Default" : ruleset;
                    var x = new Kernel.XmlNodeTypeDescriptor.XmlNodeTypeDescriptorProvider();
                    // Registers an XmlNodeTypeDescriptorProvider for the underlying XML node, so
                    // TypeDescriptor queries on that node go through it during validation.
                    System.ComponentModel.TypeDescriptor.AddProvider(x, navi.GetNode());

                    // An empty member validates the whole node; otherwise only that member is
                    // validated, and the navigator itself is passed.
                    if (string.IsNullOrEmpty(member))
                    {
                        invalidProperties = m_ValidationManager.Validate(navi.GetNode(), tp);
                    }
                    else
                    {
                        invalidProperties = m_ValidationManager.ValidateMember(navi, member, tp);
                    }
                }
                catch (Exception e)
                {
                    Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, e);
                }
            }
            return invalidProperties;
        }

        /// <summary>
        /// Erstellt die Eigenschaften für den aktuell gewählten Report
        /// </summary>
        private void DoEigenschaften()
        {
            // Single-report path. StoreMode update is used here, whereas merged selections use
            // neu.
            using (new TimerHelper("DoEigenschaften"))
            {
                PrepareGroup();
                m_Group.StoreMode = StoreModeTypes.update;

                if (m_CurrentReport != null)
                {
                    // The group title is the report's GUID attribute, and the controls are built
                    // with the mode filter (paket false).
                    m_Group.Text = m_CurrentReport.GetAttribute("GUID", "");
                    DoEigenschaften(m_CurrentReport, false);
                }
                // The group is shown even when no report is set, giving an empty panel.
                ShowGroup();
            }
        }

        /// <summary>
        /// macht tatsächlich die Eigenschaften für den übergebenen Report
        /// </summary>
        /// <param name="report">der zu untersuchende Report</param>
        /// <param name="paket">gibt an, ob es sich um ein Paket handelt</param>
        private void DoEigenschaften(XPathNavigator report, bool paket)
        {
            using (new TimerHelper("DoEigenschaften 2"))
            {
                XPathNavigator descNavi = report.SelectSingleNode("./Descriptions");
                // Without a Descriptions child nothing is added. The group stays as PrepareGroup
                // left it and is not shown from this method.
                if (descNavi == null)
                {
                    Helper.TraceInfo(ReportsOPCodes.UIPropsWorkflow, string.Format("no Descriptions", m_CurrentReport.OuterXml));
                    return;
                }
                XPathNodeIterator iter = null;
                // Merged nodes use every Description. A single report uses only those allowed by
                // the mode flags, and with neither the single nor the paket flag set, no controls
                // are added at all.
                if (paket)
                {
                    iter = descNavi.Select("./Description");
                }
                else
                {
                    string selattr = GetSelection4Mode();
                    if (!string.IsNullOrEmpty(selattr))
                    {
                        iter = descNavi.Select("./Description[" + selattr + "]");
                    }
                }
                if (iter != null)
                {
                    // The loop runs over a clone because an XPathNodeIterator only moves forward,
                    // and iter must still be unread when it is passed to AddElements.
                    XPathNavigatorEx settingsnavi = report.SelectSingleNode("Settings") as XPathNavigatorEx;

                    //die Settings entsprechend der Descriptions erstellen, wenn beide gleich sind,
                    //ist das normale Vorgabe, wenn nicht muss selber etwas erstellt werden
                    foreach (XPathNavigatorEx cn in iter.Clone())
                    {
                        // A missing setting element is created with the description's Default
                        // attribute as its text, so every listed description has a setting.
                        string name = cn.GetAttribute("Name", "");
                        //ist der Setting-Knoten bereits vorhanden
                        if (settingsnavi.SelectSingleNode(name) == null)
                        {
                            //Setting-Knoten aber nichr vorhanden, neu anlegen
                            XPathNavigatorEx itemnode = settingsnavi.AppendChilds(name) as XPathNavigatorEx;
                            itemnode.AppendText(cn.GetAttribute("Default", ""), false);
                        }
                    }

                    // mit den Settings der Controls fuellen
                    m_Group.AddElements(iter, "/Einstellungen", null);
                }
            }
        }

        private string GetSelection4Mode()
        {
            string selattr = "";
            if ((m_Mode & PropertyMode.single) == PropertyMode.single)
            {
                selattr = "@SingleSelect='true'";
            }
            if ((m_Mode & PropertyMode.paket) == PropertyMode.paket)
            {
                if (!string.IsNullOrEmpty(selattr)) { selattr += " or "; }
                selattr += "@Union='true' or @Paket='true'";
            }
            return selattr;
        }

        /// <summary>
        /// Unhooks itself first, so each queued idle show runs once.
        /// </summary>
        private void IdleShowGroup(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Idle -= new EventHandler(IdleShowGroup);
            using (new TimerHelper("ShowGroupIdle " + (m_SelectedReports == null ? "Einzel" : "Übergreifend")))
            {
                ShowGroupInternal();
            }
        }

        private void ShowGroupInternal()
        {
            // Guards against idle calls that arrive after the work item has been terminated.
            if (Status != WorkItemStatus.Terminated)
            {
                try
                {
                    // das Ausblenden des Older muss vor dem show passieren, da die Ereignisse immer wieder reingreifen
                    m_Group.AddAdditionalPanel(m_AdditionalPanel);
                    m_Group.Show();
                }
                catch (Exception e)
                {
                    // Display failures are traced rather than thrown into the idle or
                    // property-setter caller.
                    Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, e);
                }
            }
        }

        private void ShowGroup()
        {
            if (DelayedShow)
            {
                // Removing before adding keeps at most one pending subscription. Several ShowGroup
                // calls before the next idle therefore show the group only once.
                System.Windows.Forms.Application.Idle -= new EventHandler(IdleShowGroup);
                System.Windows.Forms.Application.Idle += new EventHandler(IdleShowGroup);
            }
            else
            {
                // Without the delay, the group is shown synchronously inside the caller.
                using (new TimerHelper("ShowGroup"))
                {
                    ShowGroupInternal();
                }
            }
        }

        /// <summary>
        /// Reuses one GroupWorkspace, clearing it between reports. OpenPropsCount,
        /// UebernehmenSpezial and the mode are copied in on every rebuild, so changes take effect
        /// on the next one.
        /// </summary>
        private void PrepareGroup()
        {
            using (new TimerHelper("PrepareGroup"))
            {
                // die View und der Presenter zur interaktiven Darstellung der Elemente
                if (m_Group == null)
                {
                    m_Group = new GroupWorkspace();
                }

                else
                {
                    // falls es bereits vorhanden ist die Clearen!
                    m_Group.Clear();
                }

                m_Group.OpenPropsCount = OpenPropsCount;
                m_Group.WorkItem = this;
                m_Group.Dock = DockStyle.Fill;
                m_Group.UebernehmenSpezial = UebernehmenSpezial;
                // groupfinal additionally turns on WithAktualisieren; both branches use
                // GroupType.Schliessen.
                if ((m_Mode & PropertyMode.groupfinal) == PropertyMode.groupfinal)
                {
                    m_Group.Group = GroupType.Schliessen;
                    m_Group.WithAktualisieren = true;
                }
                else
                {
                    m_Group.Group = GroupType.Schliessen;
                }
                // m_Workspace must already be set by RunProperty at this point.
                m_Workspace.Show(m_Group);
            }
        }

        #region Klassen für die Dilogzuordnung

        /// <summary>
        /// Filled on the first Validate call and cleared in OnTerminated.
        /// </summary>
        private IValidationManager m_ValidationManager;

        #endregion

        /// <summary>
        /// OnActivated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        /// <summary>
        /// OnDeactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void CreateSmartParts(Control parent, XPathNodeIterator eles, string cat)
        { }

        private IGroupWorkspace Create(string title, XPathNavigator ele)
        { return null; }

        /// <summary>
        /// Freigabe der verwendeten Teile
        /// </summary>
        protected override void OnTerminated()
        {
            // Unhooking the idle handler first keeps a queued show from touching the group after
            // it has been disposed.
            using (var perf = new TraceScope(ReportsOPCodes.UIPropsWorkflow, "OnTerminated"))
            {
                //IdleShowGroup durch application.idle stoppen
                System.Windows.Forms.Application.Idle -= new EventHandler(IdleShowGroup);
                // The group is cleared, disposed and dropped, so a later PrepareGroup would create
                // a new one.
                if (m_Group != null)
                {
                    m_Group.Clear();
                    m_Group.Dispose();
                    m_Group = null;
                }

                if (m_AdditionalPanel != null)
                {
                    // The additional panel is disposed only if it implements IDisposable; the
                    // reference is dropped in either case.
                    var disp = m_AdditionalPanel as IDisposable;
                    if (disp != null)
                    {
                        disp.Dispose();
                    }

                    m_AdditionalPanel = null;
                }
                // If the workspace is a Control, its child controls are removed before the
                // reference is released.
                var ctrl = m_Workspace as Control;
                if (ctrl != null)
                {
                    ctrl.Controls.Clear();
                }
                // All held navigators and services are released so the XML documents and services
                // are no longer referenced from here.
                m_Workspace = null;
                m_CurrentReport = null;
                m_ExtendedPresentationManager = null;
                m_MessageManager = null;
                m_SelectedReports = null;
                m_ValidationManager = null;
                m_WorkItemManager = null;

                // The base termination runs last, after all local cleanup is done.
                base.OnTerminated();
            }
        }

        private void Validatetests()
        {
            if (m_ValidationManager == null)
            {
                m_ValidationManager = Services.Get<IValidationManager>();
                Guard.ArgumentNotNull(m_ValidationManager, "no ValidationManager");
            }
            if (m_ValidationManager != null)
            {
                try
                {
                    string name = m_CurrentReport.GetAttribute("Name", "");

                    m_ValidationManager.Validate(new XmlNodeTypeDescriptor(m_CurrentReport.SelectSingleNode("Settings")));
                    m_ValidationManager.ValidateMember(new XmlNodeTypeDescriptor(m_CurrentReport.SelectSingleNode("Settings")), "Connection");

                    var node = m_CurrentReport.SelectSingleNode("Settings/MdtId") as XPathNavigatorEx;
                    var x = new Kernel.XmlNodeTypeDescriptor.XmlNodeTypeDescriptorProvider();
                    System.ComponentModel.TypeDescriptor.AddProvider(x, node.GetNode());
                    m_ValidationManager.Validate(node.GetNode());
                    System.ComponentModel.TypeDescriptor.RemoveProvider(x, node.GetNode());

                    // teste mit einem regelsatz
                    var vp = new ValidationParameters(name);
                    m_ValidationManager.Validate(new XmlNodeTypeDescriptor(m_CurrentReport.SelectSingleNode("Settings")), vp);
                    m_ValidationManager.ValidateMember(new XmlNodeTypeDescriptor(m_CurrentReport.SelectSingleNode("Settings")), "Connection", vp);
                }
                catch (Exception e)
                {
                    Helper.TraceException(ReportsOPCodes.UIPropsWorkflow, e);
                }
            }
        }
    }
}
