using System;
using System.ComponentModel;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using NSortField = Torderel.Irw.Kernel.SortField;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for a sorting of data, that are stored in an <see cref="IStringValueBinder"/>
    /// </summary>
    [Serializable]
    public class StringSortInfo
    {
        /// <summary>
        /// Prevents a default instance of the <see cref="StringSortInfo"/> class from being created.
        /// </summary>
        private StringSortInfo()
        {

        }
        /// <summary>
        /// Initializes a new instance of the SortField class using a MetaField
        /// </summary>
        /// <param name="metaField"></param>
        public StringSortInfo(IFieldData metaField)
            : this()
        {
            // Direction comes from the field's Ascending flag: true gives Asc, false gives Desc.
            Guard.ArgumentNotNull(metaField, "metaField");
            this.Value = metaField.Name;
            this.SortOrder = metaField.Ascending ? SortOrder.Asc : SortOrder.Desc;
            this.IsNullableInDatabase = metaField.IsNullable;
        }

        /// <summary>
        /// Initializes a new instance of the SortField class using a primary key definition
        /// </summary>
        /// <param name="sortField"></param>
        /// <param name="isNullableInDatabase"></param>
        public StringSortInfo(ISortField sortField, bool isNullableInDatabase)
            : this()
        {
            Guard.ArgumentNotNull(sortField, "sortField");
            // Uses the field's OutputName, i.e. the name the value appears under in the result,
            // not its source name.
            this.Value = sortField.Field.OutputName;
            this.SortOrder = sortField.SortOrder;
            this.IsNullableInDatabase = isNullableInDatabase;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringSortInfo"/> class using values
        /// </summary>
        /// <param name="value"></param>
        /// <param name="sortOrder"></param>
        /// <param name="isNullableInDatabase"></param>
        public StringSortInfo(string value, SortOrder sortOrder, bool isNullableInDatabase)
            : this()
        {
            // No null check here; a null value passes through and later becomes a null
            // PropertyName in ToSortField.
            this.Value = value;
            this.SortOrder = sortOrder;
            this.IsNullableInDatabase = isNullableInDatabase;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringSortInfo"/> class using an existing one
        /// </summary>
        /// <param name="org"></param>
        public StringSortInfo(StringSortInfo org)
            : this()
        {
            // Copies the three values, so later edits to the original do not affect this instance.
            Guard.ArgumentNotNull(org, "org");
            this.Value = org.Value;
            this.SortOrder = org.SortOrder;
            this.IsNullableInDatabase = org.IsNullableInDatabase;
        }

        /// <summary>
        /// gets or sets the value to sort
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets the sort criteria
        /// </summary>
        public SortOrder SortOrder
        {
            get;
            set;
        }

        /// <summary>
        /// gets or sets if this field may stay NULL in the database
        /// </summary>
        public bool IsNullableInDatabase
        {
            get;
            set;
        }

        /// <summary>
        /// Casts the StringSortInfo into a NSortField (Kernel.SortField).
        /// </summary>
        /// <returns></returns>
        public NSortField ToSortField()
        {
            // Any order other than Asc maps to Descending.
            var sortField = new NSortField()
                                {
                                    PropertyName = Value,
                                    Direction = SortOrder == SortOrder.Asc ? ListSortDirection.Ascending : ListSortDirection.Descending
                                };
            return sortField;
        }
    }
}
