/*
 * Creates a service contact through a plug-in service each time the work item runs. On the first
 * run, it loads and activates the contact plug-in if the plug-in manager does not list it yet,
 * then resolves IKontaktAnlage from the services. On every run, the routing info is read from the
 * root work item's state and handed to CreateServiceContact.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Serviceanwendungen.Kontakt;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow {

    /// <summary>
    /// This work item facilitates the direct create of a service contact
    /// </summary>
    [WorkItem("Torderel.Irw.AppFrame.ServiceContactWorkItem", GlobalSingleton = true)]
    public sealed class ServiceContactWorkItem : ApplicationWorkItemBase {

        /// <summary>
        /// PlugIn containing the service contact functionality.
        /// </summary>
        private const string ServiceContactPlugIn = "Torderel.Serviceanwendungen.Kontakt.KontaktAnlage";

        private readonly IPlugInManager plugInManager;

        /// <summary>
        /// Stays null if the plug-in fails to load or the service is not registered; the next run
        /// then tries the lookup again.
        /// </summary>
        private IKontaktAnlage serviceContact;

        public ServiceContactWorkItem([ServiceDependency] IPlugInManager plugInManager) {
            // Resolve needed services 
            this.plugInManager = plugInManager;
        }

        #region Event Handling

        /// <summary>
        /// Perform managing of events here.
        /// </summary>
        protected override void OnRunStarted() {
            if (serviceContact == null) {
                EnsureServiceContactPlugIn();
                serviceContact = Services.Get<IKontaktAnlage>();
            }

            if (serviceContact != null) {
                // If the state entry is missing or is not a string dictionary, the cast gives null
                // and null is passed on.
                serviceContact.CreateServiceContact(RootWorkItem.State["ServiceTicketRoutingInfo"] as IDictionary<string, string>);
            }
            base.OnRunStarted();
        }

        private void EnsureServiceContactPlugIn() {
            // Load and activation errors are traced and swallowed, so the service lookup that
            // follows simply finds nothing.
            if (!plugInManager.PlugIns.Contains(ServiceContactPlugIn)) {
                try {
                    plugInManager.LoadPlugIn(ServiceContactPlugIn);
                    plugInManager.ActivatePlugIns();
                } catch (Exception ex) {
                    TraceEvent.TraceException(ex);
                    Tracer.ErrorException(TraceCategories.Default, ex);
                }
            }
        }

        #endregion
    }
}
