/*
 * Keeps two shared string dictionaries in the root work item's state up to date with the product
 * name, a component name and the display name of the use case the user is working in. OnRunStarted
 * publishes both dictionaries, fills their keys with empty values and precomputes component names
 * for two optional installed components, plus a default built from the shell title. The
 * UseCaseActivated and WorkItemRunStarted subscriptions call UpdateActiveUseCase, which also sets
 * ApplicationInstance's service contact key and name. When a tracked top-level work item
 * terminates, these values are reset and may be restored to the last activated use case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// A work item for basic information exchange with third party systems
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.IntegrationContextWorkItem", GlobalSingleton = true)]
    public sealed class IntegrationContextWorkItem : ApplicationWorkItemBase
    {
        #region Constants and Fields

        /// <summary>
        /// Component ids passed to the environment service to test installation; action keys with
        /// the matching "Torderel.Irw.Anlag." or "Torderel.Irw.Kost." prefix are then labelled with
        /// that component's name.
        /// </summary>
        private const string AnlagComponentId = "IRW03000";

        private const string KostComponentId = "R0000153";

        private readonly ISpecificEnvironmentService environmentService;

        private readonly IPresentationManager presentationManager;

        private readonly IShellManager shellManager;

        /// <summary>
        /// Set only in OnRunStarted, so a component installed later is not seen; while false,
        /// GetComponentName ignores the Kost prefix.
        /// </summary>
        private bool kostExists;

        private bool anlagExists;

        private string kostComponentName;

        private string anlagComponentName;

        private string defaultComponentName;

        /// <summary>
        /// Last work item reported through UseCaseActivated, top-level or not;
        /// RemoveServiceContactName may bring its context back and otherwise clears it.
        /// </summary>
        private WorkItemBase lastActivatedUseCaseWorkItem;

        /// <summary>
        /// Stored by reference in root state under "ServiceTicketRoutingInfo", so readers of that
        /// state see every later change without it being stored again.
        /// </summary>
        private readonly IDictionary<string, string> integrationContextDictionary =
          new Dictionary<string, string>();

        /// <summary>
        /// Stored by reference under "ExceptionTicketInformation"; it gets the same values as the
        /// routing dictionary, but the contact name goes under the key "ExeptionTicketName".
        /// </summary>
        private readonly IDictionary<string, string> exceptionTicketDictionary =
          new Dictionary<string, string>();

        /// <summary>
        /// ActionKey of the most recent non-terminated top-level work item whose run start was
        /// observed; compared with a terminating work item's key.
        /// </summary>
        private string lastActionKeyRunStarted = string.Empty;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationContextWorkItem" /> class.
        /// </summary>
        [InjectionConstructor]
        public IntegrationContextWorkItem([ServiceDependency] IPresentationManager presentationManager,
          [ServiceDependency] ISpecificEnvironmentService environmentService,
          [ServiceDependency] IShellManager shellManager)
        {
            this.presentationManager = presentationManager;
            this.environmentService = environmentService;
            this.shellManager = shellManager;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when after the work item was started.
        /// </summary>
        protected override void OnRunStarted()
        {
            // The dictionaries are published before they are filled; only the instances are
            // stored, so the later writes show up in root state.
            this.RootWorkItem.State["ServiceTicketRoutingInfo"] =
              this.integrationContextDictionary;

            this.RootWorkItem.State["ExceptionTicketInformation"] =
              this.exceptionTicketDictionary;

            // Formatting with "{0}" turns a null product name into an empty string, so the
            // dictionaries never hold null here.
            string productNameDerivat =
              String.Format(CultureInfo.InvariantCulture, "{0}", this.environmentService.GetProductNameDerivat());

            // Add throws if "ProductName" is already present, so this setup expects empty
            // dictionaries, as on the first start of this instance.
            this.integrationContextDictionary.Add("ProductName", productNameDerivat);
            this.integrationContextDictionary["ComponentName"] = string.Empty;
            this.integrationContextDictionary["ServiceContactName"] = string.Empty;

            this.exceptionTicketDictionary.Add("ProductName", productNameDerivat);
            this.exceptionTicketDictionary["ComponentName"] = string.Empty;
            this.exceptionTicketDictionary["ExeptionTicketName"] = string.Empty;

            // The installation checks and name strings are computed once here and reused for every
            // later lookup.
            this.kostExists = this.environmentService.IsComponentInstalled(KostComponentId);
            this.anlagExists = this.environmentService.IsComponentInstalled(AnlagComponentId);

            if (this.anlagExists)
            {
                // Built as "<product name> <version> BV:<build number>", the same pattern as the
                // Kost and default names.
                this.anlagComponentName =
                  String.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1} BV:{2}",
                    this.environmentService.GetProductName(AnlagComponentId),
                    this.environmentService.GetProductVersion(AnlagComponentId),
                    this.environmentService.GetBuildNumber(AnlagComponentId));
            }

            if (this.kostExists)
            {
                this.kostComponentName =
                  String.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1} BV:{2}",
                    this.environmentService.GetProductName(KostComponentId),
                    this.environmentService.GetProductVersion(KostComponentId),
                    this.environmentService.GetBuildNumber(KostComponentId));
            }

            // Fallback name used for empty action keys and for keys without a prefix of an
            // installed component.
            this.defaultComponentName =
              String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} BV:{2}",
                this.shellManager.ShellTitle,
                this.shellManager.ShellVersion,
                this.shellManager.ShellBuildNumber);

            // Base start runs last, after the dictionaries and names are prepared.
            base.OnRunStarted();
        }

        /// <summary>
        /// Called when [use case activated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.UseCaseActivated", ThreadOption.UserInterface)]
        public void OnUseCaseActivated(object sender, EventArgs e)
        {
            // Events that arrive before the run has started, while the component names are not yet
            // set, or after termination are ignored.
            if (this.IsRunStarted && this.Status != WorkItemStatus.Terminated)
            {
                WorkItemBase workItem = sender as WorkItemBase;
                if (workItem != null)
                {
                    // Remembered even if the work item is not top-level, so it can be restored
                    // when a top-level work item ends.
                    this.lastActivatedUseCaseWorkItem = workItem;
                    this.UpdateActiveUseCase(workItem);
                }
            }
        }

        /// <summary>
        /// Called when [work item run started].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.WorkItemRunStarted", ThreadOption.UserInterface)]
        public void OnWorkItemRunStarted(object sender, EventArgs e)
        {
            WorkItemBase workItem = sender as WorkItemBase;
            // Only live top-level work items change the context and are tracked for termination.
            if (workItem != null && workItem.IsTopLevelWorkItem)
            {
                if (workItem.Status != WorkItemStatus.Terminated)
                {
                    this.lastActionKeyRunStarted = workItem.ActionKey;
                    this.UpdateActiveUseCase(workItem);
                    // One handler is attached per observed run start and detached when that work
                    // item terminates, so each attachment fires once.
                    workItem.Terminated += this.OnRunningTopLevelWorkItemTerminated;
                }
            }
        }

        /// <summary>
        /// Called when [running top level work item terminated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnRunningTopLevelWorkItemTerminated(object sender, EventArgs e)
        {
            WorkItemBase workItem = sender as WorkItemBase;
            if (workItem != null)
            {
                workItem.Terminated -= this.OnRunningTopLevelWorkItemTerminated;

                // Skipped once the root work item has terminated.
                if (RootWorkItem != null && RootWorkItem.Status != WorkItemStatus.Terminated)
                {
                    // If the root work item has already terminated, the handler is only detached
                    // and the shared values are left as they are.
                    this.RemoveServiceContactName(workItem);
                }
            }
        }

        private void RemoveServiceContactName(WorkItemBase topLevelWorkItem)
        {
            if (this.Status != WorkItemStatus.Terminated)
            {
                if (topLevelWorkItem != null)
                {
                    // The context is cleared first; the branch below may then fill it again.
                    // Example: top-level A starts, then use case B is activated; when A ends, A
                    // equals lastActionKeyRunStarted and B's key differs, so B's context is
                    // restored. If top-level C started after A, ending A leaves the context empty.
                    this.ResetActiveUseCase();

                    //Genau die UC wird beendet, welche auch hier gestartet wurde...
                    if (this.lastActionKeyRunStarted == topLevelWorkItem.ActionKey)
                    {
                        //Der Vorgänger wurde (evtl.) rangeholt...
                        if ((this.lastActivatedUseCaseWorkItem != null) &&
                          (this.lastActionKeyRunStarted != this.lastActivatedUseCaseWorkItem.ActionKey) &&
                          (lastActivatedUseCaseWorkItem.Status != WorkItemStatus.Terminated))
                        {
                            // Returning here keeps lastActivatedUseCaseWorkItem, so it can be
                            // restored again later.
                            this.UpdateActiveUseCase(this.lastActivatedUseCaseWorkItem);
                            return;
                        }
                    }

                    // Reached when no restore happens, so a terminated or stale work item is never
                    // restored later.
                    this.lastActivatedUseCaseWorkItem = null;
                }
            }
        }

        private void UpdateActiveUseCase(WorkItemBase workItem)
        {
            // Sets application-wide values along with the two dictionaries, so all of them
            // describe the same use case.
            ApplicationInstance.ServiceContactKey = workItem.ActionKey;
            ApplicationInstance.ServiceContactName = GetPresentation(workItem.ActionKey);

            // Both dictionaries receive the same component name; it is computed once for each
            // dictionary.
            this.integrationContextDictionary["ComponentName"] = this.GetComponentName(workItem.ActionKey);
            this.integrationContextDictionary["ServiceContactName"] = ApplicationInstance.ServiceContactName;

            this.exceptionTicketDictionary["ComponentName"] = this.GetComponentName(workItem.ActionKey);
            this.exceptionTicketDictionary["ExeptionTicketName"] = ApplicationInstance.ServiceContactName;
        }

        private void ResetActiveUseCase()
        {
            ApplicationInstance.ServiceContactKey = string.Empty;
            ApplicationInstance.ServiceContactName = string.Empty;

            this.integrationContextDictionary["ComponentName"] = string.Empty;
            this.integrationContextDictionary["ServiceContactName"] = string.Empty;

            this.exceptionTicketDictionary["ComponentName"] = string.Empty;
            this.exceptionTicketDictionary["ExeptionTicketName"] = string.Empty;
        }

        private string GetComponentName(string actionKey)
        {
            // A null or empty action key falls through to the default name.
            if (!string.IsNullOrEmpty(actionKey))
            {
                //Kost
                if (this.kostExists)
                {
                    // Ordinal prefix test, and Kost is tested before Anlag. Example:
                    // "Torderel.Irw.Kost.X" gives the Kost name when that component is installed,
                    // and the default name when it is not.
                    if (actionKey.StartsWith("Torderel.Irw.Kost.", StringComparison.Ordinal))
                    {
                        return this.kostComponentName;
                    }
                }

                //Anlag
                if (this.anlagExists)
                {
                    if (actionKey.StartsWith("Torderel.Irw.Anlag.", StringComparison.Ordinal))
                    {
                        return this.anlagComponentName;
                    }
                }
            }

            return this.defaultComponentName;
        }

        private string GetPresentation(string actionKey)
        {
            if (!string.IsNullOrEmpty(actionKey))
            {
                try
                {
                    // Linear search by exact ordinal key; the first matching presentation wins.
                    var presentations =
                      this.presentationManager.Presentations;

                    foreach (var presentation in presentations)
                    {
                        if (presentation.Key.Equals(actionKey, StringComparison.Ordinal))
                        {
                            // An empty presentation text falls back to the action key; otherwise
                            // ampersands are stripped, so "&Save" becomes "Save".
                            return
                              string.IsNullOrEmpty(presentation.Text)
                                ? actionKey
                                : presentation.Text.Replace("&", string.Empty);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures while reading presentations are traced and yield an empty name
                    // instead of propagating.
                    TraceEvent.TraceException(exception);
                }
            }

            // Empty when the key is empty, no presentation matches, or the lookup threw.
            return string.Empty;
        }
        #endregion
    }
}
