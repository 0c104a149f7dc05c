using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the action source hosts of the action manager with the action sources each holds; the
    /// selected host or source is shown in a property grid.
    /// </summary>
    internal class ActionSourceHostForm : ActionManagerTreeForm
    {
        public ActionSourceHostForm(WorkItem parentWorkItem)
            : base(parentWorkItem, "Action source hosts", "treeViewHosts", "propertyGridHost")
        {
        }

        /// <summary>
        /// One node per host, marked when inactive or detached, with one child per action source.
        /// </summary>
        protected override void FillNodes(TreeNodeCollection nodes)
        {
            foreach (IActionSourceHost host in ActionManager.ActionSourceHosts)
            {
                string owner = host.Owner == null ? "(no owner)" : Helpers.GetObjectName(host.Owner);
                string state = (host.IsActive ? string.Empty : " [inactive]") + (host.IsAttached ? string.Empty : " [detached]");
                TreeNode hostNode = nodes.Add(host.Key + " - " + owner + state);
                hostNode.Tag = host;
                foreach (IActionSource source in host.ActionSources)
                {
                    hostNode.Nodes.Add(new TreeNode(source.ToString()) { Tag = source });
                }
            }
        }
    }
}
