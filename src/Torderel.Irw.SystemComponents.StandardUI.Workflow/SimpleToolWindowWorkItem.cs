using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// A tool window explorer with no action of its own: it creates its tool window beside the
    /// parent smart part and shows in it the smart part it is given, or the empty smart part.
    /// </summary>
    [TypeOptimizer]
    [ActionContext("WorkItem")]
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.SimpleToolWindowWorkItem")]
    public sealed class SimpleToolWindowWorkItem : ToolWindowExplorerWorkItemBase, ISimpleToolWindowWorkItem
    {
        private readonly IExtendedActionManager extendedActionManager;

        private ISmartPart emptySmartPart;

        private ISmartPart initialSmartPart;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleToolWindowWorkItem"/> class.
        /// </summary>
        [InjectionConstructor]
        public SimpleToolWindowWorkItem([ServiceDependency] IExtendedActionManager extendedActionManager)
        {
            this.extendedActionManager = extendedActionManager;
        }

        /// <summary>
        /// Creates the tool window beside the parent smart part and runs with the details smart
        /// part shown in it.
        /// </summary>
        public void CreateToolWindow(ISmartPart parentSmartPart, ISmartPart detailsSmartPart)
        {
            Guard.ArgumentNotNull(parentSmartPart, "parentSmartPart");
            Guard.ArgumentNotNull(detailsSmartPart, "detailsSmartPart");

            this.CreateToolWindow(parentSmartPart);
            this.initialSmartPart = detailsSmartPart;
            this.Run();
        }

        /// <summary>
        /// Shows the smart part in the tool window, in place of what it showed.
        /// </summary>
        public void Show(ISmartPart smartPart)
        {
            Guard.ArgumentNotNull(smartPart, "smartPart");
            this.ToolWindowWorkspace.Show(smartPart);
        }

        /// <summary>
        /// Shows the empty smart part (made once) in the tool window.
        /// </summary>
        public void ShowEmptySmartPart()
        {
            if (this.emptySmartPart == null)
            {
                this.emptySmartPart = this.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(), "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPart", this);
            }

            if (this.ToolWindowWorkspace != null && this.emptySmartPart != null)
            {
                this.ToolWindowWorkspace.Show(this.emptySmartPart);
            }
        }

        /// <summary>
        /// Shows the details smart part handed to <see cref="CreateToolWindow(ISmartPart, ISmartPart)"/>.
        /// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            if (this.initialSmartPart != null)
            {
                this.Show(this.initialSmartPart);
            }
        }

        /// <summary>
        /// Drops the smart parts held.
        /// </summary>
        protected override void OnTerminated()
        {
            this.initialSmartPart = null;
            this.emptySmartPart = null;
            base.OnTerminated();
        }
    }
}
