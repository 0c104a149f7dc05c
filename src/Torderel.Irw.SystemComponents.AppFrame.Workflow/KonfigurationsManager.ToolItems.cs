using System.Linq;
using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    public sealed partial class KonfigurationsManager
    {
        /// <summary>
        /// Puts the template of a tool item where it belongs: a top-level item on the command bar, an
        /// item with a parent tool item into the parent's popup (once), in front of or behind its
        /// predecessor as the insert mode says, or at the end without one.
        /// </summary>
        private static void AddNewToolItemCommandBarControl(ToolItemParam toolItemParam, ICommandBarHost cmdBarHost, ICommandBar commandBar, ICommandBarControlTemplate controlTemplate)
        {
            ICommandBarControlTemplate parent = string.IsNullOrEmpty(toolItemParam.ParentToolItemKey)
                ? null
                : cmdBarHost.GetControlTemplate(toolItemParam.ParentToolItemKey);
            if (parent == null)
            {
                commandBar.AddNewControl(controlTemplate);
                return;
            }

            if (parent.ControlTemplates.Contains(controlTemplate))
            {
                return;
            }

            ICommandBarControlTemplate predecessor = string.IsNullOrEmpty(toolItemParam.PredecessorItemKey)
                ? null
                : cmdBarHost.GetControlTemplate(toolItemParam.PredecessorItemKey);
            if (predecessor == null)
            {
                parent.AddControlTemplate(controlTemplate);
            }
            else if (toolItemParam.InsertMode == ItemInsertMode.BeforePredecessor)
            {
                parent.AddControlTemplateBefore(controlTemplate, predecessor);
            }
            else
            {
                parent.AddControlTemplateAfter(controlTemplate, predecessor);
            }
        }
    }
}
