/*
 * Holds a value's validity history in memory as rows of a DataTable built here rather than read
 * from a database. ValidHistoryList owns that table and wraps each row in a ValidHistoryEntry,
 * whose properties read and write the row's columns by index through the data-object base class.
 * Both types expose their data through their own typed members and through the IValidHistory
 * interfaces. The explicit interface members only forward to the base class, casting between
 * IValidHistory and the concrete types. Clone and Copy on both types start from a fresh empty
 * instance and copy from the source; Copy also calls CopyAllDataProperties.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Runtime.Serialization;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// One period of a value's history: the value and the dates it was valid from and to.
    /// </summary>
    [Serializable]
    [IDataObjectImplementation(typeof(IValidHistory))]
    [DbInfo(Alias = ValidHistoryConstants.TypeName)]
    public sealed class ValidHistoryEntry : MappedDataObjectBase, IValidHistory
    {
        /// <summary>An empty period.</summary>
        public ValidHistoryEntry()
            : base(ValidHistoryConstants.TypeName, null, true)
        {
        }

        /// <summary>A period held in the data row.</summary>
        public ValidHistoryEntry(DataRow row, string typeName)
            : base(row, typeName, null)
        {
        }

        /// <summary>Required for deserialization.</summary>
        internal ValidHistoryEntry(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>First day of the period, or null.</summary>
        public DateTime? ValidFrom
        {
            // ValidFrom and ValidTo are nullable, so a period can leave either end unset.
            get { return (DateTime?)GetPropertyValue(ValidHistoryConstants.PropertiesInt.ValidFrom); }
            set { SetPropertyValue(ValidHistoryConstants.PropertiesInt.ValidFrom, value); }
        }

        /// <summary>Last day of the period, or null.</summary>
        public DateTime? ValidTo
        {
            get { return (DateTime?)GetPropertyValue(ValidHistoryConstants.PropertiesInt.ValidTo); }
            set { SetPropertyValue(ValidHistoryConstants.PropertiesInt.ValidTo, value); }
        }

        /// <summary>The value valid in the period.</summary>
        public object Value
        {
            get { return GetPropertyValue(ValidHistoryConstants.PropertiesInt.Value); }
            set { SetPropertyValue(ValidHistoryConstants.PropertiesInt.Value, value); }
        }

        IValidHistory IValidHistory.Clone()
        {
            return (IValidHistory)this.Clone();
        }

        IValidHistory IValidHistory.Copy()
        {
            return (IValidHistory)this.Copy();
        }

        /// <summary>
        /// This forwards to Equals(object), so interface callers get the base class's equality
        /// rules.
        /// </summary>
        bool IValidHistory.Equals(IValidHistory obj)
        {
            return Equals((object)obj);
        }

        /// <inheritdoc/>
        public override IDataObject Clone()
        {
            // The clone is built empty and reset by InitClone before the source's properties are
            // copied in. Copy below takes the same steps and then also copies the data properties.
            var clone = new ValidHistoryEntry();
            clone.InitClone();
            clone.CopyAllProperties(this);
            return clone;
        }

        /// <inheritdoc/>
        public override IDataObject Copy()
        {
            var copy = new ValidHistoryEntry();
            copy.InitClone();
            copy.CopyAllProperties(this);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        /// <inheritdoc/>
        public override string NameFromIndex(int propertyIndex)
        {
            return ValidHistoryConstants.NameFromIndex(propertyIndex);
        }

        /// <inheritdoc/>
        public override int IndexFromName(string propertyName)
        {
            return ValidHistoryConstants.IndexFromName(propertyName);
        }

        /// <inheritdoc/>
        public override object[] ToArray()
        {
            // The order is ValidFrom, ValidTo, Value, the same order in which NewTable adds its
            // columns.
            return new object[] { ValidFrom, ValidTo, Value };
        }

        StringCollection IBaseObject.GetPropertyNames()
        {
            return base.GetPropertyNames();
        }

        object IBaseObject.this[int index]
        {
            get { return base[index]; }
            set { base[index] = value; }
        }
    }

    /// <summary>
    /// The periods of a value's history (see IValidHistoryService).
    /// </summary>
    [Serializable]
    public sealed class ValidHistoryList : ExtendedMappedDataObjectList<ValidHistoryEntry>, IValidHistoryList
    {
        /// <summary>An empty history over a table of its own (the type is no table of a database).</summary>
        public ValidHistoryList()
            : base(ValidHistoryConstants.TypeName, null, NewTable())
        {
        }

        /// <summary>
        /// Wraps an existing table; Clone and Copy pass it the result of CloneContainer instead of
        /// building a new empty table.
        /// </summary>
        private ValidHistoryList(DataTable data)
            : base(ValidHistoryConstants.TypeName, null, data)
        {
        }

        private static DataTable NewTable()
        {
            // The DateTime columns accept DBNull by default, so a row may leave a date empty; the
            // Value column, typed object, takes values of any type.
            var table = new DataTable(ValidHistoryConstants.TypeName);
            table.Columns.Add(ValidHistoryConstants.Properties.ValidFrom, typeof(DateTime));
            table.Columns.Add(ValidHistoryConstants.Properties.ValidTo, typeof(DateTime));
            table.Columns.Add(ValidHistoryConstants.Properties.Value, typeof(object));
            return table;
        }

        /// <inheritdoc/>
        protected override IDataObject CreateTypedDataObject()
        {
            // Both overrides make every element a ValidHistoryEntry: the parameterless one builds
            // an empty entry, and the other wraps the given row.
            return new ValidHistoryEntry();
        }

        /// <inheritdoc/>
        protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return new ValidHistoryEntry(dataContainer, typeName);
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            ValidHistoryList clone = new ValidHistoryList(this.CloneContainer());
            // This call passes false where Copy passes true, which is the only difference in how
            // the list's own properties are copied; Copy then also copies the data properties.
            clone.CopyAllProperties(this, false);
            return clone;
        }

        /// <inheritdoc/>
        public override IDataObjectList Copy()
        {
            ValidHistoryList copy = new ValidHistoryList(this.CloneContainer());
            copy.CopyAllProperties(this, true);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        IValidHistory IValidHistoryList.NewValidHistory()
        {
            return NewObject();
        }

        IValidHistoryList IValidHistoryList.Clone()
        {
            return (IValidHistoryList)this.Clone();
        }

        IValidHistoryList IValidHistoryList.Copy()
        {
            return (IValidHistoryList)this.Copy();
        }

        bool IValidHistoryList.Equals(IValidHistoryList obj)
        {
            return this.Equals(obj);
        }

        #region Generic collection members
        /// <summary>
        /// IExtendedMappedDataObjectList and IList/ICollection declare several of the same members.
        /// Each explicit implementation forwards to the same base list member, so both views behave
        /// alike.
        /// </summary>
        void IExtendedMappedDataObjectList<IValidHistory>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IValidHistory IExtendedMappedDataObjectList<IValidHistory>.this[int index]
        {
            get { return this[index]; }
            // The cast means only a ValidHistoryEntry can be stored; any other IValidHistory
            // throws InvalidCastException.
            set { this[index] = (ValidHistoryEntry)value; }
        }

        void IExtendedMappedDataObjectList<IValidHistory>.Clear()
        {
            Clear();
        }

        int IExtendedMappedDataObjectList<IValidHistory>.Count
        {
            get { return Count; }
        }

        bool IExtendedMappedDataObjectList<IValidHistory>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        int IList<IValidHistory>.IndexOf(IValidHistory item)
        {
            // This is a direct cast: an item that is not an IDataObject throws
            // InvalidCastException here, while Contains and Remove answer false for it.
            return IndexOf((IDataObject)item);
        }

        void IList<IValidHistory>.Insert(int index, IValidHistory item)
        {
            Insert(index, (IDataObject)item);
        }

        void IList<IValidHistory>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IValidHistory IList<IValidHistory>.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (ValidHistoryEntry)value; }
        }

        void ICollection<IValidHistory>.Add(IValidHistory item)
        {
            Add((IDataObject)item);
        }

        void ICollection<IValidHistory>.Clear()
        {
            Clear();
        }

        bool ICollection<IValidHistory>.Contains(IValidHistory item)
        {
            IDataObject dataObject = item as IDataObject;
            // A null item, or one that is not an IDataObject, gives false without calling the base
            // list.
            return dataObject != null && base.Contains(dataObject);
        }

        void ICollection<IValidHistory>.CopyTo(IValidHistory[] array, int arrayIndex)
        {
            // The array needs room for Count items from arrayIndex on. With three entries and
            // arrayIndex 2 it must be at least 5 long, otherwise the write throws
            // IndexOutOfRangeException.
            for (int i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        int ICollection<IValidHistory>.Count
        {
            get { return Count; }
        }

        bool ICollection<IValidHistory>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        bool ICollection<IValidHistory>.Remove(IValidHistory item)
        {
            IDataObject dataObject = item as IDataObject;
            // IndexOf gives -1 for an entry that is not in the list, so Remove returns false and
            // leaves the list unchanged; otherwise only the entry at that one index is removed.
            int index = dataObject == null ? -1 : IndexOf(dataObject);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        IEnumerator<IValidHistory> IEnumerable<IValidHistory>.GetEnumerator()
        {
            // The iterator runs lazily and reads Count at each step, so removing entries during
            // enumeration shortens the loop instead of failing.
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
        #endregion
    }
}
