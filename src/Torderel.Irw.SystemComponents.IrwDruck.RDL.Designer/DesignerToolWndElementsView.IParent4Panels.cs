/*
 * Implements IParent4Panels for the elements tool window, so child panels can reach the view's
 * controller, command bar manager and work item. The controller is exposed both through the
 * interface and as an untyped property that writes back to the same Controller property.
 */
using Torderel.Framework.ActionModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public partial class DesignerToolWndElementsView : IParent4Panels
    {
        #region Implementation of IParent4Panels

        #region Implementation of IParent4Panels
        /// <summary>
        /// Explicit implementation that forwards to the public Controller property of the view.
        /// </summary>
        IIrwDruckDesignerController IParent4Panels.Controller => Controller;

        /// <summary>
        /// Hands the view's own CommandBarManager to panels through the interface.
        /// </summary>
        ICommandBarManager IParent4Panels.CommandBarManager => this.CommandBarManager;

        #endregion

        /// <summary>
        /// Hides the base WorkItem with a typed view; the cast throws InvalidCastException if the
        /// base work item is not a WorkItemBase.
        /// </summary>
        public WorkItemBase WorkItem => (WorkItemBase)base.WorkItem;
        public object ControllerIrwDruck
        {
            get => Controller;
            // The `as` cast turns any value that is not an IrwDruckDesignerController into null,
            // so assigning another type clears Controller instead of throwing.
            set => Controller = value as IrwDruckDesignerController;
        }
        public string Anwendung { get; set; }
        public ICommandBarHost CommandBarHost { get; set; }
        #endregion
    }
}
