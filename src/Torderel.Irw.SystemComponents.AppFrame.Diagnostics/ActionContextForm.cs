using System.Windows.Forms;

using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    /// <summary>
    /// Shows the action context levels of the action manager with the contexts registered at each
    /// level; the selected level or context is shown in a property grid.
    /// </summary>
    internal class ActionContextForm : ActionManagerTreeForm
    {
        public ActionContextForm(WorkItem parentWorkItem)
            : base(parentWorkItem, "Action contexts", "treeViewContexts", "propertyGridContext")
        {
        }

        /// <summary>
        /// One node per level, e.g. "View (3)", with one child per context, marked when active.
        /// </summary>
        protected override void FillNodes(TreeNodeCollection nodes)
        {
            foreach (IActionContextLevel level in ActionManager.ActionContextLevels)
            {
                TreeNode levelNode = nodes.Add(level.Key + " (" + level.ActionContexts.Count + ")");
                levelNode.Tag = level;
                foreach (IActionContext context in level.ActionContexts)
                {
                    string owner = context.Owner == null ? "(no owner)" : Helpers.GetObjectName(context.Owner);
                    TreeNode contextNode = levelNode.Nodes.Add(context.Key + " - " + owner + (context.IsActive ? " [active]" : string.Empty));
                    contextNode.Tag = context;
                }
            }
        }
    }
}
