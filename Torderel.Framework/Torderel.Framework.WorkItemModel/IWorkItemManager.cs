using System;

namespace Torderel.Framework.WorkItemModel
{
    /// <summary>
    /// Finds or creates work items by their [WorkItem] registration key.
    /// </summary>
    public interface IWorkItemManager
    {
        /// <summary>
        /// Gets the work item registered under the key, created as child of
        /// <paramref name="parentWorkItem"/> (or the existing one for a singleton), or null when
        /// no class is registered under the key.
        /// </summary>
        WorkItem GetWorkItem(WorkItem parentWorkItem, string registrationKey);

        /// <summary>Gets the work item of the registered class that is or implements the type.</summary>
        WorkItem GetWorkItem(WorkItem parentWorkItem, Type workItemType);

        /// <summary>Gets the work item of the registered class that is or implements <typeparamref name="TWorkItem"/>.</summary>
        TWorkItem GetWorkItem<TWorkItem>(WorkItem parentWorkItem)
            where TWorkItem : class;
    }
}
