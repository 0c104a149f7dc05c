using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.ToolWindows;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace AppFrameHost
{
    /// <summary>
    /// The example's use of StandardUI's dialogs and tools (menu "StandardUI"): each action runs a work item of StandardUI
    /// on the example's customer rows, as a program of the product line would.
    /// </summary>
    [EntryPointWorkItem]
    [ActionContext("StandardUI")]
    [WorkItem(Key, GlobalSingleton = true)]
    public sealed class StandardUIWorkItem : WorkItemBase
    {
        /// <summary>The key of the startup work item (App.config).</summary>
        public const string Key = "AppFrameHost.StandardUIWorkItem";

        /// <summary>The action of the selection dialog.</summary>
        public const string AuswahlAction = "AppFrameHost.StandardUI.Auswahl";

        /// <summary>The action of the filter dialog.</summary>
        public const string FilterAction = "AppFrameHost.StandardUI.Filter";

        /// <summary>The action of the notepad.</summary>
        public const string NotizenAction = "AppFrameHost.StandardUI.Notizen";

        /// <summary>The action of the wizard that adds a customer.</summary>
        public const string AssistentAction = "AppFrameHost.StandardUI.Assistent";

        /// <summary>The action of the customers' property navigator.</summary>
        public const string KundenakteAction = "AppFrameHost.StandardUI.Kundenakte";

        /// <summary>The action of the customers' details navigator.</summary>
        public const string KundendetailsAction = "AppFrameHost.StandardUI.Kundendetails";

        /// <summary>The action of the password dialog.</summary>
        public const string PasswortAction = "AppFrameHost.StandardUI.Passwort";

        /// <summary>The action of the template wizard of the customer list's template.</summary>
        public const string VorlageAction = "AppFrameHost.StandardUI.Vorlage";

        /// <summary>The action of the customers' window with StandardUI's window menu and move focus.</summary>
        public const string FensterAction = "AppFrameHost.StandardUI.Fenster";

        /// <summary>The message that names what a StandardUI dialog gave back.</summary>
        public const string ErgebnisMessage = "AppFrameHost.00003";

        private readonly IWorkItemManager workItemManager;

        private readonly IUseCaseLauncherManager useCaseLauncherManager;

        [InjectionConstructor]
        public StandardUIWorkItem([ServiceDependency] IWorkItemManager workItemManager, [ServiceDependency] IUseCaseLauncherManager useCaseLauncherManager)
        {
            this.workItemManager = workItemManager;
            this.useCaseLauncherManager = useCaseLauncherManager;
        }

        /// <summary>
        /// The selection dialog: one of the customers is chosen (none chosen beforehand: OK without a choice cancels).
        /// </summary>
        [ActionTarget(AuswahlAction)]
        public void OnAuswahl()
        {
            var kunden = KundenListe.Read();
            var setup = new StandardSelectionDialogSetup
            {
                SdiWorkspaceKey = Guid.NewGuid().ToString(),
                Title = "Kunde auswählen",
                Text = "Welcher Kunde?",
                SelectedIndex = -1
            };
            foreach (Kunde kunde in kunden)
            {
                setup.Options.Add(kunde.Nummer + "  " + kunde.Name);
            }

            var selection = (IStandardSelectionWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.StandardSelectionWorkItem");
            StandardSelectionDialogResult result = selection.ShowSingleSelectionDialog(setup);
            this.ShowErgebnis("Auswahl", result.Result == WorkItemResult.Ok ? kunden[result.SelectedIndex].Name : "keine (" + result.Result + ")");
        }

        /// <summary>
        /// The filter dialog with its extended filter over the customers' columns: OK lists the customers the filter
        /// selects; a condition its field refuses (a text in the number) keeps the dialog open with the message.
        /// </summary>
        [ActionTarget(FilterAction)]
        public void OnFilter()
        {
            IFilterManager filterManager = this.Services.Get<IFilterManager>(true);
            IFilterContext context = filterManager.FilterContextFactory.Create("Kunden", "Kunden", filterManager);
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

            var dialog = (IFilterDialogWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.FilterDialogWorkItem");
            dialog.ExtendedFilterWI.NRShowConditions = 2;
            dialog.ExtendedFilterWI.ControlWidth = 560;
            dialog.ExtendedFilterWI.ControlHeight = 110;
            dialog.ExtendedFilterWI.FilterContext = context;
            dialog.OkClicked += (sender, e) => this.ShowErgebnis(
                "Filter " + e.Data.Name,
                string.Join(", ", FilterEvaluator.Select(e.Data, table).Select(r => r["Name"])));
            dialog.Run(new FilterDialogParams(false, "Kunden filtern", FilterDialogButtons.Ok | FilterDialogButtons.Cancel) { SetNewFilter = true });
        }

        /// <summary>The notepad on the file of the customer rows.</summary>
        [ActionTarget(NotizenAction)]
        public void OnNotizen()
        {
            var notepad = (INotepadWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.NotepadWorkItem");
            notepad.Run(KundenListe.FileName);
        }

        /// <summary>
        /// The wizard that adds a customer: name, then town; Fertigstellen without a name is refused with the example's
        /// message and the wizard stays open.
        /// </summary>
        [ActionTarget(AssistentAction)]
        public void OnAssistent()
        {
            var wizard = (IWizardWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.WizardWorkItem");
            var wizardItem = (WorkItemBase)wizard;
            wizard.WizardPresentationKey = "AppFrameHost.Assistent";
            wizard.WizardPresentationResourceDataKey = AppFrameHostLauncher.ProfileKey;
            var name = (KundeSchrittView)wizardItem.SmartPartManager.AddNewSmartPart("Name", KundeSchrittView.Key, wizardItem).PlatformObject;
            var ort = (KundeSchrittView)wizardItem.SmartPartManager.AddNewSmartPart("Ort", KundeSchrittView.Key, wizardItem).PlatformObject;
            name.Caption = "Name:";
            ort.Caption = "Ort:";
            wizard.AddStep("Name", AppFrameHostLauncher.ProfileKey, "Name des Kunden", AppFrameHostLauncher.ProfileKey, wizardItem.SmartParts.Get("Name"));
            wizard.AddStep("Ort", AppFrameHostLauncher.ProfileKey, "Ort des Kunden", AppFrameHostLauncher.ProfileKey, wizardItem.SmartParts.Get("Ort"));
            wizard.WizardFinished += (sender, e) => wizard.CloseWizard();
            wizard.WizardFinishing += (sender, e) =>
            {
                if (string.IsNullOrWhiteSpace(name.Value))
                {
                    wizardItem.MessageManager.Show(wizardItem, wizardItem.MessageManager.GetMessageObject(KundenWorkItem.NameFehltMessage));
                    e.Cancel = true;
                }
            };
            if (wizard.Run())
            {
                Kunde kunde = KundenListe.CreateNew();
                kunde.Name = name.Value.Trim();
                kunde.Ort = ort.Value.Trim();
                KundenListe.Save(kunde);
                this.ShowErgebnis("Assistent", kunde.Nummer + " " + kunde.Name + ", " + kunde.Ort);
            }
        }

        /// <summary>The customers' file: the property navigator with a property for each customer.</summary>
        [ActionTarget(KundenakteAction)]
        public void OnKundenakte()
        {
            this.useCaseLauncherManager.Run(KundenakteWorkItem.Key, this, KundenakteAction);
        }

        /// <summary>The customers' details: the details navigator with a detail for each customer.</summary>
        [ActionTarget(KundendetailsAction)]
        public void OnKundendetails()
        {
            this.useCaseLauncherManager.Run(KundendetailsWorkItem.Key, this, KundendetailsAction);
        }

        /// <summary>The password dialog; the result names whether the password was taken.</summary>
        [ActionTarget(PasswortAction)]
        public void OnPasswort()
        {
            var checker = (IKrPwdPasswortCheckerWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.KrPwdPasswortCheckerWorkItem");
            checker.StartKrPwdPasswortChecker();
            this.ShowErgebnis("Passwort", checker.IsPasswortValid() ? "gültig" : "ungültig");
        }

        /// <summary>
        /// The template wizard of the customer list's template (title and town, kept in Vorlage.xml beside the rows):
        /// it starts with the template kept, a step without a value does not let the user move on.
        /// </summary>
        [ActionTarget(VorlageAction)]
        public void OnVorlage()
        {
            string file = Path.Combine(Path.GetDirectoryName(KundenListe.FileName), "Vorlage.xml");
            var wizard = (ITemplateWizardWorkItem)this.workItemManager.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.TemplateWizardWorkItem");
            var titel = new VorlageSchritt((WorkItemBase)wizard, "Titel");
            var ort = new VorlageSchritt((WorkItemBase)wizard, "Ort");
            var param = new TemplateWizardParam(new ITemplateWizardStep[] { titel, ort })
            {
                TitleKey = "AppFrameHost.Vorlage",
                ResourceDataHandlerKey = AppFrameHostLauncher.ProfileKey,
                TemplateData = File.Exists(file) ? File.ReadAllText(file) : null
            };
            string template = wizard.Run(param);
            if (template != null)
            {
                File.WriteAllText(file, template);
                this.ShowErgebnis("Vorlage", titel.Value + " (" + ort.Value + ")");
            }
        }

        /// <summary>The customers' window: window menu and move focus among its panels.</summary>
        [ActionTarget(FensterAction)]
        public void OnFenster()
        {
            this.useCaseLauncherManager.Run(KundenfensterWorkItem.Key, this, FensterAction);
        }

        /// <summary>The actions of the menu can always be run.</summary>
        [ActionStatus(AuswahlAction)]
        [ActionStatus(FilterAction)]
        [ActionStatus(NotizenAction)]
        [ActionStatus(AssistentAction)]
        [ActionStatus(KundenakteAction)]
        [ActionStatus(KundendetailsAction)]
        [ActionStatus(PasswortAction)]
        [ActionStatus(VorlageAction)]
        [ActionStatus(FensterAction)]
        public void OnStatus(CommandStatusQueryResult result)
        {
            ActionStatusDefault.SetActive(result);
        }

        private void ShowErgebnis(string dialog, string ergebnis)
        {
            IMessageObject message = this.MessageManager.GetMessageObject(ErgebnisMessage);
            message.SetTextParams(dialog, ergebnis);
            this.MessageManager.Show(this, message);
        }
    }
}

namespace AppFrameHost
{
    /// <summary>
    /// The customers' file: StandardUI's property navigator in the example's window, a property for each customer
    /// (named by its number and name) that shows the customer's data.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundenakteWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundenakteWorkItem";

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            var navigator = (IPropertyNavigatorWorkItem)this.Services.Get<IWorkItemManager>(true).GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.PropertyNavigatorWorkItem");
            navigator.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
            navigator.UseArrowLinkImages = false;
            foreach (Kunde kunde in KundenListe.Read())
            {
                ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart("Kunde" + kunde.Nummer, KundeView.Key, (WorkItemBase)navigator);
                ((KundeView)smartPart.PlatformObject).Show(kunde);
                navigator.AddProperty(kunde.Nummer + " " + kunde.Name, AppFrameHostLauncher.ProfileKey, smartPart);
            }

            navigator.Run();

            // Beside the file, StandardUI's simple tool window lists all customers.
            var toolWindow = (IToolWindowExplorerWorkItem)this.Services.Get<IWorkItemManager>(true).GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem");
            toolWindow.InitialToolWindowZoneLocation = ToolWindowZoneLocation.Right;
            toolWindow.InitialToolWindowZoneWidth = 220;
            toolWindow.IsToolWindowInitialPinned = true;
            toolWindow.CreateToolWindow(navigator.GetPropertySmartPart());
            toolWindow.ToolWindow.Text = "Alle Kunden";
            ISmartPart kundenInfo = this.SmartPartManager.AddNewSmartPart("KundenInfo", KundenInfoView.Key, (WorkItemBase)toolWindow);
            ((KundenInfoView)kundenInfo.PlatformObject).ShowRows();
            toolWindow.ToolWindow.Show(kundenInfo);
        }
    }

    /// <summary>
    /// The customers' details: StandardUI's details navigator in the example's window, a detail for each customer that
    /// shows the customer's data; without customers it shows its detail of no data.
    /// </summary>
    [WorkItem(Key)]
    public sealed class KundendetailsWorkItem : WorkItemBase
    {
        /// <summary>The key of the use case.</summary>
        public const string Key = "AppFrameHost.KundendetailsWorkItem";

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            var navigator = (IDetailsNavigatorWorkItem)this.Services.Get<IWorkItemManager>(true).GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.DetailsNavigatorWorkItem");
            navigator.DefaultWorkspaceKey = this.DefaultWorkspaceKey;
            var kunden = KundenListe.Read();
            foreach (Kunde kunde in kunden)
            {
                ISmartPart smartPart = this.SmartPartManager.AddNewSmartPart("Kunde" + kunde.Nummer, KundeView.Key, (WorkItemBase)navigator);
                ((KundeView)smartPart.PlatformObject).Show(kunde);
                navigator.AddDetail(kunde.Nummer + " " + kunde.Name, AppFrameHostLauncher.ProfileKey, smartPart);
            }

            navigator.Run();
            if (kunden.Count == 0)
            {
                navigator.ShowNoDataDetail();
            }
        }
    }

    /// <summary>
    /// A step of the customer list's template: one value (its activity keeps it under the step's key); a step without
    /// a value does not let the wizard move on.
    /// </summary>
    public sealed class VorlageSchritt : ITemplateWizardStep
    {
        private readonly Lazy<ISmartPart> smartPart;

        private string initialValue = string.Empty;

        public VorlageSchritt(WorkItemBase wizard, string key)
        {
            this.WizardStepKey = key;
            this.WizardStepInfoKey = key + " der Liste";
            this.WizardStepInfoResourceDataHandlerKey = AppFrameHostLauncher.ProfileKey;
            this.smartPart = new Lazy<ISmartPart>(() =>
            {
                ISmartPart part = wizard.SmartPartManager.AddNewSmartPart("Vorlage" + key, KundeSchrittView.Key, wizard);
                this.View = (KundeSchrittView)part.PlatformObject;
                this.View.Caption = key + ":";
                this.View.Value = this.initialValue;
                return part;
            });
        }

        private KundeSchrittView View { get; set; }

        /// <summary>Gets the value of the step.</summary>
        public string Value
        {
            get { return this.View == null ? this.initialValue : this.View.Value; }
        }

        public Lazy<ISmartPart> SmartPart
        {
            get { return this.smartPart; }
        }

        public string WizardStepKey { get; private set; }

        public string ResourceDataHandlerKey
        {
            get { return AppFrameHostLauncher.ProfileKey; }
        }

        public string ActivityKey
        {
            get { return this.WizardStepKey; }
        }

        public string WizardStepInfoKey { get; set; }

        public string WizardStepInfoResourceDataHandlerKey { get; set; }

        public TemplateActivity ActivityData
        {
            get
            {
                return new TemplateActivity(new[] { new ActivityData { Name = this.WizardStepKey, Value = this.Value.Trim() } })
                {
                    ActivityKey = this.ActivityKey,
                    Enabled = true
                };
            }
        }

        public TemplateWizardValidationResult ValidateStep(bool finished)
        {
            bool valid = this.Value.Trim().Length > 0;
            return new TemplateWizardValidationResult { Validated = valid, PreventStepChange = !valid };
        }

        public void Initialize(IEnumerable<ActivityData> activityData)
        {
            this.Update(activityData);
        }

        public void Update(IEnumerable<ActivityData> activityData)
        {
            ActivityData data = activityData.FirstOrDefault(d => d.Name == this.WizardStepKey);
            this.initialValue = data == null ? string.Empty : data.Value;
            if (this.View != null)
            {
                this.View.Value = this.initialValue;
            }
        }
    }

    /// <summary>
    /// A customer's data in the customers' file.
    /// </summary>
    [SmartPart(Key)]
    public class KundeView : UserControlBase
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundeView";

        private readonly Label text = new Label { AutoSize = true, Name = "text", Padding = new Padding(8) };

        public KundeView()
        {
            this.Controls.Add(this.text);
        }

        /// <summary>Shows the customer.</summary>
        public void Show(Kunde kunde)
        {
            this.text.Text = "Nummer: " + kunde.Nummer + "\nName: " + kunde.Name + "\nOrt: " + kunde.Ort;
        }
    }

    /// <summary>
    /// A step of the wizard that adds a customer: one field.
    /// </summary>
    [SmartPart(Key)]
    public class KundeSchrittView : UserControlBase
    {
        /// <summary>The smart part key.</summary>
        public const string Key = "AppFrameHost.KundeSchrittView";

        private readonly Label caption = new Label { AutoSize = true, Location = new Point(8, 12) };

        private readonly TextBox box = new TextBox { Name = "wert", Location = new Point(60, 8), Width = 240 };

        public KundeSchrittView()
        {
            this.Controls.Add(this.caption);
            this.Controls.Add(this.box);
            this.Size = new Size(320, 80);
        }

        /// <summary>Gets or sets the caption of the field.</summary>
        public string Caption
        {
            get { return this.caption.Text; }
            set { this.caption.Text = value; }
        }

        /// <summary>Gets or sets the value entered.</summary>
        public string Value
        {
            get { return this.box.Text; }
            set { this.box.Text = value; }
        }
    }
}
