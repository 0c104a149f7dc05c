/*
 * Lets an object expose a settable reference to its property explorer work item.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ISupportPropertyExplorer
    {
        /// <summary>
        /// Das zugeordnete PropertyExplorer-WorkItem.
        /// </summary>
        IPropertyExplorerWorkItem PropertyExplorerWorkItem { get; set; }
    }
}
