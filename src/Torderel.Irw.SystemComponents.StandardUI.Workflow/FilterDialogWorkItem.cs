using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.PresentationModel.Workspaces;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Arbeitseinheit des Filter-Dialogs.
    /// </summary>
    [WorkItemAttribute("Torderel.Irw.SystemComponents.StandardUI.FilterDialogWorkItem")]
    [TypeOptimizerAttribute]
    public class FilterDialogWorkItem : WorkItemBase, IFilterDialogWorkItem
    {
        // Der WorkItemManager für das Erzeugen des ExtendedFilterWorkItem.
        private IWorkItemManager workItemMgr;

        // Der Smartpart des FilterDialogs.
        private ISmartPart filterSmartPart;

        // Der Shell-Workspace.
        private IShellWorkspace shellWs;

        /// <summary>
        /// Der Konstruktor für WorkItem-Injection.
        /// </summary>
        /// <param name="wiMgr">Der WorkItem-Manager für die ExtendedFilterWorkItem-Erzeugung.</param>
        [InjectionConstructor]
        public FilterDialogWorkItem([ServiceDependency] IWorkItemManager wiMgr)
        {
            workItemMgr = wiMgr;
        }

        #region IFilterDialogWorkItem-Implementierung
        #region Controls

        /// <summary>
        /// Die Arbeitseinheit des ExtendedFilterControl.
        /// </summary>
        public IExtendedFilterWorkItem ExtendedFilterWI { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Cancel.
        /// </summary>
        public event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Übernehmen.
        /// </summary>
        public event EventHandler<DataEventArgs<IFilter>> OkClicked;

        /// <summary>
        /// Ausführen.
        /// </summary>
        public event EventHandler<EventArgs> ExecuteClicked;

        #endregion

        #region Run

        /// <summary>
        /// Startet den FilterDialog.
        /// </summary>
        /// <param name="dialogParams">Die Parameter des FilterDialogs.</param>
        public void Run(FilterDialogParams dialogParams)
        {
            Guard.ArgumentNotNull(dialogParams, "dialogParams");

            #region SdiWs erstellen

            // The dialog gets its own workspace, which the OK and Cancel handlers later close.
            shellWs = CreateSdiWorkspace();
            State["Torderel.Irw.SystemComponents.StandardUI.ControlName"] = "Torderel.Irw.BusinessComponents.Common.StandardUI.NewFilter";
            
            // A fresh Guid key gives every run its own smart part, so repeated runs never collide
            // on the same key.
            filterSmartPart = SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.FilterDialogSmartPart", this);

            #endregion

            #region ExtendedFilterControl einbinden

            // The cast requires the work item resolved in OnBuiltUp to derive from WorkItemBase,
            // so Run must only be called after OnBuiltUp has set ExtendedFilterWI.
            WorkItemBase filterWI = (WorkItemBase)ExtendedFilterWI;

            IExtendedFilterWorkItem extendedFilterWI = this.ExtendedFilterWI;

            // Context and default workspace key are set before Run so the embedded control is
            // built into the modal view's workspace and shares this dialog's context.
            filterWI.Context = this.Context;
            filterWI.DefaultWorkspaceKey = "Torderel.Irw.SystemComponents.StandardUI.Workspaces.FilterModalView";
            ExtendedFilterParams extendedFilterParams =
                new ExtendedFilterParams
                    {
                        MultiChoice = dialogParams.MultiChoice,
                        AutoAddLine = true,
                        FieldTypeReplacements = dialogParams.FieldTypeReplacements
                    };
            // This must run before the state block below, because ControlWidth, ControlHeight and
            // CurrentFilter are read from the embedded work item afterwards.
            extendedFilterWI.Run(extendedFilterParams);

            #endregion

            #region State-Daten des ExtendedFilterControl setzen

            // The dialog takes its size from the embedded filter control.
            State["Width"] = ExtendedFilterWI.ControlWidth;
            State["Height"] = ExtendedFilterWI.ControlHeight;
            State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogAdditionalInput"] = dialogParams.AdditionalInput;
            State["Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogShowAdditionalInput"] = dialogParams.ShowAdditionalInput;

            #endregion

            #region State-Daten des FilterDialogs setzen

            State["Torderel.Irw.SystemComponents.StandardUI.FilterModalTitle"] = dialogParams.ModalTitle;
            State["Torderel.Irw.SystemComponents.StandardUI.FilterDialogButtons"] = dialogParams.Buttons;

            State["Torderel.Irw.SystemComponents.StandardUI.FilterModalList"] = dialogParams.ExistingFilter;

            // Only an existing filter carries a name and comment to prefill; for a new filter
            // these keys are left unset.
            if (!dialogParams.SetNewFilter)
            {
                State["Torderel.Irw.SystemComponents.StandardUI.FilterName"] = ExtendedFilterWI.CurrentFilter.Name;
                State["Torderel.Irw.SystemComponents.StandardUI.FilterComment"] = ExtendedFilterWI.CurrentFilter.Comment;
                State["Torderel.Irw.SystemComponents.StandardUI.FilterDialogEditable"] = dialogParams.ReadOnly;
            }

            State["Torderel.Irw.SystemComponents.StandardUI.ShowFilterName"] = true;

            #endregion

            #region Anzeigen

            // Shown last so the view finds every state entry already in place when it is built.
            shellWs.Show(filterSmartPart);

            #endregion
        }

        #endregion
        #endregion

        #region IWorkItemBase-Implementierung
        #region Methode OnBuiltUp

        /// <summary>
        /// Wird aufgerufen, nachdem Unterelemente in die Workiteminstanz eingebaut worden sind.
        /// </summary>
        /// <param name="id">Der Schlüssel dieser Arbeitseinheit.</param>
        public override void OnBuiltUp(string id)
        {
            // The embedded work item is requested with this work item as parent during build-up,
            // so it exists before Run is called.
            ExtendedFilterWI = (IExtendedFilterWorkItem)workItemMgr.GetWorkItem(this, "Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterWorkItem");
            ExtendedFilterWI.ShowColumnHeaders = true;
        }

        #endregion

        #region Methode OnTearingDown

        /// <summary>
        /// Wird aufgerufen, bevor die Arbeitseinheit vom WorkItemManager zerstört wird.
        /// </summary>
        public override void OnTearingDown()
        {
        }

        #endregion

        #endregion

        #region OnClickEvents

        #region Event OnOkClicked

        /// <summary>
        /// Wird ausgelöst, wenn im FilterModalView auf den OnOk-Button gedrückt wird.
        /// </summary>
        /// <param name="sender">Der Absender des Events.</param>
        /// <param name="e">Ein Datenparameter der Daten Name, Beschreibung und Editier Möglichkeit hinzufügen vom Filter enthält.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked", ThreadOption.UserInterface)]
        public void FilterOkClicked(object sender, DataEventArgs<string[]> e)
        {
            // e.Data is expected to hold three entries: [0] the name, [1] the comment, [2] the
            // additional-input flag as text.
            Guard.ArgumentNotNull(e, "e");

            // Catch-Block für FilterErrorExceptions.
            try
            {
                // Der AdditionInput des ExtendedFilters bestimmt, ob das ExtendedFilterControl die Funktionen des Additional Inputs verwenden soll.
                ExtendedFilterWI.AdditionalInput = bool.Parse(e.Data[2]);

                // Bestimmt, den zu übergebenen Filter basierend auf der Nutzereingaben im FilterModalView.
                IFilter eventFilter = ExtendedFilterWI.CurrentFilter;
                // The name and comment are written onto the current filter object itself, so they
                // also remain on ExtendedFilterWI.CurrentFilter.
                eventFilter.Name = e.Data[0];
                eventFilter.Comment = e.Data[1];
                // Editable is only ever set to true here; a false flag leaves the filter's earlier
                // value unchanged.
                if (e.Data[2] == "True")
                {
                    eventFilter.Editable = true;
                }

                // Feuert einen OnOk Event für die Interaktionsmöglichkeit mit der Hauptanwendung.
                if (OkClicked != null)
                {
                    // Subscribers receive the filter while the dialog is still open; the shell
                    // closes only after they return.
                    OkClicked(this, new DataEventArgs<IFilter>(eventFilter));
                }

                // Schließt den für den Dialog erstellten Workspace.
                PresentationManager.CloseShell(shellWs);
            }
            catch (FilterErrorException exc)
            {
                // Wird von einer FilterErrorException geworfen wenn mindestens ein Feld einen Fehler enthält.
                IList<FilterError> filterError = exc.ErrorFilterFields;
                // When a FilterErrorException is thrown, the shell is not closed, so the user can
                // correct the fields in the open dialog.
                IMessageCollection messages = MessageManager.CreateMessageCollection();
                if (filterError != null)
                {
                    foreach (FilterError error in filterError)
                    {
                        // Errors without a message object are skipped and add nothing to the list.
                        if (error.MessageObject != null)
                        {
                            messages.Add(error.MessageObject);
                        }
                    }
                }

                // If no error carried a message, nothing is shown and the dialog simply stays
                // open.
                if (messages.Count > 0)
                {
                    MessageManager.Show(this, messages, GetMessageCategoryKey("ModalListMessageListener"));
                }
            }
        }

        #endregion

        #region Event OnCancelClicked

        /// <summary>
        /// Wird ausgelöst, wenn im FilterModalView auf den Cancel-Button gedrückt wird.
        /// </summary>
        /// <param name="sender">Der Absender des Events.</param>
        /// <param name="e">Eventparameter</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked", ThreadOption.UserInterface)]
        public void FilterCancelClicked(object sender, EventArgs e)
        {
            if (CancelClicked != null)
            {
                // The caller is notified before the shell closes.
                CancelClicked(this, EventArgs.Empty);
            }
            
            // Cancel closes the dialog whether or not anyone is subscribed.
            PresentationManager.CloseShell(shellWs);
        }

        #endregion

        #region Event OnExecuteClicked

        /// <summary>
        /// Wird ausgelöst, wenn im FilterModalView auf den OnExecute-Button gedrückt wird.
        /// </summary>
        /// <param name="sender">Der Absender des Events.</param>
        /// <param name="e">Eventparameter.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue", ThreadOption.UserInterface)]
        public void FilterExecuteClicked(object sender, EventArgs e)
        {
            // Execute only notifies the caller; unlike OK and Cancel it leaves the dialog open.
            if (ExecuteClicked != null)
            {
                ExecuteClicked(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event OnResetFilter-Topic

        /// <summary>
        /// Wird ausgelöst sobald ein OnResetFilter-Kommando gesendet wird.
        /// </summary>
        /// <param name="sender">Der Absender des Events.</param>
        /// <param name="e">Eventparameter.</param>
        [EventSubscription("Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.ResetFilter", ThreadOption.UserInterface)]
        public void OnResetFilter(object sender, EventArgs e)
        {
            // A reset affects only the embedded filter; the name and comment already placed in
            // State are left as they are.
            ExtendedFilterWI.ResetFilter();
        }

        #endregion

        #endregion
    }
}
