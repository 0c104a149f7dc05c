/*
 * Exposes a sequence of SmartDataObject rows as a forward-only IDataReader over the columns of a
 * metadata table. Read advances one enumerator, counts the row and tallies it under a per-row Wj
 * key in WjTableInfo entries, which WjInfos returns. ContextInfo is built once in the constructor
 * and holds the context values and column ordinals that GetValue returns in place of the row's own
 * values. Value getters throw until Read has produced a row. Close ends the trace object and
 * disposes the enumerator, and Dispose calls Close first if the reader is still open.
 */
namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Data;
	using System.Linq;
	using System.Text;
	using Torderel.Irw.Kernel;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Diagnostics.RealTimeTracing;

	internal sealed class SmartEnumerableDataReader< T > : System.Data.IDataReader, ITraceable where T: SmartDataObject, new() {
		private const string TYPENAME = "SmartEnumerableDataReader";
		private const string READ_NOT_CALLED = "Read must becalled before getting any values";
		private const string READ_ON_CLOSED = "Read called on closed object";
		private const string CLOSE_ON_CLOSED = "Close called on closed object";

		/// <summary>
		/// Obtained once in the constructor, so the source is walked a single time; Close disposes
		/// it.
		/// </summary>
		private readonly IEnumerator< T > inner;
		private readonly TraceObject self;
		/// <summary>
		/// Counts only rows that Read actually returned, so three rows followed by a false Read
		/// give 3; reported as RecordsAffected and written to the trace object on Close.
		/// </summary>
		private int count;
		/// <summary>
		/// Cleared only when Read yields a row, so with an empty source every value getter keeps
		/// throwing.
		/// </summary>
		private bool readNotCalled = true;
		private readonly IList< MetaData.Interface.IFieldData > fields;
		private readonly ContextInfo contextInfo;
		private readonly IDictionary< int, WjTableInfo > wjInfos;
		private bool isClosed;
		private bool disposed;

		/// <summary>
		/// Ordinal fields hold -1 when the table lacks that column; every check in GetValue tests
		/// the matching Has flag before comparing an index, so -1 never matches a real column.
		/// </summary>
		private struct ContextInfo {
			internal readonly bool HasMdtId;
			internal readonly bool HasWj;
			internal readonly bool HasVersion;
			internal readonly bool HasLastModified;
			internal readonly bool HasKost;
			internal readonly int MdtId;
			internal readonly int Wj;
			internal readonly int InsVersion;
			internal readonly int DelVersion;
			internal readonly int KostSystem;
			internal readonly int MdtIdIndex;
			internal readonly int WjIndex;
			internal readonly int KostIndex;
			internal readonly int InsVersionIndex;
			internal readonly int DelVersionIndex;
			internal readonly int LastModifiedIndex;

			internal ContextInfo(
				IContext context,
				int txNumber,
				MetaData.Interface.ITableData table ) {
				HasMdtId = table.HasMdtId;
				HasWj = table.HasWJ;
				HasVersion = table.HasVersion;
				HasKost = table.HasKostSystemNr;
				// Set only for versioned tables with this exact table name.
				HasLastModified = HasVersion && table.TableName == "u_irw_Beleg";
				// AddWjInfo prefers KostSystemNr whenever its flag is set, so a table with both
				// columns would have its WJ column ignored for the tally.
				TraceEvent.Assert(
					!( HasKost & HasWj ),
					"broken assumption: WjBegin ^ KostSystemNr " );
				MdtId = context.MdtId;
				Wj = context.WjBegin;
				InsVersion = txNumber;
				DelVersion = Data.Interface.DataAccessConstants.MaxDelVersionValue;
				KostSystem = context.KostSystemId;
				MdtIdIndex = HasMdtId ? table[ "MdtId" ].Ordinal : -1;
				WjIndex = HasWj ? table[ "WJ" ].Ordinal : -1;
				KostIndex = HasKost ? table[ "KostSystemNr" ].Ordinal : -1;
				InsVersionIndex = HasVersion ? table[ "InsVersion" ].Ordinal : -1;
				DelVersionIndex = HasVersion ? table[ "DelVersion" ].Ordinal : -1;
				LastModifiedIndex = HasLastModified ? table[ "LastModifiedVersion" ].Ordinal : -1;
			}

			/// <summary>
			/// A context Wj of -1 makes GetValue and GetWjBegin use each row's own value instead of
			/// the context value.
			/// </summary>
			internal bool IgnoreContextWj {
				get {
					return Wj == -1;
				}
			}
		}

		private SmartEnumerableDataReader() {
		}

		internal SmartEnumerableDataReader(
				IContext context,
				int txNumber,
				MetaData.Interface.ITableData metaTable,
				IEnumerable< T > source ): this() {
			if ( metaTable == null ) {
				throw new ArgumentNullException( "metaTable" );
			}
			if ( source == null ) {
				throw new ArgumentNullException( "source" );
			}
			self = new TraceObject(
				DataAccessOPCodes.Object.SmartListReader,
				ObjectId.New(),
				ObjectId.None,
				typeof( T ).Name,
				0,
				new int[] { txNumber } );
			self.Open();
			inner = source.GetEnumerator();
			wjInfos = new Dictionary< int, WjTableInfo >();
			contextInfo = new ContextInfo( context, txNumber, metaTable );
			fields = new List< MetaData.Interface.IFieldData >();
			// Copied into a list so GetName and GetFieldType can index fields by ordinal without a
			// row.
			foreach( var field in metaTable.Fields ) {
				fields.Add( field );
			}
		}

		/// <summary>
		/// Holds only the rows read so far; the totals are complete once Read has returned false.
		/// </summary>
		public IEnumerable< WjTableInfo > WjInfos {
			get {
				return wjInfos.Values;
			}
		}

		#region IDataReader implementation

		/// <summary>
		/// A second Close throws rather than doing nothing; the empty using block disposes the
		/// enumerator.
		/// </summary>
		void IDataReader.Close() {
			if ( disposed ) {
				throw Traceable.Error( this, new ObjectDisposedException( TYPENAME ) );
			}
			if ( isClosed ) {
				throw Traceable.Error( this, new InvalidOperationException( CLOSE_ON_CLOSED ) );
			}
			isClosed = true;
			self.SetIntVal1( count );
			self.Close();
			using( inner ) {
			}
		}

		int IDataReader.Depth {
			get {
				return 0;
			}
		}

		/// <summary>
		/// A single, schema-less result set: no schema table and no further results.
		/// </summary>
		DataTable IDataReader.GetSchemaTable() {
			return null;
		}

		bool IDataReader.IsClosed {
			get {
				return isClosed;
			}
		}

		bool IDataReader.NextResult() {
			return false;
		}

		bool IDataReader.Read() {
			if ( disposed ) {
				throw Traceable.Error( this, new ObjectDisposedException( TYPENAME ) );
			}
			if ( isClosed ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_ON_CLOSED ) );
			}
			// At the end of the source, count, readNotCalled and the tallies stay unchanged.
			if ( !inner.MoveNext() ) {
				return false;
			}
			readNotCalled = false;
			count++;
			AddWjInfo();
			return true;
		}

		/// <summary>
		/// Example: with moHasWj true and contextWj 5, every row returns 5; with contextWj -1 the
		/// row's column value at field is unboxed to int; with moHasWj false every row falls under
		/// key 0.
		/// </summary>
		private static int GetWjBegin(
			SmartDataObject row,
			int contextWj,
			bool moHasWj,
			int field ) {
				if ( moHasWj ) {
					return contextWj == -1
						? ( int )row[ field ]
						: contextWj;
				} else {
					return 0;
				}
			}

		/// <summary>
		/// KostSystemNr takes priority over WJ for both the context value and the column ordinal.
		/// </summary>
		private void AddWjInfo() {
			var wj = GetWjBegin(
				inner.Current,
				contextInfo.HasKost
					? contextInfo.KostSystem
					: contextInfo.Wj,
				contextInfo.HasKost | contextInfo.HasWj,
				contextInfo.HasKost
					? contextInfo.KostIndex
					: contextInfo.WjIndex );
			WjTableInfo wjTableInfo;
			if ( !wjInfos.TryGetValue( wj, out wjTableInfo ) ) {
				wjTableInfo = new WjTableInfo {
					WJ = wj
				};
				wjInfos.Add( wj, wjTableInfo );
			}
			// Rows whose keys are 1, 1 and 2 leave two entries, with Inserts of 2 and 1.
			wjTableInfo.Inserts++;
		}

		int IDataReader.RecordsAffected {
			get {
				return count;
			}
		}

		void IDisposable.Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Closing first avoids the exception Close throws on a closed reader; a second Dispose
		/// does nothing.
		/// </summary>
		private void Dispose( bool disposing ) {
			if ( !disposed ) {
				if ( disposing ) {
					if ( !isClosed ) {
						( ( IDataReader )this ).Close();
					}
					self.Dispose();
				}
				disposed = true;
			}
		}
		#endregion

		#region IDataRecord implementation

		int IDataRecord.FieldCount {
			get {
				return fields.Count;
			}
		}

		/// <summary>
		/// Unboxing requires the exact stored type, so a boxed int read through GetInt64 throws
		/// InvalidCastException.
		/// </summary>
		bool IDataRecord.GetBoolean( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( bool )inner.Current[ i ];
		}

		byte IDataRecord.GetByte( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( byte )inner.Current[ i ];
		}

		long IDataRecord.GetBytes(
				int i,
				long fieldOffset,
				byte[] buffer,
				int bufferoffset,
				int length ) {
			throw new NotSupportedException();
		}

		char IDataRecord.GetChar( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( char )inner.Current[ i ];
		}

		long IDataRecord.GetChars(
				int i,
				long fieldoffset,
				char[] buffer,
				int bufferoffset,
				int length ) {
			throw new NotSupportedException();
		}

		IDataReader IDataRecord.GetData( int i ) {
			throw new NotSupportedException();
		}

		string IDataRecord.GetDataTypeName( int i ) {
			throw new NotSupportedException();
		}

		DateTime IDataRecord.GetDateTime( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( DateTime )inner.Current[ i ];
		}

		decimal IDataRecord.GetDecimal( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( decimal )inner.Current[ i ];
		}

		double IDataRecord.GetDouble( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( double )inner.Current[ i ];
		}

		/// <summary>
		/// Answered from table metadata, so no Read is needed.
		/// </summary>
		Type IDataRecord.GetFieldType( int i ) {
			return fields[ i ].SystemType;
		}

		float IDataRecord.GetFloat( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( float )inner.Current[ i ];
		}

		Guid IDataRecord.GetGuid( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( Guid )inner.Current[ i ];
		}

		short IDataRecord.GetInt16( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( short )inner.Current[ i ];
		}

		int IDataRecord.GetInt32( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( int )inner.Current[ i ];
		}

		long IDataRecord.GetInt64( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			return ( long )inner.Current[ i ];
		}

		string IDataRecord.GetName( int i ) {
			return fields[ i ].Name;
		}

		int IDataRecord.GetOrdinal( string name ) {
			// Returns the first field with an exactly equal, case-sensitive name, and -1 instead
			// of throwing when there is none.
			foreach( var field in fields.Where( f => f.Name == name ) ) {
				return field.Ordinal;
			}
			return -1;
		}

		string IDataRecord.GetString( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}
			return ( string )inner.Current[ i ];
		}

		/// <summary>
		/// Only this method applies the context overrides; the typed getters and both indexers
		/// return the row's stored values.
		/// </summary>
		object IDataRecord.GetValue( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}
			if ( contextInfo.HasMdtId && i == contextInfo.MdtIdIndex ) {
				return contextInfo.MdtId;
			}
			if ( contextInfo.HasWj
				&& i == contextInfo.WjIndex
				&& !contextInfo.IgnoreContextWj ) {
				return contextInfo.Wj;
			}
			// Example: for a versioned table, the DelVersion column always reads the
			// MaxDelVersionValue constant and the InsVersion column reads the txNumber given to
			// the constructor, whatever the row holds.
			if ( contextInfo.HasVersion && i == contextInfo.DelVersionIndex ) {
				return contextInfo.DelVersion;
			}
			if ( contextInfo.HasVersion && i == contextInfo.InsVersionIndex ) {
				return contextInfo.InsVersion;
			}
			// LastModifiedVersion also receives txNumber, the same value as InsVersion.
			if ( contextInfo.HasLastModified && i == contextInfo.LastModifiedIndex ) {
				return contextInfo.InsVersion;
			}
			return inner.Current[ i ];
		}

		int IDataRecord.GetValues( object[] values ) {
			throw new NotSupportedException();
		}

		bool IDataRecord.IsDBNull( int i ) {
			if ( readNotCalled ) {
				throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
			}

			// A value counts as missing only when the row holds null.
			return inner.Current[ i ] == null;
		}

		object IDataRecord.this[ string name ] {
			get {
				if ( readNotCalled ) {
					throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
				}

				// The name lookup is done by the row itself, not through the fields list.
				return inner.Current[ name ];
			}
		}

		object IDataRecord.this[ int i ] {
			get {
				if ( readNotCalled ) {
					throw Traceable.Error( this, new InvalidOperationException( READ_NOT_CALLED ) );
				}

				return inner.Current[ i ];
			}
		}

		#endregion

		TraceObject ITraceable.TraceObject {
			get {
				return self;
			}
		}

	}
}
