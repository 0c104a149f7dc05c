/*
 * Static helpers for mapped data-object lists and their items. Lookup is the core. The IndexOf
 * overloads hand the search to an IExtendedVirtualList when the list is one; otherwise they scan
 * in memory, optionally after a binary search on sort fields narrows the range. TryIndexOf also
 * returns an insertion position when there is no match. The metadata helpers read key and non-key
 * field names or ordinals from a type's ITableData, and those lists drive RemoveItemsFromList,
 * AreDataEqual and CopyContent. All field access goes through the items' name or ordinal indexers.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    using System.Collections;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System;
    using Torderel.Irw.Kernel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Data.DataObjects;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
    using System.Collections.ObjectModel;
    using Torderel.Irw.SystemComponents.Data.Interface;

    public static class MappedObjectListHelper
    {
        /// <summary>
        /// Detaches the list's container table from its DataSet, then clears DataObjectSet on a
        /// DataObjectList. A null list does nothing, and a table without a DataSet skips the detach
        /// step.
        /// </summary>
        public static void RemoveInnerDataSet(IExtendedMappedDataObjectList list)
        {
            if (list != null)
            {
                if (list.DataContainer.DataSet != null)
                {
                    // Every relation in the whole DataSet is dropped, not only those touching this
                    // table, because DataTableCollection.Remove refuses a table that is still part
                    // of a relation. Removing index 0 repeatedly works because the remaining
                    // relations shift down after each removal.
                    while (list.DataContainer.DataSet.Relations.Count > 0)
                    {
                        list.DataContainer.DataSet.Relations.RemoveAt(0);
                    }
                    list.DataContainer.DataSet.Tables.Remove(list.DataContainer);
                }
                DataObjectList dataObjectList = list as DataObjectList;
                if (dataObjectList != null)
                {
                    dataObjectList.DataObjectSet = null;
                }
            }
        }

        /// <summary>
        /// Returns the index of the first item whose listed properties all compare equal to those
        /// of objectToFind, or -1 if there is none. When sortFields is given, the list must be
        /// sorted by it. With null sortFields, every item is scanned.
        /// </summary>
        public static int IndexOf(this IBaseList list, IBaseObject objectToFind, StringCollection properties, SortField[] sortFields)
        {
            Guard.ArgumentNotNull(list, "list");
            Guard.ArgumentNotNull(objectToFind, "objectToFind");
            Guard.ArgumentNotNull(properties, "properties");
            Guard.ArgumentMatchesCondition(properties.Count > 0, "properties.Count is zero");
            int result = -1;
            IExtendedVirtualList virtualList = list as IExtendedVirtualList;
            if (virtualList != null)
            {
                // A virtual list searches itself by key values and ignores sortFields. A property
                // name listed twice makes Dictionary.Add throw.
                Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
                foreach (string propertyName in properties)
                {
                    keyValuePairs.Add(propertyName, objectToFind[propertyName]);
                }
                result = virtualList.IndexOf(keyValuePairs, 0);
            }
            else
            {
                int count = list.Count;
                int start = 0;
                int end = count;
                int middle = count / 2;
                int comparison;
                bool searching = sortFields != null;
                // Narrowing stops once five or fewer items remain or the middle item ties on the
                // sort fields; the key scan then covers what is left. Example with 20 items: item
                // 10 sorts before the target, so start becomes 10 and middle 15. Item 15 sorts
                // after it, so end becomes 15 and middle 12. That leaves five items, so items 10
                // to 14 are scanned.
                while (searching && ((end - start) > 5))
                {
                    comparison = Compare<IBaseObject>(sortFields, list[middle], objectToFind);
                    if (comparison == 0)
                    {
                        searching = false;
                    }
                    else if (comparison < 0)
                    {
                        start = middle;
                    }
                    else
                    {
                        end = middle;
                    }
                    middle = start + ((end - start) / 2);
                }
                while ((result < 0) && (start < end))
                {
                    comparison = Compare<IBaseObject>(properties, list[start], objectToFind);
                    if (comparison == 0)
                    {
                        result = start;
                    }
                    start++;
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the first item at or after startIndex whose named values all match keyValuePairs,
        /// or returns -1. A null expected value matches only a null field. Otherwise value.Equals
        /// decides, so types must match: a boxed int 5 does not equal a boxed long 5. An empty
        /// dictionary matches the item at startIndex, and a startIndex past the end gives -1.
        /// </summary>
        public static int IndexOf(this IBaseList list, IDictionary<string, object> keyValuePairs, int startIndex)
        {
            Guard.ArgumentNotNull(list, "list");
            Guard.ArgumentNotNull(keyValuePairs, "keyValuePairs");
            int result = -1;
            IExtendedVirtualList virtualList = list as IExtendedVirtualList;
            if (virtualList != null)
            {
                result = virtualList.IndexOf(keyValuePairs, startIndex);
            }
            else
            {
                int position = 0;
                // Items before startIndex are enumerated and only counted, so position always
                // equals the list index.
                foreach (IBaseObject item in list)
                {
                    if (position >= startIndex)
                    {
                        bool matches = true;
                        foreach (KeyValuePair<string, object> pair in keyValuePairs)
                        {
                            object value = item[pair.Key];
                            if (pair.Value != null)
                            {
                                if ((value != null) && value.Equals(pair.Value))
                                {
                                    continue;
                                }
                                matches = false;
                                break;
                            }
                            if (value != null)
                            {
                                matches = false;
                                break;
                            }
                        }
                        if (matches)
                        {
                            result = position;
                            break;
                        }
                    }
                    position++;
                }
            }
            return result;
        }

        /// <summary>
        /// Like IndexOf, but it also reports where a missing item would go. It returns true with
        /// the match's index, or false with the index of the first remaining item that compares
        /// greater on properties, or -1 if none does. Example with keys 1, 3, 5 (too few items to
        /// narrow): finding 3 gives true and 1, finding 4 gives false and 2, and finding 6 gives
        /// false and -1.
        /// </summary>
        public static bool TryIndexOf(IBaseList list, IBaseObject objectToFind, StringCollection properties, SortField[] sortFields, out int index)
        {
            Guard.ArgumentNotNull(list, "list");
            Guard.ArgumentNotNull(objectToFind, "objectToFind");
            Guard.ArgumentNotNull(properties, "properties");
            Guard.ArgumentMatchesCondition(properties.Count > 0, "properties.Count is zero");
            Guard.ArgumentNotNull(sortFields, "sortFields");
            Guard.ArgumentMatchesCondition(sortFields.Length > 0, "sortFields.Length is zero");
            index = -1;
            int count = list.Count;
            int start = 0;
            int end = count;
            int middle = count / 2;
            int comparison;
            bool found = false;
            // Unlike IndexOf, a tie on the sort fields alone ends the search as found, with index
            // set to that middle item and no key comparison.
            while ((end - start) > 5)
            {
                comparison = Compare<IBaseObject>(sortFields, list[middle], objectToFind);
                if (comparison == 0)
                {
                    index = middle;
                    found = true;
                    break;
                }
                if (comparison < 0)
                {
                    start = middle;
                }
                else
                {
                    end = middle;
                }
                middle = start + ((end - start) / 2);
            }
            // The scan stops at the first key match or the first greater item, since either one
            // sets index to zero or more.
            while ((index < 0) && (start < end))
            {
                comparison = Compare<IBaseObject>(properties, list[start], objectToFind);
                if (comparison == 0)
                {
                    index = start;
                    found = true;
                }
                else if (comparison > 0)
                {
                    index = start;
                }
                start++;
            }
            return found;
        }

        /// <summary>
        /// Checks only that list is not null; range checking of index is left to the list's own
        /// RemoveAt.
        /// </summary>
        public static void RemoveAtFast(IBaseList list, int index)
        {
            Guard.ArgumentNotNull(list, "list");
            list.RemoveAt(index);
        }

        /// <summary>
        /// For each item in itemsToDelete, removes from refList the first element whose key fields,
        /// taken from refList's type metadata, are equal. A null or empty itemsToDelete returns
        /// before any argument is checked. Items with no match are skipped, and each lookup is a
        /// linear scan because no sort fields are passed.
        /// </summary>
        public static void RemoveItemsFromList<T>(IMetaDataSpecificService metadataService, T refList, T itemsToDelete) where T: IBaseList
        {
            if ((itemsToDelete != null) && (itemsToDelete.Count > 0))
            {
                Guard.ArgumentNotNull(metadataService, "metadataService");
                Guard.ArgumentNotNull(refList, "refList");
                StringCollection keyFields = GetKeyFields(metadataService, refList.TypeName);
                foreach (IBaseObject item in itemsToDelete)
                {
                    int index = -1;
                    if (refList != null)
                    {
                        index = IndexOf(refList, item, keyFields, null);
                    }
                    if (index >= 0)
                    {
                        RemoveAtFast(refList, index);
                    }
                }
            }
        }

        /// <summary>
        /// Compares only the non-key, non-technical fields listed in the type's metadata.
        /// </summary>
        public static bool AreDataEqual<T>(IMetaDataSpecificService metadataService, T item1, T item2) where T: IBaseObject
        {
            return AreDataEqual<T>(GetNonKeyFields<T>(metadataService), item1, item2);
        }

        public static bool AreDataEqual<T>(StringCollection fieldsToCompare, T item1, T item2) where T: IBaseObject
        {
            return AreDataEqual<T>(fieldsToCompare, null, item1, item2);
        }

        /// <summary>
        /// Returns true when both arguments are the same reference, including both null. Otherwise
        /// it returns false at the first compared field not in fieldsToIgnore whose values differ
        /// by object.Equals. An empty field list gives true. Two distinct items must both be
        /// non-null, because their indexers are read.
        /// </summary>
        public static bool AreDataEqual<T>(StringCollection fieldsToCompare, StringCollection fieldsToIgnore, T item1, T item2) where T: IBaseObject
        {
            Guard.ArgumentNotNull(fieldsToCompare, "fieldsToCompare");
            bool equal = true;
            // Replacing null with an empty collection lets the Contains check below run without a
            // null test.
            if (fieldsToIgnore == null)
            {
                fieldsToIgnore = new StringCollection();
            }
            if (!object.ReferenceEquals(item1, item2))
            {
                foreach (string fieldName in fieldsToCompare)
                {
                    if (!fieldsToIgnore.Contains(fieldName) && !object.Equals(item1[fieldName], item2[fieldName]))
                    {
                        equal = false;
                        break;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Same rule as the name-based overload, but values are read by column ordinal, matching
        /// the collections from GetKeyOrdinals or GetNonKeyOrdinals.
        /// </summary>
        public static bool AreDataEqual<T>(ICollection<int> fieldsToCompare, T item1, T item2) where T: MappedDataObjectBase
        {
            Guard.ArgumentNotNull(fieldsToCompare, "fieldsToCompare");
            bool equal = true;
            if (!object.ReferenceEquals(item1, item2))
            {
                foreach (int ordinal in fieldsToCompare)
                {
                    if (!object.Equals(item1[ordinal], item2[ordinal]))
                    {
                        equal = false;
                        break;
                    }
                }
            }
            return equal;
        }

        /// <summary>
        /// Orders two items field by field: the first field with a non-zero result decides, and a
        /// descending field has its result negated. Example with Name ascending then Date
        /// descending: equal names and an earlier Date on item1 give -1, which is negated to 1, so
        /// item1 sorts after. A null item sorts before a non-null one, two nulls are equal, and
        /// empty sortFields give 0.
        /// </summary>
        public static int Compare<T>(SortField[] sortFields, T item1, T item2) where T: IBaseObject
        {
            Guard.ArgumentNotNull(sortFields, "sortFields");
            int result = 0;
            if ((item1 != null) && (item2 != null))
            {
                foreach (SortField field in sortFields)
                {
                    // Comparer.DefaultInvariant compares strings with the invariant culture and
                    // requires each value to be null or implement IComparable; otherwise it throws
                    // ArgumentException.
                    result = Comparer.DefaultInvariant.Compare(item1[field.PropertyName], item2[field.PropertyName]);
                    result = (field.Direction == System.ComponentModel.ListSortDirection.Ascending) ? result : (result * -1);
                    if (result != 0)
                    {
                        break;
                    }
                }
            }
            else if (item1 == null)
            {
                if (item2 != null)
                {
                    result = -1;
                }
            }
            else
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Same ordering and null rules as the sort-field overload, but every field is ascending.
        /// IndexOf and TryIndexOf use it for their key scans.
        /// </summary>
        public static int Compare<T>(StringCollection fieldsToCompare, T item1, T item2) where T: IBaseObject
        {
            Guard.ArgumentNotNull(fieldsToCompare, "fieldsToCompare");
            int result = 0;
            if ((item1 != null) && (item2 != null))
            {
                foreach (string fieldName in fieldsToCompare)
                {
                    result = Comparer.DefaultInvariant.Compare(item1[fieldName], item2[fieldName]);
                    if (result != 0)
                    {
                        break;
                    }
                }
            }
            else if (item1 == null)
            {
                if (item2 != null)
                {
                    result = -1;
                }
            }
            else
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Lists the property names of fields that are neither key fields nor flagged by
        /// DataAccessConstants.IsTechnicalDatabaseField. Without table metadata for T the result is
        /// empty, so AreDataEqual reports true and CopyContent copies nothing.
        /// </summary>
        public static StringCollection GetNonKeyFields<T>(IMetaDataSpecificService metadataService)
        {
            Guard.ArgumentNotNull(metadataService, "metadataService");
            StringCollection fields = new StringCollection();
            ITableData tableData = metadataService.Table<T>();
            if (tableData != null)
            {
                foreach (IFieldData fieldData in tableData.Fields)
                {
                    if (!fieldData.IsKeyField && !DataAccessConstants.IsTechnicalDatabaseField(fieldData.PropertyName))
                    {
                        fields.Add(fieldData.PropertyName);
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Ordinal counterpart of GetNonKeyFields, using the same filter, for the ordinal-based
        /// AreDataEqual.
        /// </summary>
        public static ICollection<int> GetNonKeyOrdinals<T>(IMetaDataSpecificService metadataService)
        {
            Guard.ArgumentNotNull(metadataService, "metadataService");
            ICollection<int> ordinals = new Collection<int>();
            ITableData tableData = metadataService.Table<T>();
            if (tableData != null)
            {
                foreach (IFieldData fieldData in tableData.Fields)
                {
                    if (!fieldData.IsKeyField && !DataAccessConstants.IsTechnicalDatabaseField(fieldData.PropertyName))
                    {
                        ordinals.Add(fieldData.Ordinal);
                    }
                }
            }
            return ordinals;
        }

        /// <summary>
        /// Every GetKeyFields overload ends in the ITableData version, which returns an empty
        /// collection when no table metadata is found.
        /// </summary>
        public static StringCollection GetKeyFields<T>(IMetaDataSpecificService metadataService)
        {
            Guard.ArgumentNotNull(metadataService, "metadataService");
            return GetKeyFields(metadataService.Table<T>());
        }

        public static StringCollection GetKeyFields(IMetaDataSpecificService metadataService, string typeName)
        {
            Guard.ArgumentNotNull(metadataService, "metadataService");
            return GetKeyFields(metadataService.Table(typeName));
        }

        public static StringCollection GetKeyFields(IMetaDataSpecificService metadataService, IBaseList baseList)
        {
            Guard.ArgumentNotNull(baseList, "baseList");
            return GetKeyFields(metadataService, baseList.TypeName);
        }

        public static StringCollection GetKeyFields(ITableData tableData)
        {
            StringCollection fields = new StringCollection();
            if (tableData != null)
            {
                foreach (IFieldData fieldData in tableData.Fields)
                {
                    if (fieldData.IsKeyField)
                    {
                        fields.Add(fieldData.PropertyName);
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// Unlike the non-key helpers, key ordinals are not filtered for technical fields.
        /// </summary>
        public static ICollection<int> GetKeyOrdinals<T>(IMetaDataSpecificService metadataService)
        {
            Guard.ArgumentNotNull(metadataService, "metadataService");
            ICollection<int> ordinals = new Collection<int>();
            ITableData tableData = metadataService.Table<T>();
            if (tableData != null)
            {
                foreach (IFieldData fieldData in tableData.Fields)
                {
                    if (fieldData.IsKeyField)
                    {
                        ordinals.Add(fieldData.Ordinal);
                    }
                }
            }
            return ordinals;
        }

        /// <summary>
        /// Copies only non-key, non-technical fields, so the target keeps its own key values.
        /// </summary>
        public static void CopyContent<T>(IMetaDataSpecificService metadataService, T from, T to) where T: IBaseObject, new()
        {
            CopyContent<T>(GetNonKeyFields<T>(metadataService), from, to);
        }

        /// <summary>
        /// Assigns each listed field from one item to the other through the indexers, in collection
        /// order; fields not listed are left unchanged.
        /// </summary>
        public static void CopyContent<T>(StringCollection fieldsToCopy, T from, T to) where T: IBaseObject, new()
        {
            Guard.ArgumentNotNull(fieldsToCopy, "fieldsToCopy");
            foreach (string fieldName in fieldsToCopy)
            {
                to[fieldName] = from[fieldName];
            }
        }
    }
}
