/*
 * Lets an object expose a settable reference to its details navigator work item.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ISupportDetailsNavigator
    {
        /// <summary>
        /// Das zugeordnete DetailsNavigator-WorkItem.
        /// </summary>
        IDetailsNavigatorWorkItem DetailsNavigatorWorkItem { get; set; }
    }
}
