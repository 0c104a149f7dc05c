/*
 * Receives the wizard UI's event-broker topics on the user-interface thread and raises them again
 * as this work item's own public events, with the work item as sender. Most handlers do nothing
 * once Status is Terminated. OnWizardSaved, OnWizardUserButtonClicked and
 * OnShellWorkspaceActivated make no such check. A step selection also shows that step's smart part
 * in the step workspace. A cancel closes either the whole wizard shell or only the wizard smart
 * part, and a shell activation keeps ParentShellWorkspace pointed at the wizard's own workspace.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    public sealed partial class WizardWorkItem
    {
        /// <summary>
        /// A null or unknown step key is ignored. For a known key, the step's smart part is shown
        /// in stepWorkspace first, and StepSelected is then raised with the same key. Because
        /// stepWorkspace is only set by RunWizard, a known key arriving before the run would fail
        /// here.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepSelected", ThreadOption.UserInterface)]
        public void OnStepSelected( object sender, DataEventArgs<string> e )
        {
            Guard.ArgumentNotNull( e, "e" );

            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if (e.Data != null && stepDictionary.ContainsKey(e.Data))
                {
                    // select the step that was selected in the wizard
                    stepWorkspace.Show(stepDictionary[e.Data].SmartPart);

                    // raise event to inform client that a step was selected
                    if (StepSelected != null)
                        StepSelected(this, new DataEventArgs<string>(e.Data));
                }
            }
        }

        /// <summary>
        /// The publisher's own args object is passed on rather than copied, so any value a
        /// Validating subscriber sets on it is visible to whoever published StepValidating once
        /// this handler returns.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepValidating", ThreadOption.UserInterface)]
        public void OnValidating( object sender, StepCancelEventArgs e )
        {
            Guard.ArgumentNotNull( e, "e" );

            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if ( Validating != null )
                    Validating( this, e );
            }
        }

        /// <summary>
        /// A separate wizard shell is closed as a whole through PresentationManager. When the
        /// workspace has the "Torderel.Irw.ShellWorkspace" key, only the wizard smart part is
        /// closed and that shell stays open. A null workspace does nothing.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardCanceled", ThreadOption.UserInterface)]
        public void OnWizardCanceled(object sender, EventArgs e)
        {
            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if (workspace != null)
                {
                    if (workspace.Key != "Torderel.Irw.ShellWorkspace")
                    {
                        PresentationManager.CloseShell(workspace);
                    }
                    else
                    {
                        workspace.Close(wizardSmartPart);
                    }
                }
            }
        }

        /// <summary>
        /// This handler only re-raises WizardFinished and closes nothing itself; closing and
        /// setting the finished flag happen in CloseWizard.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFinished", ThreadOption.UserInterface)]
        public void OnWizardFinished(object sender, EventArgs e)
        {
            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if ( WizardFinished != null )
                    WizardFinished(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// There is no Status check here, so a save is forwarded in any status, as are user-button
        /// clicks below.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSaved", ThreadOption.UserInterface)]
        public void OnWizardSaved(object sender, EventArgs e)
        {
            if ( WizardSaved != null )
                WizardSaved( this, EventArgs.Empty );
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardUserButtonClicked", ThreadOption.UserInterface)]
        public void OnWizardUserButtonClicked(object sender, EventArgs e)
        {
            if ( WizardUserButtonClicked != null )
                WizardUserButtonClicked( this, EventArgs.Empty );
        }

        /// <summary>
        /// The flag is re-wrapped in a new DataEventArgs, so subscribers see this work item as
        /// sender while Data keeps the value the wizard sent.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxCloseCheckedChanged", ThreadOption.UserInterface)]
        public void OnCheckBoxCloseCheckedChanged(object sender, DataEventArgs<bool> e)
        {
            Guard.ArgumentNotNull( e, "e" );

            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if ( CheckBoxCloseCheckedChanged != null )
                    CheckBoxCloseCheckedChanged( this, new DataEventArgs<bool>( e.Data ) );
            }
        }


        /// <summary>
        /// The source check drops activations of every shell workspace other than this wizard's
        /// own.
        /// </summary>
        [EventSubscription("topic://Torderel.Framework.PresentationModel.Workspaces/ShellWorkspace/Activated", ThreadOption.UserInterface)]
        public void OnShellWorkspaceActivated(object source, Torderel.Framework.PresentationModel.Workspaces.WorkspaceEventArgs e)
        {
            if (source == workspace)
            {
                // Am ersten ist this.parentShellWorkspace jeweils der alte ShellWorkspace.
                // Mit folgender Sonderbehandlung wird das Event an diesem alten ShellWorkspace ignoriert
                // und nur von demjenigen berücksichtigt, der tatsächlich aktiviert wird.
                if (this.ParentShellWorkspace != this.workspace)
                    this.ParentShellWorkspace = this.workspace;
            }
        }

        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardOnLoaded", ThreadOption.UserInterface)]
        public void OnWizardOnLoaded( object sender, EventArgs e )
        {
            Guard.ArgumentNotNull( e, "e" );

            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if ( WizardOnLoaded != null )
                    WizardOnLoaded( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// The string from the wizard is forwarded unchanged in a new DataEventArgs, with this work
        /// item as sender.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardDropDownButtonClicked", ThreadOption.UserInterface)]
        public void OnWizardDropDownButtonClicked( object sender, DataEventArgs<string> e )
        {
            Guard.ArgumentNotNull( e, "e" );

            if (Status != Framework.WorkItemModel.WorkItemStatus.Terminated)
            {
                if ( WizardDropDownButtonClicked != null )
                    WizardDropDownButtonClicked( this, new DataEventArgs<string>( e.Data ) );
            }
        }
    }
}
