using System;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel.Kernel.MappedObjects
{
    /// <summary>
    /// A set of mapped data object lists with one list per type: adding a list of a type replaces
    /// the list of that type held before.
    /// </summary>
    public class ExtendedDataObjectSet : DataObjectSet
    {
        /// <summary>An empty set in the context.</summary>
        public ExtendedDataObjectSet(IDataObjectsContext context)
            : base(context)
        {
        }

        /// <summary>Adds the list, replacing the list of the same type.</summary>
        /// <param name="list">A mapped data object list (a framework data object list).</param>
        public void AddList(IExtendedMappedDataObjectList list)
        {
            IDataObjectList dataObjectList = list as IDataObjectList;
            if (dataObjectList == null)
            {
                throw new ArgumentException("The list is no data object list.", "list");
            }
            IDataObjectList existing = this.DataObjectLists[dataObjectList.TypeName];
            if (existing != null)
            {
                this.DataObjectLists.Remove(existing);
            }
            this.DataObjectLists.Add(dataObjectList);
        }
    }
}
