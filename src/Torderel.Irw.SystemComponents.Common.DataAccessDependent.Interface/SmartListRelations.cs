using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Represents a list of parent-child relations
    /// </summary>
    public class SmartListRelations : SortedList<string, ISmartListRelation>
    {
        /// <summary>
        /// Adds a new relation with one as parent and another one as child list.
        /// Both identified by the fieldnames by which they are related
        /// </summary>
        /// <typeparam name="T">Detail data object type</typeparam>
        /// <param name="relationName">The name of the relation to add. Must be unique, otherwise the existing one gets replaced.</param>
        /// <param name="parent">Parent list</param>
        /// <param name="child">Child list</param>
        /// <param name="parentField">Name of the related field in parent list</param>
        /// <param name="childField">Name of the related field in child list</param>
        public void AddRelation<T>(string relationName, IBaseList parent, IBaseList child, string parentField, string childField)
        {
            // SortedList.Add throws ArgumentException when the name already exists, so a duplicate
            // relation name is rejected rather than replaced; remove the old relation first to
            // swap it.
            Add(relationName, new SmartListRelation<T>(parent, child, parentField, childField));
        }

        /// <summary>
        /// Adds a new multiple relation with one as parent and another one as child list.
        /// Both identified by the fieldnames list by which they are related
        /// </summary>
        /// <param name="relationName">The name of the relation to add. Must be unique, otherwise the existing one gets replaced.</param>
        /// <param name="parent">Parent list</param>
        /// <param name="child">Child list</param>
        /// <param name="parentFields">Names of the related fields in parent list</param>
        /// <param name="childFields">Names of the related fields in child list</param>
        public void AddRelation(string relationName, IBaseList parent, IBaseList child, IList<string> parentFields, IList<string> childFields)
        {
            // Same duplicate rule as the single-field overload: an existing name makes Add throw.
            Add(relationName, new SmartListMultipleRelation(parent, child, parentFields, childFields));
        }

        /// <summary>
        /// Removes a relation from SmartListRelations
        /// </summary>
        /// <param name="relationName">The name of the relation to remove.</param>
        public void RemoveRelation(string relationName)
        {
            // Removing an unknown name is a no-op and returns silently.
            Remove(relationName);
        }
        
        /// <summary>
        /// Gets the child rows for a parent row using a relation
        /// </summary>
        /// <param name="relationName">The name of the relation to use.</param>
        /// <param name="parentObject">The parent object.</param>
        /// <returns></returns>
        public IList<IBaseObject> GetChildRows(string relationName, IBaseObject parentObject)
        {
            ISmartListRelation relation = null;
            // TryGetValue leaves relation null when the name is unknown, so a missing relation is
            // not an error here.
            this.TryGetValue(relationName, out relation);
            if (relation != null)
            {
                return relation.GetChildRows(parentObject);
            }
            else
            {
                // An unknown relation yields an empty array, never null, so callers can enumerate
                // without a null check.
                return new IBaseObject[] { };
            }
        }

        /// <summary>
        /// Gets the parent rows for a child row using a relation
        /// </summary>
        /// <param name="relationName">The name of the relation to use.</param>
        /// <param name="childObject">The child object.</param>
        /// <returns></returns>
        public IList<IBaseObject> GetParentRows(string relationName, IBaseObject childObject)
        {
            ISmartListRelation relation = null;
            this.TryGetValue(relationName, out relation);
            if (relation != null)
            {
                return relation.GetParentRows(childObject);
            }
            else
            {
                // Same empty-result rule as GetChildRows for an unknown relation name.
                return new IBaseObject[] { };
            }
        }

        /// <summary>
        /// Clears all caches
        /// </summary>
        public void ClearCaches()
        {
            // Only the relations' own caches are cleared; the set of relations stays intact.
            foreach (KeyValuePair<string, ISmartListRelation> kvp in this)
            {
                kvp.Value.ClearCache();
            }
        }
    }
}
