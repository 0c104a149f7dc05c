using System;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the action source hosts of the action manager with the action sources each holds; the
    /// selected host or source is shown in a property grid.
    /// </summary>
    internal class ActionSourceHostForm : Form
    {
        private readonly WorkItem parentWorkItem;
        private readonly IActionManager actionManager;
        private readonly TreeView treeViewHosts;
        private readonly PropertyGrid propertyGrid;

        public ActionSourceHostForm(WorkItem parentWorkItem)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            this.parentWorkItem = parentWorkItem;
            this.actionManager = parentWorkItem.Services.Get<IActionManager>();

            this.Text = "Action source hosts";
            this.Size = new Size(800, 550);
            this.StartPosition = FormStartPosition.CenterScreen;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 350 };
            treeViewHosts = new TreeView { Dock = DockStyle.Fill, HideSelection = false, Name = "treeViewHosts" };
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGridHost" };
            split.Panel1.Controls.Add(treeViewHosts);
            split.Panel2.Controls.Add(propertyGrid);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            Button buttonClose = new Button { Text = "Close" };
            Button buttonRefresh = new Button { Text = "Refresh" };
            buttons.Controls.Add(buttonClose);
            buttons.Controls.Add(buttonRefresh);

            this.Controls.Add(split);
            this.Controls.Add(buttons);

            treeViewHosts.AfterSelect += (sender, e) => propertyGrid.SelectedObject = e.Node.Tag;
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
        /// One node per host, marked when inactive or detached, with one child per action source.
        /// </summary>
        private void FillTree()
        {
            treeViewHosts.BeginUpdate();
            treeViewHosts.Nodes.Clear();
            if (actionManager != null)
            {
                foreach (IActionSourceHost host in actionManager.ActionSourceHosts)
                {
                    string owner = host.Owner == null ? "(no owner)" : Helpers.GetObjectName(host.Owner);
                    string state = (host.IsActive ? string.Empty : " [inactive]") + (host.IsAttached ? string.Empty : " [detached]");
                    TreeNode hostNode = treeViewHosts.Nodes.Add(host.Key + " - " + owner + state);
                    hostNode.Tag = host;
                    foreach (IActionSource source in host.ActionSources)
                    {
                        hostNode.Nodes.Add(new TreeNode(source.ToString()) { Tag = source });
                    }
                }
            }

            treeViewHosts.EndUpdate();
        }

        private void OnParentWorkItemTerminated(object sender, EventArgs e)
        {
            Close();
        }
    }
}
