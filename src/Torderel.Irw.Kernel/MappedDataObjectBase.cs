using System;
using System.Data;
using System.Runtime.Serialization;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the generated data objects mapped to a table of the database: the values live in a
    /// row of the table the data objects context gives for the type.
    /// </summary>
    [Serializable]
    public abstract class MappedDataObjectBase : DataObject, ISerializable
    {
        /// <summary>A data object of the type, with a new row of its table when created from scratch.</summary>
        /// <param name="typeName">Name of the type (its table alias).</param>
        /// <param name="context">Gives the tables of the types.</param>
        /// <param name="createFromScratch">Whether a new row is created.</param>
        protected MappedDataObjectBase(string typeName, IDataObjectsContext context, bool createFromScratch)
            : base(createFromScratch && context != null ? context.NewRow(typeName) : null, typeName)
        {
            this.Context = context;
        }

        /// <summary>A data object on an existing row.</summary>
        /// <param name="row">The row holding the values.</param>
        /// <param name="typeName">Name of the type (its table alias).</param>
        /// <param name="context">Gives the tables of the types.</param>
        protected MappedDataObjectBase(DataRow row, string typeName, IDataObjectsContext context)
            : base(row, typeName)
        {
            this.Context = context;
        }

        /// <summary>Restores a serialized data object: its type and its values in a table of their own.</summary>
        protected MappedDataObjectBase(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            this.TypeName = info.GetString("TypeName");
            string[] names = (string[])info.GetValue("Names", typeof(string[]));
            object[] values = (object[])info.GetValue("Values", typeof(object[]));
            if (names != null)
            {
                DataTable table = new DataTable(this.TypeName);
                foreach (string name in names)
                {
                    table.Columns.Add(name, typeof(object));
                }
                DataRow row = table.NewRow();
                for (int i = 0; i < names.Length; i++)
                {
                    row[i] = values[i] ?? DBNull.Value;
                }
                table.Rows.Add(row);
                this.DataContainer = row;
            }
        }

        /// <summary>The context that gives the tables of the types.</summary>
        public IDataObjectsContext Context { get; private set; }

        /// <summary>
        /// Registers the creators of the data objects; the abstract base has no objects of its own,
        /// the generated classes register theirs in their own <c>RegisterCreators</c>.
        /// </summary>
        public static void RegisterCreators()
        {
        }

        /// <summary>Writes the type, the column names and the values.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            info.AddValue("TypeName", this.TypeName);
            if (this.DataContainer != null)
            {
                string[] names = new string[this.DataContainer.Table.Columns.Count];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = this.DataContainer.Table.Columns[i].ColumnName;
                }
                info.AddValue("Names", names);
                info.AddValue("Values", this.ToArray());
            }
            else
            {
                info.AddValue("Names", null, typeof(string[]));
                info.AddValue("Values", null, typeof(object[]));
            }
        }
    }
}
