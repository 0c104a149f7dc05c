/*
 * Lets an object expose a settable reference to its help explorer work item.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ISupportHelpExplorer
    {
        /// <summary>
        /// Das zugeordnete HelpExplorer-WorkItem.
        /// </summary>
        IHelpExplorerWorkItem HelpExplorerWorkItem { get; set; }
    }
}
