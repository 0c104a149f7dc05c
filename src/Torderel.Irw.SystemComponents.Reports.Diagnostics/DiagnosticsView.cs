namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    using System.Windows.Forms;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.WorkItemModel;

    /// <summary>
    /// The view of the reports diagnostics window: a tab for each page of the diagnostics (the applications with
    /// their reports, the report packages, all reports, the report chosen in them (its XML, properties, job, state and
    /// RTF), the cover pages and attestations, the open print jobs, the
    /// settings, the tools and the update of the archives), each given the diagnostics work item before it is
    /// created.
    /// </summary>
    [SmartPart("Torderel.Irw.SystemComponents.Reports.Diagnostics.DiagnosticsView")]
    public class DiagnosticsView : UserControl
    {
        private readonly TabControl m_Tabs = new TabControl { Dock = DockStyle.Fill };

        public DiagnosticsView()
        {
            Size = new System.Drawing.Size(800, 600);
            Controls.Add(m_Tabs);
        }

        /// <summary>The diagnostics work item, which the pages work with.</summary>
        [ServiceDependency(Type = typeof(WorkItem))]
        public WorkItem WorkItem
        {
            get
            {
                return m_WorkItem;
            }

            set
            {
                m_WorkItem = (DiagnosticsWorkItem)value;
                AddPage("Anwendungen", new AnwendungenPage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Pakete", new PaketePage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Alle Auswertungen", new IRWAllPage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Auswertungen", new AuswertungenPage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Deckblätter und Testate", new DeckblattTestatePage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Druckaufträge", new OpenPWIPage { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Einstellungen", new SettingsPanel { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Werkzeuge", new ToolsPanel { DiagnosticsWorkItem = m_WorkItem });
                AddPage("Aktualisierung", new AutoUpdatePanel { DiagnosticsWorkItem = m_WorkItem });
            }
        }

        private DiagnosticsWorkItem m_WorkItem;

        private void AddPage(string text, Control page)
        {
            page.Dock = DockStyle.Fill;
            var tab = new TabPage(text);
            tab.Controls.Add(page);
            m_Tabs.TabPages.Add(tab);
        }
    }
}
