using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace AppFrameHost
{
    /// <summary>
    /// The example's use of StandardUI's universal navigator and filter select button (menu "StandardUI"): each
    /// action runs a use case in the example's window on the customer rows.
    /// </summary>
    [EntryPointWorkItem]
    [ActionContext("StandardUINavigation")]
    [WorkItem(Key, GlobalSingleton = true)]
    public sealed class StandardUINavigationWorkItem : WorkItemBase
    {
        /// <summary>The key of the startup work item (App.config).</summary>
        public const string Key = "AppFrameHost.StandardUINavigationWorkItem";

        /// <summary>The action of the universal navigator over the customers.</summary>
        public const string BlaetternAction = "AppFrameHost.StandardUI.Blaettern";

        /// <summary>The action of the filter select button over the customers.</summary>
        public const string FilterauswahlAction = "AppFrameHost.StandardUI.Filterauswahl";

        private readonly IUseCaseLauncherManager useCaseLauncherManager;

        [InjectionConstructor]
        public StandardUINavigationWorkItem([ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager)
        {
            this.useCaseLauncherManager = useCaseLauncherManager;
        }

        /// <summary>Browsing the customers one by one with the universal navigator.</summary>
        [ActionTarget(BlaetternAction)]
        public void OnBlaettern()
        {
            this.useCaseLauncherManager.Run(KundenBlaetternWorkItem.Key, this, BlaetternAction);
        }

        /// <summary>The customers chosen by the filter select button's filters.</summary>
        [ActionTarget(FilterauswahlAction)]
        public void OnFilterauswahl()
        {
            this.useCaseLauncherManager.Run(KundenFilterauswahlWorkItem.Key, this, FilterauswahlAction);
        }

        /// <summary>The actions of the menu can always be run.</summary>
        [ActionStatus(BlaetternAction)]
        [ActionStatus(FilterauswahlAction)]
        public void OnStatus(CommandStatusQueryResult result)
        {
            ActionStatusDefault.SetActive(result);
        }
    }

    /// <summary>
    /// Browsing the customers: StandardUI's universal navigator (first, previous, the customers' combo box, next, last)
    /// above the customer it shows. A text in the combo box that names no customer is refused: the navigator keeps the
    /// customer shown, and the example says so.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenBlaetternWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenBlaetternWorkItem";

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart("KundenBlaettern", KundenBereichView.Key, this);
            var view = (KundenBereichView)smartPart.PlatformObject;
            view.Title = "Kunden blättern";
            view.Bereich.WorkItem = this;

            var navigator = (IUniversalNavigatorWorkItem)this.Services.Get<IWorkItemManager>(true).GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.UniversalNavigatorWorkItem");
            navigator.ItemList = KundenListe.Read();
            navigator.Navigating += (sender, e) =>
            {
                var outOfRange = e as UniNavigatingOutofRangeEventArgs;
                if (outOfRange != null)
                {
                    outOfRange.Cancel = true;
                    IMessageObject message = this.MessageManager.GetMessageObject(StandardUIWorkItem.ErgebnisMessage);
                    message.SetTextParams("Blättern", "kein Kunde " + outOfRange.SelectedItem);
                    this.MessageManager.Show(this, message);
                }
            };
            navigator.Navigated += (sender, e) => view.Show(e.SelectedItem as Kunde);
            var param = new UniversalNavigatorParams
            {
                ButtonFirstLast = true,
                ButtonPrevNext = true,
                DisplayControl = UniNavDisplayControl.ComboBox,
                ComboBoxParams = new UniNavComboBoxParams
                {
                    DisplayColumns = new[] { "Nummer", "Name" },
                    SearchColumns = new[] { "Nummer", "Name" },
                    SelectedValueColumnKey = "Nummer",
                    SearchPrompt = "Kunde suchen",
                    AllowOutofRange = true
                }
            };
            navigator.Run(view.Bereich, param);
            this.Workspaces.Get(this.DefaultWorkspaceKey).Show(smartPart);
        }
    }

    /// <summary>
    /// The customers by filter: StandardUI's filter select button over the customers' columns (its filters kept in the
    /// user's settings), above the customers the filter chosen selects.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenFilterauswahlWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenFilterauswahlWorkItem";

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart("KundenFilterauswahl", KundenBereichView.Key, this);
            var view = (KundenBereichView)smartPart.PlatformObject;
            view.Title = "Kunden nach Filter";
            view.Bereich.WorkItem = this;

            IFilterManager filterManager = this.Services.Get<IFilterManager>(true);
            IFilterContext context = filterManager.FilterContextFactory.Create("Kundenauswahl", "Kunden", filterManager);
            var table = new DataTable("Kunden");
            table.Columns.Add("Nummer", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Ort", typeof(string));
            foreach (DataColumn column in table.Columns)
            {
                IFilterField field = context.FilterFieldFactory.Create(context);
                field.Name = column.ColumnName;
                field.DataName = column.ColumnName;
                field.DisplayName = column.ColumnName;
                field.PropertyType = column.DataType;
                field.AddNewFieldInfo();
                context.Fields.Add(column.ColumnName, field);
            }

            foreach (Kunde kunde in KundenListe.Read())
            {
                table.Rows.Add(kunde.Nummer, kunde.Name, kunde.Ort);
            }

            var button = (IFilterSelectButtonWorkItem)this.Services.Get<IWorkItemManager>(true).GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.Interface.Workflow.FilterSelectButtonWorkItem");
            button.OnFilterSelected += (sender, e) => view.Show(FilterEvaluator.Select(e.Data, table).Select(r => r["Nummer"] + "  " + r["Name"]));
            this.Workspaces.Get(this.DefaultWorkspaceKey).Show(smartPart);
            ((WorkItemBase)button).DefaultWorkspaceKey = view.Bereich.Name;
            button.Run(new FilterSelectButtonParams
            {
                FilterContext = context,
                SettingsConstants = "UserBeraterMandant",
                SettingsKey = Key,
                EmptyFilterText = "Alle Kunden",
                NRShowConditions = 2,

                // Its entries are also put into the menu StandardUI, around this use case's entry.
                CommandBar = new FilterCommandBarHostSettings
                {
                    Host = "Torderel.Irw.StandardCommandBarHost",
                    ParentCommandBarTemplate = "AppFrameHost.Menu.StandardUI",
                    SiblingCommandBarTemplate = StandardUINavigationWorkItem.FilterauswahlAction
                }
            });
        }
    }

    /// <summary>
    /// A StandardUI part over the customers: its area at the top (a workspace) and below it the customer or the
    /// customers it chose.
    /// </summary>
    [SmartPart(Key)]
    public class KundenBereichView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundenBereichView";

        private readonly Label text = new Label { Name = "text", Dock = DockStyle.Fill, Padding = new Padding(8) };

        public KundenBereichView()
        {
            this.Bereich = new DeckWorkspace { Name = "AppFrameHost.Bereich" + Guid.NewGuid().ToString("N"), Dock = DockStyle.Top, Height = 32 };
            this.Controls.Add(this.text);
            this.Controls.Add(this.Bereich);
            this.Size = new Size(500, 240);
        }

        /// <inheritdoc />
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>Gets the workspace of the StandardUI part.</summary>
        public DeckWorkspace Bereich { get; private set; }

        /// <summary>Gets or sets the title of the window.</summary>
        public string Title { get; set; }

        /// <summary>The window's title.</summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return new SmartPartInfo { Title = this.Title };
        }

        /// <summary>Shows the customer.</summary>
        public void Show(Kunde kunde)
        {
            this.text.Text = kunde == null ? string.Empty : "Nummer: " + kunde.Nummer + "\nName: " + kunde.Name + "\nOrt: " + kunde.Ort;
        }

        /// <summary>Shows the customers named.</summary>
        public void Show(IEnumerable<string> kunden)
        {
            this.text.Text = string.Join("\n", kunden);
        }
    }
}
