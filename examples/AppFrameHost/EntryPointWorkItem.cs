using System.Collections.Generic;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace AppFrameHost
{
    /// <summary>
    /// The example's entry point: its menu action opens the customer list as a use case.
    /// </summary>
    [EntryPointWorkItem]
    [ActionContext("EntryPoint")]
    [WorkItem("AppFrameHost.EntryPointWorkItem", GlobalSingleton = true)]
    public sealed class EntryPointWorkItem : WorkItemBase
    {
        /// <summary>The action of the customer list.</summary>
        public const string KundenAction = "AppFrameHost.Kunden";

        private readonly IUseCaseLauncherManager useCaseLauncherManager;

        [InjectionConstructor]
        public EntryPointWorkItem([ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager)
        {
            this.useCaseLauncherManager = useCaseLauncherManager;
        }

        /// <summary>Opens the customer list.</summary>
        [ActionTarget(KundenAction)]
        public void OnKunden()
        {
            this.useCaseLauncherManager.Run(KundenWorkItem.Key, this, KundenAction);
        }

        /// <summary>The customer list can always be opened.</summary>
        [ActionStatus(KundenAction)]
        public void OnKundenStatus(CommandStatusQueryResult result)
        {
            ActionStatusDefault.SetActive(result);
        }
    }

    /// <summary>
    /// The customer list: StandardUI's list browser over the rows of <see cref="KundenListe"/>, whose edit form
    /// (StandardUI's edit dialog with <see cref="KundeDetailView"/>) saves a row and refuses one without a name.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenWorkItem";

        /// <summary>The message shown when a row has no name.</summary>
        public const string NameFehltMessage = "AppFrameHost.00001";

        /// <summary>The question asked before a row is deleted (Del).</summary>
        public const string LoeschenMessage = "AppFrameHost.00002";

        private IStandardBrowsingWorkItem browsing;

        /// <summary>Gets the list browser of the use case.</summary>
        public IStandardBrowsingWorkItem Browsing
        {
            get { return this.browsing; }
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            var workItemManager = this.Services.Get<IWorkItemManager>(true);
            this.browsing = (IStandardBrowsingWorkItem)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardBrowsingWorkItem");
            this.browsing.ReadDataDelegate = unused => KundenListe.Read();
            this.browsing.WriteDataDelegate = this.Edit;
            this.browsing.CreateNewDataDelegate = this.CreateNew;
            this.browsing.DeleteDataDelegate = (unused, rows) => KundenListe.Delete(((IEnumerable<object>)rows).OfType<Kunde>());

            // Del asks for each selected row, naming the customer, before it is deleted.
            this.browsing.MessageKeyDictionary[MessageReason.Delete] = new MessageDefinition(LoeschenMessage, MessageKind.WithTarget);
            this.browsing.MessageWithTargetOccursDelegate = (unused, message, row) => message.SetTextParams(((Kunde)row).Nummer, ((Kunde)row).Name);

            // The print list of the grid is IrwDruck's table print (the alternative print list).
            this.browsing.GridCreated += (sender, e) =>
            {
                var druck = (WorkItemBase)workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.IrwDruck.TabDirektDruckWorkItem");
                ((ITabDirektDruckWorkItem)druck).SetExtendedGrid(e.Data);
                druck.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
                druck.Run();
            };

            var setup = new StandardBrowsingSetup { StandardEditSetup = new StandardEditSetup() };
            setup.SetupPresentations.SmartPartInfo = new SmartPartInfo { Title = "Kunden" };
            setup.SetupSettings.StandardSettingsKey = Key;
            setup.SetupSettings.UseCaseSettingsKey = Key;
            setup.SetupListBrowserConfiguration.PrimaryKeyColumnName = "Nummer";
            setup.SetupListBrowserConfiguration.SearchColumnKeys = new[] { "Nummer", "Name", "Ort" };
            setup.SetupListBrowserConfiguration.SearchPromptText = "Kunden suchen";
            setup.SetupListBrowserConfiguration.IncludeAddNewLink = true;
            setup.SetupListBrowserConfiguration.AddNewLinkText = "Neuen Kunden anlegen";
            setup.SetupListBrowserConfiguration.MultiSelect = true;
            setup.SetupListBrowserConfiguration.AlternativePrintList = true;
            setup.StandardEditSetup.SetupPresentationBehaviour.DetailSmartPartKey = KundeDetailView.Key;
            setup.StandardEditSetup.SetupPresentationBehaviour.SmartPartInfo = new SmartPartInfo { Title = "Kunde bearbeiten" };
            this.browsing.Run(this.Context, this.DefaultWorkspaceKey, setup);
        }

        /// <summary>The edit form of the selected row.</summary>
        private object Edit(IStandardEditWorkItem edit)
        {
            Kunde selected = this.browsing.GetSelectedObjects().OfType<Kunde>().FirstOrDefault();
            if (edit != null && selected != null)
            {
                this.Prepare(edit, selected.Copy());
            }

            return selected;
        }

        /// <summary>The edit form of a new row.</summary>
        private object CreateNew(IStandardEditWorkItem edit)
        {
            Kunde kunde = KundenListe.CreateNew();
            if (edit != null)
            {
                this.Prepare(edit, kunde);
            }

            return kunde;
        }

        private void Prepare(IStandardEditWorkItem edit, Kunde kunde)
        {
            edit.SupplyDataDelegate = unused => kunde;
            edit.ValidateDataDelegate = (form, data) =>
            {
                var row = data as Kunde;
                if (row != null && string.IsNullOrWhiteSpace(row.Name))
                {
                    form.ShowMessageObject(NameFehltMessage);
                    return false;
                }

                return true;
            };
            edit.SaveDataDelegate = (unused, data) =>
            {
                KundenListe.Save((Kunde)data);
                return data;
            };
        }
    }
}

namespace AppFrameHost
{
    /// <summary>
    /// The start page's info work item of the customers (configured in App.config's start pages).
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenInfoWorkItem : WorkItemBase, IStartPageItem
    {
        /// <summary>The key of the info work item.</summary>
        public const string Key = "AppFrameHost.KundenInfoWorkItem";

        private KundenInfoView view;

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart(KundenInfoView.Key, KundenInfoView.Key, this);
            this.view = (KundenInfoView)smartPart.PlatformObject;
            this.view.ShowRows();
            this.Workspaces.Get(this.DefaultWorkspaceKey).Show(smartPart);
        }

        /// <summary>Shows the rows as they are now.</summary>
        public void Refresh()
        {
            this.view.ShowRows();
        }
    }
}
