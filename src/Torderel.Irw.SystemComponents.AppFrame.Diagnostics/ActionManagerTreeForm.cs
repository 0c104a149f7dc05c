using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// A window that shows a tree built from the action manager and the selected node's object in a
    /// property grid, with Refresh and Close; it closes together with its work item.
    /// </summary>
    internal abstract class ActionManagerTreeForm : Form
    {
        private readonly WorkItem parentWorkItem;
        private readonly TreeView treeView;
        private readonly PropertyGrid propertyGrid;

        protected ActionManagerTreeForm(WorkItem parentWorkItem, string title, string treeViewName, string propertyGridName)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.parentWorkItem = parentWorkItem;
            this.ActionManager = parentWorkItem.Services.Get<IActionManager>();

            this.Text = title;
            this.Size = new Size(800, 550);
            this.StartPosition = FormStartPosition.CenterScreen;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 350 };
            treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = treeViewName };
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = propertyGridName };
            split.Panel1.Controls.Add(treeView);
            split.Panel2.Controls.Add(propertyGrid);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            Button buttonClose = new Button { Text = "Close" };
            Button buttonRefresh = new Button { Text = "Refresh" };
            buttons.Controls.Add(buttonClose);
            buttons.Controls.Add(buttonRefresh);

            this.Controls.Add(split);
            this.Controls.Add(buttons);

            treeView.AfterSelect += (sender, e) => propertyGrid.SelectedObject = e.Node.Tag;
            buttonRefresh.Click += (sender, e) => FillTree();
            buttonClose.Click += (sender, e) => Close();
            this.Load += (sender, e) => FillTree();

            // The window closes together with its work item.
            this.parentWorkItem.Terminated += OnParentWorkItemTerminated;
        }

        /// <summary>The action manager of the work item, or null.</summary>
        protected IActionManager ActionManager { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                parentWorkItem.Terminated -= OnParentWorkItemTerminated;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the nodes of the tree; called only when there is an action manager.
        /// </summary>
        protected abstract void FillNodes(TreeNodeCollection nodes);

        private void FillTree()
        {
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            if (ActionManager != null)
            {
                FillNodes(treeView.Nodes);
            }

            treeView.EndUpdate();
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
