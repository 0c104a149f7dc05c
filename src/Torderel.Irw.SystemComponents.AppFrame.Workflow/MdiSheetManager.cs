/*
 * Implements the MDI sheet commands for shell workspaces. A workspace's sheets are the MDI
 * children of its main window, when that window is a Windows Forms Form. Every method resolves the
 * window and sheet list afresh through GetWindow and GetSheets. These return null or an empty
 * array for a missing workspace, a missing window or a platform object that is not a Form, so
 * every command then does nothing. Disposed forms are left out of the sheet list. The only state
 * is the injected workspace manager, used to reach all shell workspaces at once.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System.Linq;
    using System.Windows.Forms;

    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.PresentationModel.Workspaces;
    using Torderel.Framework.ServiceModel;
    using Torderel.Irw.Kernel;

    /// <summary>
    /// The sheets of an MDI workspace are the MDI children of its main window. A group of sheets is
    /// a tiled arrangement of them: a new vertical group tiles them side by side, a new horizontal
    /// group one above the other, and moving to the next or previous group activates the next or
    /// previous sheet.
    /// </summary>
    [Service(typeof(IMdiSheetManager), AddOnDemand = true)]
    public class MdiSheetManager : ServiceBase, IMdiSheetManager
    {
        private readonly IWorkspaceManager workspaceManager;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="workspaceManager">Knows the shell workspaces.</param>
        [InjectionConstructor]
        public MdiSheetManager([ServiceDependency] IWorkspaceManager workspaceManager)
        {
            this.workspaceManager = workspaceManager;
        }

        /// <inheritdoc />
        public int GetNumberOfMdiChilds(IMdiWorkspace workspace)
        {
            return GetSheets(workspace).Length;
        }

        /// <inheritdoc />
        public bool CloseAllMdiChilds(IMdiWorkspace workspace)
        {
            foreach (Form sheet in GetSheets(workspace))
            {
                sheet.Close();
            }

            // A sheet's closing handler can cancel the close, so the list is read again; the
            // result is true only if no open sheet is left.
            return GetSheets(workspace).Length == 0;
        }

        /// <inheritdoc />
        public bool CloseAllShellWorkspaceMdiChilds()
        {
            bool closed = true;
            // The &= always evaluates its right side, so every workspace is tried even after one
            // has refused to close, and the result is false if any one did.
            foreach (IMdiWorkspace workspace in this.workspaceManager.Workspaces.OfType<IMdiWorkspace>().ToList())
            {
                closed &= this.CloseAllMdiChilds(workspace);
            }

            return closed;
        }

        /// <inheritdoc />
        public void CloseAllButActiveMdiChilds(IMdiWorkspace workspace)
        {
            Form active = GetActiveSheet(workspace);
            // With no active sheet the filter keeps every sheet, so all of them close.
            foreach (Form sheet in GetSheets(workspace).Where(s => s != active))
            {
                sheet.Close();
            }
        }

        /// <inheritdoc />
        public void CloseActiveMdiChild(IMdiWorkspace workspace)
        {
            Form active = GetActiveSheet(workspace);
            if (active != null)
            {
                active.Close();
            }
        }

        /// <inheritdoc />
        public bool CanCreateNewVerticalSheetGroup(IMdiWorkspace workspace)
        {
            // Tiling or stepping needs at least two sheets, and the same test guards all four Can
            // methods.
            return GetSheets(workspace).Length > 1;
        }

        /// <inheritdoc />
        public bool CanCreateNewHorizontalSheetGroup(IMdiWorkspace workspace)
        {
            return GetSheets(workspace).Length > 1;
        }

        /// <inheritdoc />
        public void NewVerticalSheetGroup(IMdiWorkspace workspace)
        {
            Arrange(workspace, MdiLayout.TileVertical);
        }

        /// <inheritdoc />
        public void NewHorizontalSheetGroup(IMdiWorkspace workspace)
        {
            Arrange(workspace, MdiLayout.TileHorizontal);
        }

        /// <inheritdoc />
        public bool CanMoveToNextSheetGroup(IMdiWorkspace workspace)
        {
            return GetSheets(workspace).Length > 1;
        }

        /// <inheritdoc />
        public bool CanMoveToPreviousSheetGroup(IMdiWorkspace workspace)
        {
            return GetSheets(workspace).Length > 1;
        }

        /// <inheritdoc />
        public void MoveToNextSheetGroup(IMdiWorkspace workspace)
        {
            Step(workspace, 1);
        }

        /// <inheritdoc />
        public void MoveToPreviousSheetGroup(IMdiWorkspace workspace)
        {
            Step(workspace, -1);
        }

        private static Form GetWindow(IMdiWorkspace workspace)
        {
            return workspace == null || workspace.MainWindow == null ? null : workspace.MainWindow.PlatformObject as Form;
        }

        private static Form[] GetSheets(IMdiWorkspace workspace)
        {
            Form window = GetWindow(workspace);
            // Children already disposed are skipped, so counts, closing and stepping see only live
            // sheets.
            return window == null ? new Form[0] : window.MdiChildren.Where(f => !f.IsDisposed).ToArray();
        }

        private static Form GetActiveSheet(IMdiWorkspace workspace)
        {
            Form window = GetWindow(workspace);
            return window == null ? null : window.ActiveMdiChild;
        }

        private static void Arrange(IMdiWorkspace workspace, MdiLayout layout)
        {
            Form window = GetWindow(workspace);
            if (window != null)
            {
                foreach (Form sheet in GetSheets(workspace))
                {
                    // Every sheet is set to Normal first, so no sheet stays maximized or minimized
                    // when the windows are tiled.
                    sheet.WindowState = FormWindowState.Normal;
                }

                window.LayoutMdi(layout);
            }
        }

        private static void Step(IMdiWorkspace workspace, int direction)
        {
            Form[] sheets = GetSheets(workspace);
            Form active = GetActiveSheet(workspace);
            if (sheets.Length > 1 && active != null)
            {
                // Adding the length keeps the sum non-negative before the modulo. With three
                // sheets and the active one at 0, stepping back gives (0 - 1 + 3) % 3 = 2, the
                // last sheet. If the active sheet is not in the list, IndexOf returns -1, and
                // stepping forward lands on 0.
                int index = (System.Array.IndexOf(sheets, active) + direction + sheets.Length) % sheets.Length;
                sheets[index].Activate();
            }
        }
    }
}
