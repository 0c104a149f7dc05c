/*
 * Loads an in-memory list of strings into a SQL Server temporary table that has a single NVARCHAR
 * primary-key column named Id. The table class gives its base class a create statement with the
 * key declared inline, plus a forward-only reader over the caller's list. The nested reader walks
 * the list by index and exposes only column 0, as a string; any other typed getter throws. Two
 * nested metadata classes describe that same single column, so the table description and the
 * reader agree on its name ("Id"), its ordinal (0) and its string type. Callers must call Read
 * before asking for values, may close the reader once, and can rely on Dispose to close it first
 * if needed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    internal sealed class StringListTempTable : TempTableBase
    {
        /// <summary>
        /// Holds a reference to the caller's list, not a copy, so changes made to it before the
        /// reader is drained appear in the rows read.
        /// </summary>
        private readonly IList<string> source;

        /// <summary>
        /// The connection, name and global flag go to the base constructor; the list is only stored
        /// here and is read later through GetDataReaderFromSource.
        /// </summary>
        internal StringListTempTable(System.Data.SqlClient.SqlConnection connection, IList<string> source, string name, bool makeGlobal)
            : base(connection, name, makeGlobal)
        {
            this.source = source;
            // Runs after the base constructor, so Name already holds the table name the base
            // derived; the metadata is built with that same name.
            TableData = new StringListTableData(Name);
        }

        /// <summary>
        /// Each call returns a fresh reader positioned before the first element, so every load
        /// starts from the top of the list.
        /// </summary>
        protected override IDataReader GetDataReaderFromSource()
        {
            return new StringListDataReader(source);
        }

        #region Statics
        /// <summary>
        /// False because the primary key is declared inside the CREATE TABLE text, so no separate
        /// key statement exists.
        /// </summary>
        protected override bool CreatePrimaryKeySeparate
        {
            get { return false; }
        }

        /// <summary>
        /// For a table named Tmp the result is "CREATE TABLE [Tmp] (Id NVARCHAR(256) COLLATE " +
        /// DEFAULT_COLLATION + " NOT NULL PRIMARY KEY) ON [PRIMARY]". Because Id is the primary
        /// key, two list entries that compare equal under that collation cannot both be inserted.
        /// </summary>
        protected override string GetCreateStatement()
        {
            return String.Format(CultureInfo.InvariantCulture, "CREATE TABLE [{0}] (Id NVARCHAR(256) COLLATE {1} NOT NULL PRIMARY KEY) ON [PRIMARY]", Name, DEFAULT_COLLATION);
        }

        /// <summary>
        /// Matches CreatePrimaryKeySeparate returning false: the key already exists once the create
        /// statement has run.
        /// </summary>
        protected override string GetPrimaryKeyStatement()
        {
            throw new NotSupportedException();
        }
        #endregion Statics

        /// <summary>
        /// Exposes the list as a one-column result set. The position starts at -1, Read advances
        /// it, and the value getters read inner[current]. Only GetString, GetValue, the integer
        /// indexer and IsDBNull return data; the other typed getters check the position and index
        /// and then throw NotSupportedException.
        /// </summary>
        public sealed class StringListDataReader : IDataReader, ITraceable
        {
            private const string NOT_SUPPORTED = "Conversion is not supported";
            private const string TYPENAME = "IntListDataReader";
            private const string READ_NOT_CALLED = "Read must becalled before getting any values";
            private const string READ_AFTER_EOL = "Read called after end of list";
            private const string READ_ON_CLOSED = "Read called on closed object";
            private const string CLOSE_ON_CLOSED = "Close called on closed object";
            private const string INDEX_OUT_OF_RANGE = "The column index must be 0";
            /// <summary>
            /// The list being read; it is the same reference the owning table holds.
            /// </summary>
            private readonly IList<string> inner;
            private bool isClosed;
            /// <summary>
            /// -1 means Read has not been called yet; the value getters test for exactly this
            /// value.
            /// </summary>
            private int current = -1;
            private bool disposed;
            /// <summary>
            /// Trace record for this reader: opened in the constructor, closed in Close and
            /// disposed in Dispose.
            /// </summary>
            private readonly TraceObject self;

            /// <summary>
            /// The trace object is created with the list's Count, so a null source fails here
            /// before any field is set.
            /// </summary>
            public StringListDataReader(IList<string> source)
            {
                self = new TraceObject(DataAccessOPCodes.Object.SmartListReader, ObjectId.New(), ObjectId.None, TYPENAME, 0, -1, source.Count);
                self.Open();
                inner = source;

            }

            /// <summary>
            /// May be called only once and only before disposal; a second call throws
            /// InvalidOperationException. The list count is written to the trace just before it is
            /// closed.
            /// </summary>
            void IDataReader.Close()
            {
                if (disposed)
                {
                    throw this.Error(new ObjectDisposedException(TYPENAME));
                }
                if (isClosed)
                {
                    throw this.Error(new InvalidOperationException(CLOSE_ON_CLOSED));
                }
                isClosed = true;
                self.SetIntVal1(inner.Count);
                self.Close();
            }

            int IDataReader.Depth
            {
                get { return 0; }
            }

            /// <summary>
            /// Returns no schema; the column's name, ordinal and type come from GetName, GetOrdinal
            /// and the table's field metadata.
            /// </summary>
            DataTable IDataReader.GetSchemaTable()
            {
                return null;
            }

            bool IDataReader.IsClosed
            {
                get { return isClosed; }
            }

            /// <summary>
            /// Only one result set exists, so this always returns false.
            /// </summary>
            bool IDataReader.NextResult()
            {
                return false;
            }

            /// <summary>
            /// For a two-element list, the calls move current from -1 to 0 (true), then to 1
            /// (true), then to 2 (false); a fourth call finds current == Count and throws. For an
            /// empty list the first call moves current to 0 and returns false, and the next call
            /// throws.
            /// </summary>
            bool IDataReader.Read()
            {
                if (disposed)
                {
                    throw this.Error(new ObjectDisposedException(TYPENAME));
                }
                if (isClosed)
                {
                    throw this.Error(new InvalidOperationException(READ_ON_CLOSED));
                }
                if (current == inner.Count)
                {
                    throw this.Error(new InvalidOperationException(READ_AFTER_EOL));
                }
                return (++current) < inner.Count;
            }

            /// <summary>
            /// Reports the list length no matter how far reading has progressed or whether the
            /// reader is closed.
            /// </summary>
            int IDataReader.RecordsAffected
            {
                get { return inner.Count; }
            }

            /// <summary>
            /// Computed from the list alone, independent of the read position.
            /// </summary>
            internal bool HasRows
            {
                get { return inner.Count > 0; }
            }

            /// <summary>
            /// Disposing twice is a no-op. With disposing false nothing happens and the reader is
            /// not marked disposed. Otherwise an open reader is closed first, so the trace gets its
            /// count and close before being disposed.
            /// </summary>
            public void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                if (!disposing)
                {
                    return;
                }
                if (!isClosed)
                {
                    ((IDataReader)this).Close();
                }
                self.Dispose();
                disposed = true;
            }
            /// <summary>
            /// The standard public entry point: it runs the full disposal path and then suppresses
            /// finalization.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Always one column, matching the single Id field in StringListTableData.
            /// </summary>
            int IDataRecord.FieldCount
            {
                get { return 1; }
            }

            /// <summary>
            /// Like the other unsupported getters, it reports a missing Read before a bad index,
            /// and a bad index before the unsupported conversion.
            /// </summary>
            bool IDataRecord.GetBoolean(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            byte IDataRecord.GetByte(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Binary access is not offered, because the only column holds strings.
            /// </summary>
            long IDataRecord.GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            char IDataRecord.GetChar(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Character streaming is not offered either; callers must use GetString or GetValue to
            /// get the whole string.
            /// </summary>
            long IDataRecord.GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            IDataReader IDataRecord.GetData(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Throws even for column 0, so the type name cannot be found through this reader; the
            /// SQL type is only available from StringListIdFieldData.
            /// </summary>
            string IDataRecord.GetDataTypeName(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            DateTime IDataRecord.GetDateTime(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            decimal IDataRecord.GetDecimal(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            double IDataRecord.GetDouble(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Throws even for column 0; the CLR type string is only exposed through
            /// StringListIdFieldData.SystemType.
            /// </summary>
            Type IDataRecord.GetFieldType(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            float IDataRecord.GetFloat(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            Guid IDataRecord.GetGuid(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            short IDataRecord.GetInt16(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            int IDataRecord.GetInt32(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            long IDataRecord.GetInt64(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// Unlike the value getters, this needs no prior Read, because column metadata does not
            /// depend on position.
            /// </summary>
            string IDataRecord.GetName(int i)
            {
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                return "Id";
            }

            /// <summary>
            /// The match is an exact, case-sensitive string comparison: "Id" gives 0 and anything
            /// else, "id" included, gives -1 instead of throwing.
            /// </summary>
            int IDataRecord.GetOrdinal(string name)
            {
                if (name == "Id")
                {
                    return 0;
                }
                return -1;
            }

            /// <summary>
            /// Returns the list element at the current position as it is, which may be null.
            /// </summary>
            string IDataRecord.GetString(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                return inner[current];
            }

            /// <summary>
            /// Returns the same element as GetString, typed as object.
            /// </summary>
            object IDataRecord.GetValue(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                return inner[current];
            }

            /// <summary>
            /// Only the position is checked; copying into an array is not supported.
            /// </summary>
            int IDataRecord.GetValues(Object[] values)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                throw this.Error(new NotSupportedException(NOT_SUPPORTED));
            }

            /// <summary>
            /// A null list entry is reported as a database null, while GetValue for that entry
            /// returns null itself.
            /// </summary>
            bool IDataRecord.IsDBNull(int i)
            {
                if (current == -1)
                {
                    throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                }
                if (i != 0)
                {
                    throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                }
                return inner[current] == null;
            }

            /// <summary>
            /// Maps the name "Id" to the current position; any other name passes -1 to the list's
            /// indexer instead of throwing ArgumentOutOfRangeException here.
            /// </summary>
            object IDataRecord.this[string name]
            {
                get
                {
                    if (current == -1)
                    {
                        throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                    }
                    return inner[name == "Id" ? current : -1];
                }
            }

            /// <summary>
            /// Behaves like GetValue: column 0 only, and Read must have been called first.
            /// </summary>
            object IDataRecord.this[int i]
            {
                get
                {
                    if (current == -1)
                    {
                        throw this.Error(new InvalidOperationException(READ_NOT_CALLED));
                    }
                    if (i != 0)
                    {
                        throw this.Error(new ArgumentOutOfRangeException(INDEX_OUT_OF_RANGE));
                    }
                    return inner[current];
                }
            }
            /// <summary>
            /// Gives the tracing framework access to the same object this reader opens, closes and
            /// disposes.
            /// </summary>
            TraceObject ITraceable.TraceObject
            {
                get { return self; }
            }

        }
        /// <summary>
        /// Fixed metadata for the single Id column: a non-nullable, ascending string key at ordinal
        /// 0 with SqlDbType NVarChar. Every property returns a constant, so all instances describe
        /// the same column.
        /// </summary>
        public sealed class StringListIdFieldData : IFieldData
        {
            public bool Ascending
            {
                get { return true; }
            }

            public int DEId
            {
                get { return -1; }
            }

            public object DefaultValue
            {
                get { return null; }
            }

            /// <summary>
            /// The declared length is 255; the create statement sizes the column separately as
            /// NVARCHAR(256).
            /// </summary>
            public int FieldLength
            {
                get { return 255; }
            }

            public bool IsKeyField
            {
                get { return true; }
            }

            public bool IsNullable
            {
                get { return false; }
            }

            public bool IsTransient
            {
                get { return false; }
            }

            /// <summary>
            /// Zero both for the key number and the segment number, since the column is the first
            /// and only segment of the table's only key.
            /// </summary>
            public int KeyNr
            {
                get { return 0; }
            }

            public int KeySegmentNr
            {
                get { return 0; }
            }

            public string Name
            {
                get { return "Id"; }
            }

            public int NumericScale
            {
                get { return 18; }
            }

            public int Ordinal
            {
                get { return 0; }
            }

            public string PropertyName
            {
                get { return "Id"; }
            }

            public System.Data.SqlDbType SQLDbType
            {
                get { return System.Data.SqlDbType.NVarChar; }
            }

            public Type SystemType
            {
                get { return typeof(string); }
            }

            public FieldTypes Type
            {
                get { return FieldTypes.String; }
            }
        }
        /// <summary>
        /// Table metadata with exactly one field; AllFields, Fields and PrimaryKeyFields each yield
        /// that same instance, so any code walking them sees a single column that is both data and
        /// key.
        /// </summary>
        public sealed class StringListTableData : TableDataPlaceholderBase, ITableData
        {
            /// <summary>
            /// Created once per table description and shared by every enumeration and indexer.
            /// </summary>
            private readonly IFieldData id;

            public StringListTableData(string name)
                : base(name)
            {
                id = new StringListIdFieldData();
            }

            /// <summary>
            /// Being an iterator, each enumeration runs the getter again and yields the one stored
            /// field.
            /// </summary>
            public override IEnumerable<IFieldData> AllFields
            {
                get
                {
                    yield return id;
                }
            }

            /// <summary>
            /// One, because the key consists of the Id column alone.
            /// </summary>
            public override int AnzPrimaryKeySegm
            {
                get
                {
                    return 1;
                }
            }

            /// <summary>
            /// Only the exact string "Id" is accepted; any other property name throws
            /// ArgumentException whose message includes the name.
            /// </summary>
            public override IFieldData this[string property]
            {
                get
                {
                    if (property != "Id")
                    {
                        throw new ArgumentException("no such property " + property);
                    }
                    return id;
                }
            }

            /// <summary>
            /// Only ordinal 0 is accepted, matching the reader's single column; any other value
            /// throws ArgumentException.
            /// </summary>
            public override IFieldData this[int ordinal]
            {
                get
                {
                    if (ordinal != 0)
                    {
                        throw new ArgumentException("there is only one field");
                    }
                    return id;
                }
            }

            public override IEnumerable<IFieldData> Fields
            {
                get { yield return id; }
            }

            /// <summary>
            /// The same field as Fields, since the only column is also the whole primary key.
            /// </summary>
            public override IEnumerable<IFieldData> PrimaryKeyFields
            {
                get { yield return id; }
            }
        }
    }
}
