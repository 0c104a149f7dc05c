using System;
using System.Data;
using System.IO;
using System.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace AppFrameHost
{
    /// <summary>
    /// The example's use of StandardUI's dialogs and tools (menu "StandardUI"): each action runs a work item of StandardUI
    /// on the example's customer rows, as a program of the product line would.
    /// </summary>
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

        /// <summary>The message that names what a StandardUI dialog gave back.</summary>
        public const string ErgebnisMessage = "AppFrameHost.00003";

        private readonly IWorkItemManager workItemManager;

        [InjectionConstructor]
        public StandardUIWorkItem([ServiceDependency] IWorkItemManager workItemManager)
        {
            this.workItemManager = workItemManager;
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

        /// <summary>The actions of the menu can always be run.</summary>
        [ActionStatus(AuswahlAction)]
        [ActionStatus(FilterAction)]
        [ActionStatus(NotizenAction)]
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
