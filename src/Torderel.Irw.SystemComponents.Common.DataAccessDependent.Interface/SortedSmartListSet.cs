using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Represents a collection of related IBaseLists.
    /// </summary>
    public class SortedSmartListSet
    {
        /// <summary>
        /// Private field to store relations 
        /// </summary>
        SmartListRelations relations;
        /// <summary>
        /// Private list for the collection of the IBaseLists
        /// </summary>
        SortedList<string, IBaseList> list;

        /// <summary>
        /// Gets the collection of IBaseLists
        /// </summary>
        private SortedList<string, IBaseList> List
        {
            get
            {
                // The inner list is created on first access, so an empty set allocates nothing
                // until Add, Remove or Get runs.
                if (list == null)
                {
                    list = new SortedList<string, IBaseList>();
                }
                return list;
            }
        }

        /// <summary>
        /// Gets the Relations between the BaseLists in this set
        /// </summary>
        public SmartListRelations Relations
        {
            get
            {
                // Reading Relations creates the collection, which also makes HasRelations return
                // true from then on.
                if (relations == null)
                {
                    relations = new SmartListRelations();
                }
                return relations;
            }
        }

        /// <summary>
        /// Gets if this set has any relations at all
        /// </summary>
        public bool HasRelations
        {
            get
            {
                // Checks the field, not the property, so merely asking does not create the
                // collection; it reports true once Relations was read even if no relation was
                // added.
                return !(null == this.relations);
            }
        }

        /// <summary>
        /// Gets the number of baselists having their relations defined in this set
        /// </summary>
        public int Count
        {
            get
            {
                // Reads the field directly so that counting an untouched set neither allocates nor
                // throws.
                if (list == null)
                {
                    return 0;
                }
                return this.list.Count;
            }
        }

        /// <summary>
        /// Create a new empty set.
        /// </summary>
        public SortedSmartListSet()
        {
        }

        /// <summary>
        /// Add a new BaseList to this set. 
        /// </summary>
        /// <param name="type">The name of the BaseList to add</param>
        /// <param name="baseList">The BaseList to add</param>
        public void Add(string type, IBaseList baseList)
        {
            // A duplicate name makes SortedList.Add throw.
            List.Add(type, baseList);
        }

        /// <summary>
        /// Remove a BaseList from this set. 
        /// </summary>
        /// <param name="type">The name of the BaseList to remove</param>
        public void Remove(string type)
        {
            List.Remove(type);
        }

        /// <summary>
        /// Get a BaseList from this set. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type">The name of the baseList to get</param>
        /// <returns></returns>
        public T Get<T>(string type)
        {
            IBaseList result = null;
            if (List.TryGetValue(type, out result))
            {
                // The cast through object throws InvalidCastException if the stored list is not a
                // T; an unknown name returns default(T) instead.
                return (T)(object) result;
            }
            return default(T);
        }
    }
}
