using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the action context levels of the action manager with the contexts registered at each
    /// level; the selected level or context is shown in a property grid.
    /// </summary>
    internal class ActionContextForm : Form
    {
        private readonly WorkItem parentWorkItem;
        private readonly IActionManager actionManager;
        private readonly TreeView treeViewContexts;
        private readonly PropertyGrid propertyGrid;

        public ActionContextForm(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.parentWorkItem = parentWorkItem;
            this.actionManager = parentWorkItem.Services.Get<IActionManager>();

            this.Text = "Action contexts";
            this.Size = new Size(800, 550);
            this.StartPosition = FormStartPosition.CenterScreen;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 350 };
            treeViewContexts = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = "treeViewContexts" };
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGridContext" };
            split.Panel1.Controls.Add(treeViewContexts);
            split.Panel2.Controls.Add(propertyGrid);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            Button buttonClose = new Button { Text = "Close" };
            Button buttonRefresh = new Button { Text = "Refresh" };
            buttons.Controls.Add(buttonClose);
            buttons.Controls.Add(buttonRefresh);

            this.Controls.Add(split);
            this.Controls.Add(buttons);

            treeViewContexts.AfterSelect += (sender, e) => propertyGrid.SelectedObject = e.Node.Tag;
            buttonRefresh.Click += (sender, e) => FillTree();
            buttonClose.Click += (sender, e) => Close();
            this.Load += (sender, e) => FillTree();

            // The window closes together with its work item.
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

        /// <summary>
        /// One node per level, e.g. "View (3)", with one child per context, marked when active.
        /// </summary>
        private void FillTree()
        {
            treeViewContexts.BeginUpdate();
            treeViewContexts.Nodes.Clear();
            if (actionManager != null)
            {
                foreach (IActionContextLevel level in actionManager.ActionContextLevels)
                {
                    TreeNode levelNode = treeViewContexts.Nodes.Add(level.Key + " (" + level.ActionContexts.Count + ")");
                    levelNode.Tag = level;
                    foreach (IActionContext context in level.ActionContexts)
                    {
                        string owner = context.Owner == null ? "(no owner)" : Helpers.GetObjectName(context.Owner);
                        TreeNode contextNode = levelNode.Nodes.Add(context.Key + " - " + owner + (context.IsActive ? " [active]" : string.Empty));
                        contextNode.Tag = context;
                    }
                }
            }

            treeViewContexts.EndUpdate();
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
