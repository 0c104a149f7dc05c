/*
 * Global singleton work item that has the injected configuration manager build the menu template
 * when it starts running.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [WorkItem("Torderel.Irw.AppFrame.MenuBarWorkItem", GlobalSingleton = true)]
    public sealed class MenuBarWorkItem : ApplicationWorkItemBase
    {
        private readonly IKonfigurationsManager konfigurationsManager;

        public MenuBarWorkItem([ServiceDependency] IKonfigurationsManager konfigurationsManager)
        {
            this.konfigurationsManager = konfigurationsManager;
        }

        protected override void OnRunStarted()
        {
            // The menu template is built before the base run-start logic executes.
            konfigurationsManager.BuildMenuTemplate();

            base.OnRunStarted();
        }
    }
}
