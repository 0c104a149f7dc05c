/*
 * Lets an object expose a settable reference to its property navigator work item.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface ISupportPropertyNavigator
    {
        /// <summary>
        /// Das zugeordnete PropertyNavigator-WorkItem.
        /// </summary>
        IPropertyNavigatorWorkItem PropertyNavigatorWorkItem { get; set; }
    }
}
