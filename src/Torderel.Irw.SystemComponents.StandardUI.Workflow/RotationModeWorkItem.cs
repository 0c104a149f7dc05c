namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Torderel.Framework.ActionModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.PresentationModel.ToolWindows;
    using Torderel.Framework.WorkItemModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    /// Moves the focus in turn from the sheet (the content of the tool window host) to each shown
    /// panel (tool window) of the host and back to the sheet (action View.GoToSheetOrPanel).
    /// </summary>
    [WorkItem("Torderel.Irw.SystemComponents.StandardUI.RotationModeWorkItem")]
    [ActionContext("WorkItem")]
    [TypeOptimizer]
    public sealed class RotationModeWorkItem : WorkItemBase, IRotationModeWorkItem
    {
        private IToolWindowHost toolWindowHost;

        /// <summary>
        /// Runs the rotation for the tool windows of the host.
        /// </summary>
        public void Run(IToolWindowHost twh)
        {
            Guard.ArgumentNotNull(twh, "twh");
            this.toolWindowHost = twh;
            base.Run();
        }

        /// <summary>
        /// Puts the focus into the next part after the one holding it: the sheet, then the shown
        /// panels in the host's order, then the sheet again.
        /// </summary>
        [ActionTarget("View.GoToSheetOrPanel")]
        public void OnGotoSheetOrPanel()
        {
            if (this.Status == WorkItemStatus.Terminated || this.toolWindowHost == null)
            {
                return;
            }

            List<Control> parts = this.RotationParts();
            if (parts.Count == 0)
            {
                return;
            }

            int current = parts.FindIndex(part => part.ContainsFocus);
            Control next = parts[(current + 1) % parts.Count];
            if (!next.SelectNextControl(null, true, true, true, true))
            {
                next.Focus();
            }
        }

        /// <summary>
        /// The rotation can run while the host shows any part.
        /// </summary>
        [ActionStatus("View.GoToSheetOrPanel")]
        public void OnActionStatusGotoSheetOrPanel(CommandStatusQueryResult status)
        {
            status.Executable = this.Status != WorkItemStatus.Terminated && this.toolWindowHost != null && this.RotationParts().Count > 1;
        }

        private List<Control> RotationParts()
        {
            List<Control> parts = new List<Control>();
            Control sheet = this.toolWindowHost.HostingContainer as Control;
            if (sheet != null && sheet.Visible)
            {
                parts.Add(sheet);
            }

            this.toolWindowHost.FindToolWindow(window =>
            {
                Control panel = (window.PlatformObject as Infragistics.Win.UltraWinDock.DockableControlPane)?.Control;
                if (window.Visible && panel != null)
                {
                    parts.Add(panel);
                }

                return false;
            });
            return parts;
        }
    }
}
