/*
 * Builds a SQL Server temporary table from an in-memory list of integers, with one INT primary-key
 * column named Id. The outer class gives TempTableBase the CREATE TABLE text, the metadata for
 * that one column and a data reader over the list. The reader moves through the list one row per
 * Read, returns the current value through the integer getters and rejects every other conversion.
 * It also reports its lifetime to a TraceObject that is opened in its constructor and closed in
 * Close. The column name "Id" is written out separately in the create statement, the field
 * metadata and the reader, so all three must be changed together.
 */
using System;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework.Diagnostics.RealTimeTracing;

using static Torderel.Framework.Diagnostics.RealTimeTracing.ObjectId;
using static Torderel.Framework.Diagnostics.RealTimeTracing.Traceable;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    internal sealed class IntListTempTable : TempTableBase
    {
        /// <summary>
        /// Holds the caller's list by reference without copying it, so changes made to the list
        /// after construction show up in every reader created later.
        /// </summary>
        private readonly IList<int> source;

        internal IntListTempTable(SqlConnection connection, IList<int> source, string name, bool makeGlobal)
            : base(connection, name, makeGlobal)
        {
            this.source = source;
            // Built from the Name property of the base class, not from the raw name argument, so
            // the metadata uses whatever name the base settled on.
            TableData = new IntListTableData(Name);
        }

        /// <summary>
        /// Each call returns a new reader that starts before the first element. Readers never share
        /// a position.
        /// </summary>
        protected override IDataReader GetDataReaderFromSource()
        {
            return new IntListDataReader(source);
        }

        /// <summary>
        /// False because GetCreateStatement already declares the primary key inline.
        /// </summary>
        protected override bool CreatePrimaryKeySeparate
        {
            get { return false; }
        }

        /// <summary>
        /// For a Name of "T1" this gives "CREATE TABLE [T1] (Id INT NOT NULL PRIMARY KEY) ON
        /// [PRIMARY]". Because Id is the primary key, a duplicate value in the source list breaks
        /// that key if its rows are written to this table.
        /// </summary>
        protected override string GetCreateStatement()
        {
            return string.Format(CultureInfo.InvariantCulture, "CREATE TABLE [{0}] (Id INT NOT NULL PRIMARY KEY) ON [PRIMARY]", Name);
        }

        /// <summary>
        /// The key is declared inside the CREATE statement, so there is no separate key statement
        /// to return.
        /// </summary>
        protected override string GetPrimaryKeyStatement()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fixed metadata for the single Id column. Name and PropertyName must match the column in
        /// the CREATE statement and the name the reader reports. FieldLength 4 matches the four
        /// bytes of a SQL INT.
        /// </summary>
        public sealed class IntListIdFieldData : IFieldData
        {
            public bool Ascending => true;

            public int DEId => -1;

            public object DefaultValue => -1;

            public int FieldLength => 4;

            public bool IsKeyField => true;

            public bool IsNullable => false;

            public bool IsTransient => false;

            public int KeyNr => 0;

            public int KeySegmentNr => 0;

            public string Name => "Id";

            public int NumericScale => 18;

            public int Ordinal => 0;

            public string PropertyName => "Id";

            public SqlDbType SQLDbType => SqlDbType.Int;

            public Type SystemType => typeof(int);

            public FieldTypes Type => default(FieldTypes);
        }

        /// <summary>
        /// Table metadata with exactly one field. The field is made once per instance and handed
        /// out by every enumeration and indexer, so all of them return the same object.
        /// </summary>
        public sealed class IntListTableData : TableDataPlaceholderBase, ITableData
        {
            private readonly IFieldData id;

            public IntListTableData(string name) : base(name)
            {
                id = new IntListIdFieldData();
            }

            /// <summary>
            /// AllFields, Fields and PrimaryKeyFields each yield only the id field, which is
            /// consistent with AnzPrimaryKeySegm being 1.
            /// </summary>
            public override IEnumerable<IFieldData> AllFields
            {
                get
                {
                    yield return id;
                }
            }

            public override int AnzPrimaryKeySegm
            {
                get { return 1; }
            }

            public override IFieldData this[string property]
            {
                get
                {
                    // Uses ordinal, case-sensitive string comparison, so "id" or "ID" is rejected.
                    if (property != "Id")
                    {
                        throw new ArgumentException("no such property " + property);
                    }

                    return this.id;
                }
            }

            public override IFieldData this[int ordinal]
            {
                get
                {
                    // The only valid ordinal is 0. Any other value throws, including negative
                    // ones.
                    if (ordinal != 0)
                    {
                        throw new ArgumentException("there is only one field");
                    }

                    return id;
                }
            }

            public override IEnumerable<IFieldData> Fields
            {
                get
                {
                    yield return this.id;
                }
            }

            public override IEnumerable<IFieldData> PrimaryKeyFields
            {
                get
                {
                    yield return this.id;
                }
            }
        }

        /// <summary>
        /// A forward-only, single-column reader over the list. Only GetInt32, GetInt64, GetInt16,
        /// GetValue and the two indexers return data. The other typed getters check state and index
        /// and then throw NotSupportedException.
        /// </summary>
        public sealed class IntListDataReader : IDataReader, ITraceable
        {
            private const string NOT_SUPPORTED = "Conversion is not supported";
            private const string TYPENAME = "IntListDataReader";
            private const string READ_NOT_CALLED = "Read must becalled before getting any values";
            private const string READ_AFTER_EOL = "Read called after end of list";
            private const string READ_ON_CLOSED = "Read called on closed object";
            private const string CLOSE_ON_CLOSED = "Close called on closed object";
            private const string INDEX_OUT_OF_RANGE = "The column index must be 0";

            private readonly IList<int> inner;
            private bool isClosed;
            private bool disposed;
            private readonly TraceObject self;
            /// <summary>
            /// Row position. It is -1 before the first Read and equals inner.Count once Read has
            /// returned false.
            /// </summary>
            private int current = -1;

            public IntListDataReader(IList<int> source)
            {
                // Reads source.Count first, so a null source fails here before any field is set.
                // The count is also passed to the trace object.
                this.self = new TraceObject(DataAccessOPCodes.Object.IntListReader, New(), ObjectId.None, TYPENAME, 0, new int[] { -1, source.Count });
                self.Open();
                inner = source;
            }

            /// <summary>
            /// Throws if the reader is already disposed or already closed, so a reader can be
            /// closed at most once. Closing writes the list count into the trace object before
            /// closing it.
            /// </summary>
            void IDataReader.Close()
            {
                if (disposed) throw Error(this, new ObjectDisposedException(TYPENAME));
                if (isClosed) throw Error(this, new InvalidOperationException(CLOSE_ON_CLOSED));
                isClosed = true;
                self.SetIntVal1(inner.Count);
                self.Close();
            }

            int IDataReader.Depth
            {
                get { return 0; }
            }

            /// <summary>
            /// Gives no schema. Callers have to get column information from FieldCount, GetName and
            /// GetOrdinal instead.
            /// </summary>
            DataTable IDataReader.GetSchemaTable()
            {
                return null;
            }

            bool IDataReader.IsClosed
            {
                get { return isClosed; }
            }

            bool IDataReader.NextResult()
            {
                return false;
            }

            /// <summary>
            /// Each call moves one row forward. With two elements, calls return true, true, false,
            /// and a fourth call throws. With an empty list the first call returns false and the
            /// second throws.
            /// </summary>
            bool IDataReader.Read()
            {
                if (disposed) throw Error(this, new ObjectDisposedException(TYPENAME));
                if (isClosed) throw Error(this, new InvalidOperationException(READ_ON_CLOSED));
                if (current == inner.Count) throw Error(this, new InvalidOperationException(READ_AFTER_EOL));
                return ++current < inner.Count;
            }

            /// <summary>
            /// Returns the number of elements in the list, whether or not any have been read.
            /// </summary>
            int IDataReader.RecordsAffected
            {
                get { return inner.Count; }
            }

            internal bool HasRows
            {
                get { return inner.Count > 0; }
            }

            /// <summary>
            /// Does nothing on repeat calls or when disposing is false. Otherwise it closes the
            /// reader first if it is still open, because Close throws once disposed is set. Only
            /// then does it dispose the trace object and mark the reader disposed.
            /// </summary>
            public void Dispose(bool disposing)
            {
                if (disposed) return; // idempotent
                if (!disposing) return;
                if (!isClosed) ((IDataReader)this).Close();
                self.Dispose();
                disposed = true;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            int IDataRecord.FieldCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Every getter first requires Read to have been called, then requires column 0. Both
            /// checks happen before the NotSupportedException, so the order in which errors appear
            /// is the same across all getters.
            /// </summary>
            bool IDataRecord.GetBoolean(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            byte IDataRecord.GetByte(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            char IDataRecord.GetChar(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            IDataReader IDataRecord.GetData(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            string IDataRecord.GetDataTypeName(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            DateTime IDataRecord.GetDateTime(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            decimal IDataRecord.GetDecimal(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            double IDataRecord.GetDouble(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            Type IDataRecord.GetFieldType(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            float IDataRecord.GetFloat(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            Guid IDataRecord.GetGuid(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Casts the stored int straight to short, with no range check in the code.
            /// </summary>
            short IDataRecord.GetInt16(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return (short)inner[current];
            }

            int IDataRecord.GetInt32(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return inner[current];
            }

            /// <summary>
            /// Widens the int to long, so every stored value fits without change.
            /// </summary>
            long IDataRecord.GetInt64(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return inner[current];
            }

            /// <summary>
            /// Needs no prior Read, so the column name is available before iteration starts.
            /// </summary>
            string IDataRecord.GetName(int i)
            {
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return "Id";
            }

            /// <summary>
            /// Uses an ordinal, case-sensitive match and returns -1 for an unknown name instead of
            /// throwing.
            /// </summary>
            int IDataRecord.GetOrdinal(string name)
            {
                return "Id".Equals(name) ? 0 : -1;
            }

            string IDataRecord.GetString(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Boxes the current int. No value is ever DBNull, which agrees with IsDBNull always
            /// returning false.
            /// </summary>
            object IDataRecord.GetValue(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return inner[current];
            }

            /// <summary>
            /// Rejects the call after the Read check without checking the array argument.
            /// </summary>
            int IDataRecord.GetValues(object[] values)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                throw Error(this, new NotSupportedException(NOT_SUPPORTED));
            }

            bool IDataRecord.IsDBNull(int i)
            {
                if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                return false;
            }

            object IDataRecord.this[string name]
            {
                get
                {
                    if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                    // The name "Id" selects the current row. Any other name passes -1 to the
                    // list's indexer, and the list decides what happens then.
                    return inner["Id"==name ? current : -1];
                }
            }

            object IDataRecord.this[int i]
            {
                get
                {
                    if (current == -1) throw Error(this, new InvalidOperationException(READ_NOT_CALLED));
                    if (i != 0) throw Error(this, new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                    return inner[current];
                }
            }

            /// <summary>
            /// Gives the tracing helpers this reader's TraceObject, the same object used by Error
            /// and by the open and close calls.
            /// </summary>
            TraceObject ITraceable.TraceObject
            {
                get { return self; }
            }
        }
    }
}
