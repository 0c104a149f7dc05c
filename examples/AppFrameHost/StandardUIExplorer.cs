using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace AppFrameHost
{
    /// <summary>
    /// The example's customer explorer (menu StandardUI > "Kunden-Explorer"): a start of its own beside
    /// <see cref="StandardUIWorkItem"/>, which runs the use case <see cref="KundenexplorerWorkItem"/>.
    /// </summary>
    [EntryPointWorkItem]
    [ActionContext("StandardUIExplorer")]
    [WorkItem(Key, GlobalSingleton = true)]
    public sealed class StandardUIExplorerWorkItem : WorkItemBase
    {
        /// <summary>The key of the startup work item (App.config).</summary>
        public const string Key = "AppFrameHost.StandardUIExplorerWorkItem";

        /// <summary>The action of the customer explorer.</summary>
        public const string ExplorerAction = "AppFrameHost.StandardUI.Explorer";

        private readonly IUseCaseLauncherManager useCaseLauncherManager;

        [InjectionConstructor]
        public StandardUIExplorerWorkItem([ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager)
        {
            this.useCaseLauncherManager = useCaseLauncherManager;
        }

        /// <summary>Opens the customer explorer.</summary>
        [ActionTarget(ExplorerAction)]
        public void OnExplorer()
        {
            this.useCaseLauncherManager.Run(KundenexplorerWorkItem.Key, this, ExplorerAction);
        }

        /// <summary>The explorer can always be opened.</summary>
        [ActionStatus(ExplorerAction)]
        public void OnStatus(CommandStatusQueryResult result)
        {
            ActionStatusDefault.SetActive(result);
        }
    }

    /// <summary>
    /// The customer explorer: the list of the customers in the example's window and, around it, StandardUI's
    /// tool-window explorers on the customer chosen: properties, details, master data, notes, valid history and
    /// context links; and the data quality explorer with the findings of the example's check of the rows. Each
    /// explorer is shown and hidden by its own panel action (menu StandardUI > Explorer); without a customer chosen the
    /// notes, history and master data show their empty page.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenexplorerWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenexplorerWorkItem";

        /// <summary>The message of a customer without town (a finding of the data quality).</summary>
        public const string OrtFehltMessage = "AppFrameHost.00004";

        private readonly Dictionary<int, ISmartPart> stammdaten = new Dictionary<int, ISmartPart>();

        private KundenexplorerView view;

        private ISmartPart kundeProperty;

        private IPropertyExplorerWorkItem propertyExplorer;

        private IDetailsExplorerWorkItem detailsExplorer;

        private IStammdatenDetailsExplorerWorkItem stammdatenExplorer;

        private INoticeExplorerWorkItem noticeExplorer;

        private IValidHistoryExplorerWorkItem historyExplorer;

        private IContextLinkExplorerWorkItem contextLinkExplorer;

        private IDataQualityExplorerWorkItem dataQualityExplorer;

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            IWorkItemManager workItemManager = this.Services.Get<IWorkItemManager>(true);
            ISmartPart liste = this.SmartPartManager.AddNewSmartPart("Kundenexplorer", KundenexplorerView.Key, this);
            this.view = (KundenexplorerView)liste.PlatformObject;
            this.Workspaces.Get(this.DefaultWorkspaceKey).Show(liste);

            // Properties: the customer chosen and all customers (added before the explorer runs its navigator).
            this.propertyExplorer = (IPropertyExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.PropertyExplorerWorkItem");
            this.kundeProperty = this.SmartPartManager.AddNewSmartPart("KundeEigenschaft", KundeView.Key, (WorkItemBase)this.propertyExplorer);
            ISmartPart alle = this.SmartPartManager.AddNewSmartPart("AlleKunden", KundenInfoView.Key, (WorkItemBase)this.propertyExplorer);
            ((KundenInfoView)alle.PlatformObject).ShowRows();
            this.propertyExplorer.AddProperty("Kunde", AppFrameHostLauncher.ProfileKey, this.kundeProperty);
            this.propertyExplorer.AddProperty("Alle Kunden", AppFrameHostLauncher.ProfileKey, alle);
            this.propertyExplorer.UseArrowLinkImages = false; // as Kundenakte: the example has no active skin with arrow images
            Open(this.propertyExplorer, "Eigenschaften", liste);

            // Details: a detail for each customer (added before the explorer runs its navigator); the one chosen is selected.
            this.detailsExplorer = (IDetailsExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DetailsExplorerWorkItem");
            var kunden = KundenListe.Read();
            foreach (Kunde kunde in kunden)
            {
                ISmartPart detail = this.SmartPartManager.AddNewSmartPart("KundeDetail" + kunde.Nummer, KundeView.Key, (WorkItemBase)this.detailsExplorer);
                ((KundeView)detail.PlatformObject).Show(kunde);
                this.detailsExplorer.AddDetail(DetailKey(kunde), AppFrameHostLauncher.ProfileKey, detail);
            }

            Open(this.detailsExplorer, "Kunden", liste);
            if (kunden.Count == 0)
            {
                this.detailsExplorer.ShowNoDataDetail();
            }

            // Master data: the customer chosen, else the empty page.
            this.stammdatenExplorer = (IStammdatenDetailsExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StammdatenDetailsExplorerWorkItem");
            Open(this.stammdatenExplorer, "Stammdaten", liste);

            // Notes and valid history: the example's views of the interfaces the explorers ask for.
            this.noticeExplorer = (INoticeExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.NoticeExplorerWorkItem");
            Open(this.noticeExplorer, "Notizen", liste);
            this.historyExplorer = (IValidHistoryExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.ValidHistoryExplorerWorkItem");
            Open(this.historyExplorer, "Historie", liste);

            // Context links: the example's actions on the customers and the explorers' panels.
            this.contextLinkExplorer = (IContextLinkExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.ContextLinkExplorerWorkItem");
            Open(this.contextLinkExplorer, "Aufgaben", liste);
            this.AddContextLinks();

            // Data quality: the findings of the example's check of the rows.
            this.dataQualityExplorer = (IDataQualityExplorerWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DataQualityExplorerWorkItem");
            Open(this.dataQualityExplorer, "Datenqualität", liste);
            this.Pruefe(kunden);

            this.view.KundeGewaehlt += (sender, e) => this.Zeige(this.view.Kunde);
            this.view.ShowRows();
            this.Zeige(null);
        }

        /// <summary>
        /// Opens the explorer's tool window beside the list, pinned (the example's window keeps them all open; each
        /// is hidden and shown by its panel action), with the caption of the example.
        /// </summary>
        private static void Open(IToolWindowExplorerWorkItem explorer, string caption, ISmartPart liste)
        {
            explorer.Caption = caption;
            explorer.IsToolWindowInitialPinned = true;
            explorer.InitialToolWindowZoneWidth = 240;
            explorer.InitialToolWindowZoneHeight = 130;
            explorer.CreateToolWindow(liste);
        }

        private static string DetailKey(Kunde kunde)
        {
            return kunde.Nummer + " " + kunde.Name;
        }

        /// <summary>Shows the findings of the check of the rows in the data quality explorer: each customer without town.</summary>
        private void Pruefe(IEnumerable<Kunde> kunden)
        {
            IMessageCollection meldungen = this.MessageManager.CreateMessageCollection();
            foreach (Kunde kunde in kunden.Where(k => string.IsNullOrWhiteSpace(k.Ort)))
            {
                IMessageObject meldung = this.MessageManager.GetMessageObject(OrtFehltMessage);
                meldung.SetTextParams(kunde.Nummer, kunde.Name);
                meldungen.Add(meldung);
            }

            this.MessageManager.Show(this, meldungen, this.GetMessageCategoryKey("DataQuality"));
        }

        /// <summary>The page "Kunde" with its group of links to the example's actions and the explorers' panels.</summary>
        private void AddContextLinks()
        {
            IContextLinkManager manager = this.contextLinkExplorer.ContextLinkManager;
            IContextLinkPage page = this.contextLinkExplorer.AddPage("Kunde");
            if (!manager.ContainsContextLinkGroup("AppFrameHost.Kunde"))
            {
                manager.AddLinkGroup("AppFrameHost.Kunde", ContextLinkGroupStyle.SingleBorder, "Kunde", AppFrameHostLauncher.ProfileKey);
            }

            page.AddContextLinkGroup("AppFrameHost.Kunde");
            IContextLinkGroup group = page.GetContextLinkGroup("AppFrameHost.Kunde");
            var links = new[]
            {
                new[] { StandardUIWorkItem.KundenakteAction, "Kundenakte" },
                new[] { StandardUIWorkItem.FilterAction, "Kunden filtern" },
                new[] { "View.NotePanel", "Notizen" },
                new[] { "View.HistoryPanel", "Historie" }
            };
            foreach (string[] link in links)
            {
                string key = "AppFrameHost.Link." + link[0];
                if (!manager.ContainsContextLink(key))
                {
                    manager.AddLink(key, link[0], link[1], AppFrameHostLauncher.ProfileKey);
                }

                group.AddContextLink(key);
            }

            this.contextLinkExplorer.ShowPage(page);
        }

        /// <summary>Shows the customer chosen (null: none) in the explorers.</summary>
        private void Zeige(Kunde kunde)
        {
            if (kunde == null)
            {
                this.stammdatenExplorer.ShowEmptySmartPart();
                this.noticeExplorer.ShowEmptySmartPart("Kein Kunde gewählt");
                this.historyExplorer.ShowEmptySmartPart();
                return;
            }

            ((KundeView)this.kundeProperty.PlatformObject).Show(kunde);
            this.detailsExplorer.SelectDetail(DetailKey(kunde));
            ISmartPart stamm;
            if (!this.stammdaten.TryGetValue(kunde.Nummer, out stamm))
            {
                stamm = this.SmartPartManager.AddNewSmartPart("Stammdaten" + kunde.Nummer, KundeView.Key, (WorkItemBase)this.stammdatenExplorer);
                this.stammdaten[kunde.Nummer] = stamm;
            }

            ((KundeView)stamm.PlatformObject).Show(kunde);
            this.stammdatenExplorer.Show(stamm);
            ((KundenNotizView)this.noticeExplorer.ShowNoticeSmartPart()).Show(kunde);
            List<string[]> historie = KundenHistorie.Read(kunde);
            if (historie.Count == 0)
            {
                this.historyExplorer.ShowEmptySmartPart();
            }
            else
            {
                ((KundenHistorieView)this.historyExplorer.ShowValidHistorySmartPart()).Show(historie);
            }
        }
    }

    /// <summary>
    /// The list of the customer explorer: the customers as they are now; choosing one shows it in the explorers.
    /// </summary>
    [SmartPart(Key)]
    public class KundenexplorerView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenexplorerView";

        private readonly ListBox kunden = new ListBox { Name = "kunden", Dock = DockStyle.Fill, IntegralHeight = false };

        private List<Kunde> rows = new List<Kunde>();

        public KundenexplorerView()
        {
            this.Controls.Add(this.kunden);
            this.kunden.SelectedIndexChanged += (sender, e) => this.KundeGewaehlt?.Invoke(this, EventArgs.Empty);
            this.Size = new Size(300, 300);
        }

        /// <summary>Raised when another customer (or none) is chosen.</summary>
        public event EventHandler KundeGewaehlt;

        /// <inheritdoc />
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>Gets the customer chosen, or null.</summary>
        public Kunde Kunde
        {
            get { return this.kunden.SelectedIndex < 0 ? null : this.rows[this.kunden.SelectedIndex]; }
        }

        /// <summary>The window's title.</summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return new SmartPartInfo { Title = "Kunden-Explorer" };
        }

        /// <summary>Lists the customers as they are now.</summary>
        public void ShowRows()
        {
            this.rows = KundenListe.Read().ToList();
            this.kunden.Items.Clear();
            this.kunden.Items.AddRange(this.rows.Select(k => (object)(k.Nummer + "  " + k.Name)).ToArray());
        }
    }

    /// <summary>
    /// The note of a customer in the notes explorer (the smart part of <see cref="INoticeSmartPart"/>): a text kept in
    /// the folder "Notizen" beside the customer rows, one file a customer, written as it is typed; "Drucken" prints the
    /// note on the default printer (where none is set up, it says so), "Speichern und schließen" writes it and closes
    /// it in its workspace.
    /// </summary>
    [SmartPart(Key)]
    public class KundenNotizView : UserControlBase, INoticeSmartPart
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenNotizView";

        private readonly Label kopf = new Label { Name = "kopf", Dock = DockStyle.Top, Height = 22 };

        private readonly TextBox notiz = new TextBox { Name = "notiz", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        private readonly FlowLayoutPanel knoepfe = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };

        private readonly Button drucken = new Button { Name = "drucken", Text = "Drucken", AutoSize = true };

        private readonly Button speichern = new Button { Name = "speichern", Text = "Speichern und schließen", AutoSize = true };

        private Kunde kunde;

        public KundenNotizView()
        {
            this.knoepfe.Controls.Add(this.drucken);
            this.knoepfe.Controls.Add(this.speichern);
            this.Controls.Add(this.notiz);
            this.Controls.Add(this.knoepfe);
            this.Controls.Add(this.kopf);
            this.notiz.TextChanged += (sender, e) => this.Write();
            this.drucken.Click += (sender, e) => this.Print();
            this.speichern.Click += (sender, e) =>
            {
                this.Write();
                Control parent = this.Parent;
                while (parent != null && !(parent is IWorkspace))
                {
                    parent = parent.Parent;
                }

                ((IWorkspace)parent)?.Close(this);
            };
        }

        /// <summary>Gets or sets whether the print button is shown.</summary>
        public bool PrintButtonVisible
        {
            get { return this.drucken.Visible; }
            set { this.drucken.Visible = value; }
        }

        /// <summary>Gets or sets whether the save-and-close button is shown.</summary>
        public bool SaveAndCloseButtonVisible
        {
            get { return this.speichern.Visible; }
            set { this.speichern.Visible = value; }
        }

        /// <summary>Shows the note of the customer.</summary>
        public void Show(Kunde kunde)
        {
            this.kunde = null;
            this.kopf.Text = "Notiz zu " + kunde.Nummer + " " + kunde.Name;
            string file = FileOf(kunde);
            this.notiz.Text = File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : string.Empty;
            this.kunde = kunde;
        }

        private static string FileOf(Kunde kunde)
        {
            return Path.Combine(Path.GetDirectoryName(KundenListe.FileName), "Notizen", kunde.Nummer + ".txt");
        }

        private void Write()
        {
            if (this.kunde != null)
            {
                string file = FileOf(this.kunde);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, this.notiz.Text, new UTF8Encoding(false));
            }
        }

        private void Print()
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show(this, "Es ist kein Drucker eingerichtet.", "Notiz drucken", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string text = this.kopf.Text + "\n\n" + this.notiz.Text;
            using (var document = new PrintDocument { DocumentName = this.kopf.Text })
            {
                document.PrintPage += (sender, e) => e.Graphics.DrawString(text, this.Font, Brushes.Black, e.MarginBounds);
                document.Print();
            }
        }
    }

    /// <summary>
    /// The valid history of a customer (the smart part of <see cref="IHistoryListView"/>): the customer's earlier
    /// rows, each with the date it was valid from, and the row as it is now.
    /// </summary>
    [SmartPart(Key)]
    public class KundenHistorieView : UserControlBase, IHistoryListView
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenHistorieView";

        private readonly ListView liste = new ListView { Name = "historie", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public KundenHistorieView()
        {
            this.liste.Columns.Add("gültig ab", 90);
            this.liste.Columns.Add("Name", 180);
            this.liste.Columns.Add("Ort", 120);
            this.Controls.Add(this.liste);
        }

        /// <summary>Shows the rows of the history (valid from, name, town).</summary>
        public void Show(IEnumerable<string[]> historie)
        {
            this.liste.Items.Clear();
            this.liste.Items.AddRange(historie.Select(h => new ListViewItem(h)).ToArray());
        }
    }

    /// <summary>
    /// The valid history of the customers: Kundenhistorie.csv beside the rows (number; valid from; name; town), the
    /// customer's earlier rows, followed by the row as it is now ("aktuell").
    /// </summary>
    public static class KundenHistorie
    {
        /// <summary>The customer's rows by date (valid from, name, town); none when no earlier row is kept.</summary>
        public static List<string[]> Read(Kunde kunde)
        {
            string file = Path.Combine(Path.GetDirectoryName(KundenListe.FileName), "Kundenhistorie.csv");
            var rows = (File.Exists(file) ? File.ReadAllLines(file, Encoding.UTF8).Skip(1) : new string[0])
                .Select(l => l.Split(';'))
                .Where(f => f.Length >= 4 && f[0].Trim() == kunde.Nummer.ToString())
                .Select(f => new[] { f[1].Trim(), f[2].Trim(), f[3].Trim() })
                .OrderBy(f => f[0], StringComparer.Ordinal)
                .ToList();
            if (rows.Count > 0)
            {
                rows.Add(new[] { "aktuell", kunde.Name, kunde.Ort });
            }

            return rows;
        }
    }
}
