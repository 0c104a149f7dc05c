/*
 * Dialog that puts a work item action's parameter object into a property grid for editing. The
 * grid writes each change into that object at once, so Cancel does not undo edits already made.
 * The caller reads DialogResult, which Execute sets to OK, to decide whether to run the action.
 * The form subscribes to its work item's Terminated event when built and unsubscribes in Dispose,
 * so it closes if the work item ends first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Lets the user set the parameter an action is executed with from the actions window; the
    /// edits go straight into the parameter, and OK asks the caller to execute the action with it.
    /// </summary>
    internal class ActionParamForm : Form
    {
        private readonly WorkItem parentWorkItem;

        public ActionParamForm(WorkItem parentWorkItem, WorkItemBaseActionParam actionParam)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNull(actionParam, "actionParam");
            this.parentWorkItem = parentWorkItem;

            this.Text = "Action parameter";
            this.Size = new Size(500, 550);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;

            PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGridActionParam", SelectedObject = actionParam };

            // RightToLeft puts the first button added, Cancel, at the right edge, with Execute to
            // its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            Button buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button buttonOk = new Button { Text = "Execute", DialogResult = DialogResult.OK };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);

            // The filling grid is added before the docked button bar because WinForms docks the
            // last added control first; the grid then takes whatever space remains.
            this.Controls.Add(propertyGrid);
            this.Controls.Add(buttons);
            this.AcceptButton = buttonOk;
            this.CancelButton = buttonCancel;

            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            base.Dispose(disposing);
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
