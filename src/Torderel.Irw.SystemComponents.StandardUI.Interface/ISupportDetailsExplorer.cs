/*
 * Lets an object expose a settable reference to its details explorer work item.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ISupportDetailsExplorer
    {
        /// <summary>
        /// Das zugeordnete DetailsExplorer-WorkItem.
        /// </summary>
        IDetailsExplorerWorkItem DetailsExplorerWorkItem { get; set; }
    }
}
