using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Framework.Data.DataObjects
{
    /// <summary>
    /// Names the database object (alias) a data object class is mapped to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class DbInfoAttribute : Attribute
    {
        /// <summary>The alias (type name) of the database object.</summary>
        public string Alias { get; set; }
    }

    /// <summary>
    /// Names the interface a data object class implements for its type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class IDataObjectImplementationAttribute : Attribute
    {
        /// <summary>Initializes the attribute.</summary>
        public IDataObjectImplementationAttribute(Type implementedInterface)
        {
            ImplementedInterface = implementedInterface;
        }

        /// <summary>The interface.</summary>
        public Type ImplementedInterface { get; private set; }
    }

    /// <summary>
    /// Gives data objects the rows they hold their values in: a table per type name.
    /// </summary>
    public interface IDataObjectsContext
    {
        /// <summary>Reads the metadata of the database objects.</summary>
        IMetadataProvider MetadataProvider { get; }

        /// <summary>A new empty table of the type.</summary>
        DataTable NewTable(string typeName);

        /// <summary>A new row of the type's table (not yet added to the table).</summary>
        DataRow NewRow(string typeName);
    }

    /// <summary>
    /// Reads the metadata of the database objects.
    /// </summary>
    public interface IMetadataProvider
    {
        /// <summary>The metadata of all objects, by alias.</summary>
        IDbObjectMetadataCollection GetMetadata();
    }

    /// <summary>
    /// The standard context: the tables are registered by type name; a type not registered gets
    /// the table its database object's metadata describes (its columns in position order).
    /// </summary>
    public class DataObjectsContext : IDataObjectsContext
    {
        private readonly DataSet tables = new DataSet("DataObjects");

        /// <summary>Initializes a context whose metadata comes from the provider.</summary>
        public DataObjectsContext(IMetadataProvider metadataProvider)
        {
            MetadataProvider = metadataProvider;
        }

        /// <inheritdoc/>
        public IMetadataProvider MetadataProvider { get; private set; }

        /// <inheritdoc/>
        public DataTable NewTable(string typeName)
        {
            return Table(typeName).Clone();
        }

        /// <summary>Registers the table of a type (its name is the type name).</summary>
        public void RegisterTable(DataTable table)
        {
            if (tables.Tables.Contains(table.TableName))
            {
                tables.Tables.Remove(table.TableName);
            }

            tables.Tables.Add(table);
        }

        /// <inheritdoc/>
        public DataRow NewRow(string typeName)
        {
            return Table(typeName).NewRow();
        }

        private DataTable Table(string typeName)
        {
            lock (tables)
            {
                IDbObjectMetadata metadata;
                if (!tables.Tables.Contains(typeName) && MetadataProvider != null && MetadataProvider.GetMetadata().TryGetValue(typeName, out metadata))
                {
                    DataTable table = new DataTable(typeName);
                    foreach (IColumnMetadata column in metadata.SortedColumns)
                    {
                        table.Columns.Add(column.ColumnName, ClrType(column));
                    }

                    tables.Tables.Add(table);
                }

                if (!tables.Tables.Contains(typeName))
                {
                    throw new ArgumentException("No table is registered for the type " + typeName + ".", "typeName");
                }

                return tables.Tables[typeName];
            }
        }

        /// <summary>The type of a column's values: SQL Server's types as SqlClient reads them, char(1) as a character.</summary>
        private static Type ClrType(IColumnMetadata column)
        {
            switch (column.SqlType)
            {
                case "int": return typeof(int);
                case "bigint": return typeof(long);
                case "smallint": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": return typeof(bool);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "float": return typeof(double);
                case "real": return typeof(float);
                case "date": case "datetime": case "datetime2": case "smalldatetime": return typeof(DateTime);
                case "uniqueidentifier": return typeof(Guid);
                case "binary": case "varbinary": case "image": case "timestamp": return typeof(byte[]);
                case "char": case "nchar": return column.CharLength == 1 ? typeof(char) : typeof(string);
                default: return typeof(string);
            }
        }
    }

    /// <summary>
    /// An object whose values live in a row; the row's state tracks the changes.
    /// </summary>
    public interface IDataObject
    {
        /// <summary>The type name (the alias of the database object).</summary>
        string TypeName { get; }

        /// <summary>The row that holds the values.</summary>
        DataRow DataContainer { get; }

        /// <summary>Whether a value changed since the last <see cref="AcceptChanges"/> (or the object is new).</summary>
        bool IsModified { get; }

        /// <summary>Whether the object was deleted.</summary>
        bool IsDeleted { get; }

        /// <summary>The value of a property by name.</summary>
        object this[string propertyName] { get; set; }

        /// <summary>The properties (the row's columns among them).</summary>
        PropertyDescriptorCollection GetProperties();

        /// <summary>The value of a property (null for a database NULL).</summary>
        object GetPropertyValue(int propertyIndex);

        /// <summary>Sets the value of a property.</summary>
        void SetPropertyValue(int propertyIndex, object value);

        /// <summary>The name of a property.</summary>
        string NameFromIndex(int propertyIndex);

        /// <summary>The index of a property (-1 when unknown).</summary>
        int IndexFromName(string propertyName);

        /// <summary>The property names in index order.</summary>
        StringCollection GetPropertyNames();

        /// <summary>The values in index order.</summary>
        object[] ToArray();

        /// <summary>Takes the current values as the unchanged state.</summary>
        void AcceptChanges();

        /// <summary>Goes back to the values of the last <see cref="AcceptChanges"/>.</summary>
        void RejectChanges();

        /// <summary>A copy that shares the row.</summary>
        IDataObject Clone();

        /// <summary>A copy with its own row.</summary>
        IDataObject Copy();
    }

    /// <summary>
    /// The base of the data objects: values in a row, changes tracked by the row.
    /// </summary>
    [Serializable]
    public class DataObject : IDataObject, INotifyPropertyChanged, ICustomTypeDescriptor
    {
        /// <summary>Initializes an object without row (a clone gets its row from the original).</summary>
        public DataObject()
        {
        }

        /// <summary>Initializes an object over a row.</summary>
        public DataObject(DataRow dataContainer, string typeName)
        {
            DataContainer = dataContainer;
            TypeName = typeName;
        }

        /// <inheritdoc/>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc/>
        public string TypeName { get; protected set; }

        /// <inheritdoc/>
        public DataRow DataContainer { get; protected set; }

        /// <inheritdoc/>
        public bool IsModified
        {
            get
            {
                DataRowState state = Row.RowState;
                return state == DataRowState.Added || state == DataRowState.Modified || state == DataRowState.Detached;
            }
        }

        /// <inheritdoc/>
        public bool IsDeleted
        {
            get { return Row.RowState == DataRowState.Deleted; }
        }

        private DataRow Row
        {
            get
            {
                if (DataContainer == null)
                {
                    throw new InvalidOperationException("The data object has no row.");
                }

                return DataContainer;
            }
        }

        /// <summary>
        /// A data object over a new row: of the list's table when a list is given, else of the
        /// context's table of the type; added to the list (and its table) when asked.
        /// </summary>
        public static DataObject CreateDataObject(IDataObjectList list, string typeName, IDataObjectsContext context, bool addToList)
        {
            DataRow row = list != null && list.DataContainer != null ? list.DataContainer.NewRow() : context.NewRow(typeName);
            DataObject dataObject = new DataObject(row, typeName);
            if (addToList && list != null)
            {
                list.DataContainer.Rows.Add(row);
                list.Add(dataObject);
            }

            return dataObject;
        }

        /// <summary>The value of a property by index (see <see cref="GetPropertyValue"/>).</summary>
        public object this[int propertyIndex]
        {
            get { return GetPropertyValue(propertyIndex); }
            set { SetPropertyValue(propertyIndex, value); }
        }

        /// <summary>The value of a property by name.</summary>
        public object this[string propertyName]
        {
            get { return GetPropertyValue(IndexOf(propertyName)); }
            set { SetPropertyValue(IndexOf(propertyName), value); }
        }

        private int IndexOf(string propertyName)
        {
            int index = IndexFromName(propertyName);
            if (index < 0)
            {
                throw new ArgumentException("The data object has no property " + propertyName + ".", "propertyName");
            }

            return index;
        }

        /// <inheritdoc/>
        public virtual object GetPropertyValue(int propertyIndex)
        {
            object value = Row[propertyIndex];
            return value is DBNull ? null : value;
        }

        /// <summary>Sets the value; an equal value changes nothing, another one marks the row modified and raises PropertyChanged.</summary>
        public virtual void SetPropertyValue(int propertyIndex, object value)
        {
            if (Equals(GetPropertyValue(propertyIndex), value))
            {
                return;
            }

            Row[propertyIndex] = value ?? DBNull.Value;
            OnPropertyChanged(NameFromIndex(propertyIndex));
        }

        /// <inheritdoc/>
        public virtual string NameFromIndex(int propertyIndex)
        {
            return Row.Table.Columns[propertyIndex].ColumnName;
        }

        /// <inheritdoc/>
        public virtual int IndexFromName(string propertyName)
        {
            return Row.Table.Columns.IndexOf(propertyName);
        }

        /// <inheritdoc/>
        public virtual StringCollection GetPropertyNames()
        {
            StringCollection names = new StringCollection();
            foreach (DataColumn column in Row.Table.Columns)
            {
                names.Add(column.ColumnName);
            }

            return names;
        }

        /// <inheritdoc/>
        public virtual object[] ToArray()
        {
            object[] values = Row.ItemArray;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is DBNull)
                {
                    values[i] = null;
                }
            }

            return values;
        }

        /// <inheritdoc/>
        public void AcceptChanges()
        {
            Row.AcceptChanges();
        }

        /// <inheritdoc/>
        public void RejectChanges()
        {
            Row.RejectChanges();
            OnPropertyChanged(string.Empty);
        }

        /// <summary>Prepares an object made for cloning: it has no row until it copies one.</summary>
        public virtual void InitClone()
        {
            DataContainer = null;
            PropertyChanged = null;
        }

        /// <summary>Takes over the type name and the row of the source (the row is shared).</summary>
        public virtual void CopyAllProperties(IDataObject source)
        {
            TypeName = source.TypeName;
            DataContainer = source.DataContainer;
        }

        /// <summary>Gives the object a row of its own with the source's values.</summary>
        public virtual void CopyAllDataProperties(IDataObject source)
        {
            DataRow row = source.DataContainer.Table.NewRow();
            row.ItemArray = source.DataContainer.ItemArray;
            DataContainer = row;
        }

        /// <inheritdoc/>
        public virtual IDataObject Clone()
        {
            DataObject clone = (DataObject)MemberwiseClone();
            clone.PropertyChanged = null;
            return clone;
        }

        /// <inheritdoc/>
        public virtual IDataObject Copy()
        {
            DataObject copy = (DataObject)Clone();
            copy.CopyAllDataProperties(this);
            return copy;
        }

        #region ICustomTypeDescriptor: the row's columns are the properties

        /// <inheritdoc/>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <inheritdoc/>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <inheritdoc/>
        public string GetComponentName()
        {
            return TypeName;
        }

        /// <inheritdoc/>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <inheritdoc/>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <inheritdoc/>
        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        /// <inheritdoc/>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <inheritdoc/>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <inheritdoc/>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>The class's own properties plus a property for every column of the row.</summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>The class's own properties plus a property for every column of the row.</summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection own = TypeDescriptor.GetProperties(this, attributes, true);
            List<PropertyDescriptor> all = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor descriptor in own)
            {
                all.Add(descriptor);
            }

            if (DataContainer != null)
            {
                foreach (DataColumn column in DataContainer.Table.Columns)
                {
                    if (own.Find(column.ColumnName, true) == null)
                    {
                        all.Add(new ColumnPropertyDescriptor(column));
                    }
                }
            }

            return new PropertyDescriptorCollection(all.ToArray());
        }

        /// <inheritdoc/>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>A column of the row as a property of the data object.</summary>
        private sealed class ColumnPropertyDescriptor : PropertyDescriptor
        {
            private readonly DataColumn column;

            public ColumnPropertyDescriptor(DataColumn column)
                : base(column.ColumnName, null)
            {
                this.column = column;
            }

            public override Type ComponentType
            {
                get { return typeof(DataObject); }
            }

            public override bool IsReadOnly
            {
                get { return column.ReadOnly; }
            }

            public override Type PropertyType
            {
                get { return column.DataType; }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override object GetValue(object component)
            {
                DataObject dataObject = (DataObject)component;
                return dataObject.GetPropertyValue(dataObject.IndexFromName(column.ColumnName));
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
                DataObject dataObject = (DataObject)component;
                dataObject.SetPropertyValue(dataObject.IndexFromName(column.ColumnName), value);
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
        }

        #endregion

        /// <summary>Raises PropertyChanged.</summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A list of data objects over a table.
    /// </summary>
    public interface IDataObjectList : System.Collections.IList
    {
        /// <summary>The type name of the objects.</summary>
        string TypeName { get; }

        /// <summary>The table that holds the objects' rows.</summary>
        DataTable DataContainer { get; set; }

        /// <summary>Takes over the list settings of the source, and (unless deep) its objects.</summary>
        void CopyAllProperties(IDataObjectList source, bool deep);

        /// <summary>Adds a copy (with its own row) of every object of the source.</summary>
        void CopyAllDataProperties(IDataObjectList source);

        /// <summary>A list with a copy of every object.</summary>
        IDataObjectList Copy();
    }

    /// <summary>
    /// The base of the data object lists: the objects' rows live in <see cref="DataContainer"/>.
    /// </summary>
    [Serializable]
    public class DataObjectList : List<IDataObject>, IDataObjectList, ICloneable, IBindingList, ITypedList
    {
        [NonSerialized]
        private ListChangedEventHandler listChanged;

        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;
        /// <summary>Initializes an empty list without table.</summary>
        protected DataObjectList()
        {
        }

        /// <summary>Initializes an empty list over a table.</summary>
        protected DataObjectList(DataTable dataContainer, string typeName)
        {
            DataContainer = dataContainer;
            TypeName = typeName;
        }

        /// <summary>
        /// Initializes a list over a table of the context (null: a new empty table of the type);
        /// every row of the table becomes a data object.
        /// </summary>
        public DataObjectList(string typeName, IDataObjectsContext context, DataTable dataContainer)
        {
            TypeName = typeName;
            Context = context;
            DataContainer = dataContainer ?? (context != null ? context.NewTable(typeName) : new DataTable(typeName));
            foreach (DataRow row in DataContainer.Rows)
            {
                Add(CreateTypedDataObject(row, typeName));
            }
        }

        /// <summary>Initializes an empty list over a new table of the type from the context (when asked).</summary>
        public DataObjectList(string typeName, IDataObjectsContext context, bool createContainer)
            : this(typeName, context, createContainer ? null : new DataTable(typeName))
        {
        }

        /// <summary>The context the list's table comes from.</summary>
        public IDataObjectsContext Context { get; protected set; }

        /// <summary>The set the list belongs to, or null.</summary>
        public DataObjectSet DataObjectSet { get; set; }

        /// <summary>Adds a new object (see <see cref="NewObject"/>).</summary>
        public IDataObject AddNew()
        {
            IDataObject added = NewObject();
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));
            return added;
        }

        #region IBindingList, ITypedList

        /// <summary>The properties of the list's objects: those of the first object, else the table's columns.</summary>
        public PropertyDescriptorCollection GetProperties()
        {
            DataObject first = Count > 0 ? this[0] as DataObject : null;
            if (first != null)
            {
                return first.GetProperties();
            }

            return DataContainer == null ? PropertyDescriptorCollection.Empty : new DataObject(DataContainer.NewRow(), TypeName).GetProperties();
        }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return GetProperties();
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return TypeName;
        }

        object IBindingList.AddNew()
        {
            return AddNew();
        }

        /// <inheritdoc/>
        public bool AllowEdit
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool AllowNew
        {
            get { return DataContainer != null; }
        }

        /// <inheritdoc/>
        public bool AllowRemove
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool SupportsSearching
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool SupportsSorting
        {
            get { return true; }
        }

        /// <inheritdoc/>
        public bool IsSorted
        {
            get { return sortProperty != null; }
        }

        /// <inheritdoc/>
        public PropertyDescriptor SortProperty
        {
            get { return sortProperty; }
        }

        /// <inheritdoc/>
        public ListSortDirection SortDirection
        {
            get { return sortDirection; }
        }

        /// <inheritdoc/>
        public event ListChangedEventHandler ListChanged
        {
            add { listChanged += value; }
            remove { listChanged -= value; }
        }

        /// <summary>Raises ListChanged.</summary>
        protected void OnListChanged(ListChangedEventArgs e)
        {
            ListChangedEventHandler handler = listChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>The list keeps no indexes; searching compares every object.</summary>
        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        /// <summary>The list keeps no indexes.</summary>
        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        /// <summary>Sorts the objects by the property (stable; empty values first).</summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            List<IDataObject> sorted = (direction == ListSortDirection.Ascending
                ? this.OrderBy(o => property.GetValue(o), Comparer<object>.Default)
                : this.OrderByDescending(o => property.GetValue(o), Comparer<object>.Default)).ToList();
            Clear();
            AddRange(sorted);
            sortProperty = property;
            sortDirection = direction;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <inheritdoc/>
        public void RemoveSort()
        {
            sortProperty = null;
        }

        /// <summary>The position of the first object whose property equals the key, or -1.</summary>
        public int Find(PropertyDescriptor property, object key)
        {
            return FindIndex(o => Equals(property.GetValue(o), key));
        }

        #endregion

        /// <inheritdoc/>
        public string TypeName { get; protected set; }

        /// <inheritdoc/>
        public DataTable DataContainer { get; set; }

        /// <summary>Creates an object of the list's type without row.</summary>
        protected virtual IDataObject CreateTypedDataObject()
        {
            return new DataObject();
        }

        /// <summary>Creates an object of the list's type over a row.</summary>
        protected virtual IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return new DataObject(dataContainer, typeName);
        }

        /// <summary>Adds a new object with a new row of the table, and returns it.</summary>
        public virtual IDataObject NewObject()
        {
            DataRow row = DataContainer.NewRow();
            DataContainer.Rows.Add(row);
            IDataObject dataObject = CreateTypedDataObject(row, TypeName);
            Add(dataObject);
            return dataObject;
        }

        /// <summary>The rows of the list's table as XML (without schema).</summary>
        public string SaveToXmlString()
        {
            using (System.IO.StringWriter writer = new System.IO.StringWriter(System.Globalization.CultureInfo.InvariantCulture))
            {
                DataContainer.WriteXml(writer, XmlWriteMode.IgnoreSchema);
                return writer.ToString();
            }
        }

        /// <summary>An empty table with the schema of the list's table.</summary>
        protected DataTable CloneContainer()
        {
            return DataContainer == null ? new DataTable(TypeName) : DataContainer.Clone();
        }

        /// <inheritdoc/>
        public virtual void CopyAllProperties(IDataObjectList source, bool deep)
        {
            TypeName = source.TypeName;
            if (!deep)
            {
                foreach (IDataObject item in source)
                {
                    Add(item);
                }
            }
        }

        /// <inheritdoc/>
        public virtual void CopyAllDataProperties(IDataObjectList source)
        {
            if (DataContainer == null)
            {
                DataContainer = CloneContainer();
            }

            foreach (IDataObject item in source)
            {
                DataRow row = DataContainer.NewRow();
                row.ItemArray = item.DataContainer.ItemArray;
                DataContainer.Rows.Add(row);
                Add(CreateTypedDataObject(row, item.TypeName));
            }
        }

        /// <summary>A list of the same objects over an empty table of the same schema.</summary>
        public virtual object Clone()
        {
            DataObjectList clone = new DataObjectList(TypeName, Context, CloneContainer());
            clone.CopyAllProperties(this, false);
            return clone;
        }

        /// <inheritdoc/>
        public virtual IDataObjectList Copy()
        {
            DataObjectList copy = new DataObjectList(TypeName, Context, CloneContainer());
            copy.CopyAllProperties(this, true);
            copy.CopyAllDataProperties(this);
            return copy;
        }
    }

    /// <summary>
    /// Several data object lists, by position or by type name.
    /// </summary>
    [Serializable]
    public class DataObjectSet
    {
        /// <summary>Initializes an empty set of the context's lists.</summary>
        public DataObjectSet(IDataObjectsContext context)
        {
            Context = context;
            DataObjectLists = new DataObjectListCollection();
        }

        /// <summary>The context.</summary>
        public IDataObjectsContext Context { get; private set; }

        /// <summary>The lists.</summary>
        public DataObjectListCollection DataObjectLists { get; private set; }
    }

    /// <summary>
    /// The lists of a set; a list is also found by its type name.
    /// </summary>
    [Serializable]
    public class DataObjectListCollection : Collection<IDataObjectList>
    {
        /// <summary>The list of the type name, or null.</summary>
        public IDataObjectList this[string typeName]
        {
            get
            {
                foreach (IDataObjectList list in this)
                {
                    if (string.Equals(list.TypeName, typeName, StringComparison.OrdinalIgnoreCase))
                    {
                        return list;
                    }
                }

                return null;
            }
        }
    }
}
