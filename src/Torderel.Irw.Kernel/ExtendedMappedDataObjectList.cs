using System;
using System.ComponentModel;
using System.Data;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A list of mapped data objects whose rows live in its data table: adding an item adds its
    /// row, removing one marks its row deleted (so that writing the list deletes it), and each
    /// change raises <see cref="DataObjectList.ListChanged"/>.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    [Serializable]
    public abstract class ExtendedMappedDataObjectList<T> : DataObjectList, IExtendedMappedDataObjectList
        where T : IDataObject
    {
        /// <summary>An empty list; its table comes from the context when asked to create it.</summary>
        protected ExtendedMappedDataObjectList(string typeName, IDataObjectsContext context, bool createContainer)
            : base(typeName, context, createContainer)
        {
        }

        /// <summary>A list of the rows of the table.</summary>
        protected ExtendedMappedDataObjectList(string typeName, IDataObjectsContext context, DataTable data)
            : base(typeName, context, data)
        {
        }

        /// <summary>Type of the items.</summary>
        public Type MappedType
        {
            get { return typeof(T); }
        }

        /// <summary>Always false: items may be added and removed.</summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>The data version the items were read at.</summary>
        public TemporalDataVersion TemporalDataVersion { get; set; }

        /// <summary>The item at the index.</summary>
        public new T this[int index]
        {
            get { return (T)base[index]; }
            set { base[index] = value; }
        }

        IDataObject IExtendedMappedDataObjectList.this[int index]
        {
            get { return base[index]; }
        }

        IBaseObject IBaseList.this[int index]
        {
            get { return base[index] as IBaseObject; }
        }

        /// <summary>
        /// Registers how a list of the interface type is created (see <see cref="SmartDataObjectListFactory"/>
        /// and, in a given context, <see cref="MappedDataObjectListFactory"/>).
        /// </summary>
        /// <typeparam name="TInterface">The list interface.</typeparam>
        /// <param name="creator">Creates a new list in the given context (null: the type's own).</param>
        protected static void AddCreator<TInterface>(Func<IDataObjectsContext, IBaseList> creator)
        {
            SmartDataObjectListFactory.RegisterFallback(typeof(TInterface), () => creator(null));
            MappedDataObjectListFactory.Register(typeof(TInterface), creator);
        }

        /// <summary>A new item of a new row of the table; neither is added until the caller adds the item (<see cref="Add"/>, <see cref="Insert"/>).</summary>
        public new T NewObject()
        {
            return (T)this.CreateTypedDataObject(this.DataContainer.NewRow(), this.TypeName);
        }

        /// <summary>Adds the item; a new row of the table (<see cref="NewObject"/>) is added to the table.</summary>
        public new void Add(IDataObject item)
        {
            this.AddRowOf(item);
            base.Add(item);
        }

        /// <summary>Inserts the item at the index; a new row of the table (<see cref="NewObject"/>) is added to the table.</summary>
        public new void Insert(int index, IDataObject item)
        {
            this.AddRowOf(item);
            base.Insert(index, item);
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        /// <summary>Removes the item at the index; its row is marked deleted for the write.</summary>
        public new void RemoveAt(int index)
        {
            ((IExtendedMappedDataObjectList)this).Remove(this[index]);
        }

        private void AddRowOf(IDataObject item)
        {
            DataRow row = item == null ? null : item.DataContainer;
            if (row != null && row.RowState == DataRowState.Detached && row.Table == this.DataContainer)
            {
                this.DataContainer.Rows.Add(row);
            }
        }

        /// <summary>A new item; it is not added.</summary>
        public virtual IBaseObject NewRow()
        {
            return this.CreateTypedDataObject(this.DataContainer.NewRow(), this.TypeName) as IBaseObject;
        }

        object IExtendedMappedDataObjectList.AddNew()
        {
            return this.AddNew();
        }

        int IExtendedMappedDataObjectList.Add(IDataObject value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            this.Add(value);
            int index = this.Count - 1;
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            return index;
        }

        void IExtendedMappedDataObjectList.Remove(IDataObject value)
        {
            int index = this.IndexOf(value);
            if (index < 0)
            {
                return;
            }
            base.RemoveAt(index);
            DataRow row = value.DataContainer;
            if (row != null && row.Table == this.DataContainer && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
            {
                row.Delete();
            }
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        /// <summary>Adds an item for every record of the reader; returns the number added.</summary>
        public int FillListFromDataReader(IDataReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            int count = 0;
            while (reader.Read())
            {
                DataRow row = this.DataContainer.NewRow();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    int column = this.DataContainer.Columns.IndexOf(reader.GetName(i));
                    if (column >= 0)
                    {
                        row[column] = reader.GetValue(i);
                    }
                }
                this.DataContainer.Rows.Add(row);
                row.AcceptChanges();
                this.Add(this.CreateTypedDataObject(row, this.TypeName));
                count++;
            }
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            return count;
        }

        /// <summary>Replaces the items by the rows of the table.</summary>
        public void FillMappedFromDataTable(DataTable table)
        {
            if (table == null)
            {
                throw new ArgumentNullException("table");
            }
            this.Clear();
            if (this.DataContainer != null && this.DataContainer.Columns.Count > 0 && this.DataContainer.Rows.Count == 0)
            {
                // The rows take the types of the list's own table, as the metadata gives them (char(1) as a character).
                this.DataContainer.Load(table.CreateDataReader());
                table = this.DataContainer;
            }

            this.DataContainer = table;
            foreach (DataRow row in table.Rows)
            {
                this.Add(this.CreateTypedDataObject(row, this.TypeName));
            }
            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }
    }
}
