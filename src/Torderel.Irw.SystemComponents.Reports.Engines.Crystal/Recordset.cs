/*
 * Presents a DataTable to COM callers as an ADO recordset that is also its own Fields collection.
 * Only a few members read real data: the row cursor moves (MoveFirst, MoveNext, MovePrevious), BOF
 * and EOF compare that cursor with the table's row count, and Count and the indexer read the
 * table's columns. Almost every other member calls Helper.ReportError and returns a default value.
 * The two pieces of shared state are the table reference and the integer cursor m_CurrentRow, and
 * each Field is built with a reference back to this object. A caller walks the data by calling
 * MoveFirst, testing EOF, reading Fields, and then calling MoveNext. The event accessors only
 * store the handlers they are given, and nothing in this class raises any of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Data;
using System.Collections;

using interop.adodb.dll;

namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
	/// <summary>
	/// Exposed to COM and implements the ADO recordset interfaces together with the Fields and
	/// collection interfaces, so a COM consumer sees one object in both roles; the Fields property
	/// returns this same instance.
	/// </summary>
	[ComVisible(true)]
	public class Recordset : interop.adodb.dll.Recordset,
		interop.adodb.dll._Recordset,
		interop.adodb.dll.Recordset21,
		interop.adodb.dll.Recordset20,
		interop.adodb.dll.Recordset15,
		interop.adodb.dll._ADO,
		interop.adodb.dll.RecordsetEvents_Event,
		interop.adodb.dll.Fields,
		interop.adodb.dll.Fields20,
		interop.adodb.dll.Fields15,
		interop.adodb.dll._Collection,
		IEnumerable
	{
		#region Fields

		/// <summary>
		/// Holds the source table. It is set only in the constructor, EOF reads its Rows, and Count
		/// and the indexer read its Columns; a null table makes those members throw
		/// NullReferenceException.
		/// </summary>
		private DataTable m_Table;

		/// <summary>
		/// Holds the zero-based row cursor, starting on the first row. It is internal so other
		/// types in the assembly can read it. The value -1 or lower means BOF, Rows.Count or higher
		/// means EOF, and the move methods never clamp it.
		/// </summary>
		internal int m_CurrentRow = 0;

		#endregion

		#region Ctor

		/// <summary>
		/// Keeps a reference to the table rather than a copy. EOF reads Rows.Count each time it is
		/// asked, so rows added to the table afterwards are reached by the cursor.
		/// </summary>
		public Recordset(DataTable table)
		{
			m_Table = table;
		}
		  
		#endregion
  
		#region _Recordset

        /// <summary>
        /// Shows the pattern used by most members below: report through Helper.ReportError, then
        /// return a default value (zero, an empty string, a new enum value or a fresh
        /// RecordsetClass) so the interface contract can still return.
        /// </summary>
        public PositionEnum_Param AbsolutePage 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new PositionEnum_Param();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public PositionEnum_Param AbsolutePosition 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new PositionEnum_Param();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public object ActiveCommand
		{
		    get
		    {
		      Helper.ReportError();
		      return 0;
		    }
		}

		/// <summary>
		/// The getter returns a non-null string without reporting an error, while the setter
		/// reports one; a consumer that only checks for a connection can therefore go on.
		/// </summary>
		public object ActiveConnection
		{
		  get
		  {
			  return "dummy";
		  }
		  set
		  {
		    Helper.ReportError();
		  }
		}

		public void AddNew(object FieldList, object Values)
		  {
		    Helper.ReportError();
		  }

		/// <summary>
		/// Becomes true only when MovePrevious takes the cursor below zero. For example, from row 0
		/// a single MovePrevious gives -1, so BOF is true, and MoveFirst clears it again.
		/// </summary>
		public bool BOF
		{
			get { return m_CurrentRow < 0; }
		}

		public object Bookmark
		  {
			  get
			  {
			    Helper.ReportError();
			    return 0;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public int CacheSize 
		  {
			  get
			  {
			    Helper.ReportError();
			    return 0;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public void Cancel()
		{
		    Helper.ReportError();
		}

		public void CancelBatch(AffectEnum AffectRecords)
		{
		    Helper.ReportError();
		}

		public void CancelUpdate()
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// The returned RecordsetClass is a new, unrelated object; it has no connection to m_Table
		/// or to the cursor.
		/// </summary>
		public interop.adodb.dll.Recordset Clone(LockTypeEnum LockType)
		{
		    Helper.ReportError();
		    return new RecordsetClass();
		}

		/// <summary>
		/// Close only reports; the table reference and the cursor stay as they are, so reads keep
		/// working afterwards.
		/// </summary>
		public void Close()
		{
		    Helper.ReportError();
		}

		public CompareEnum CompareBookmarks(object Bookmark1, object Bookmark2)
		{
		    Helper.ReportError();
		    return new CompareEnum();
		}

        public CursorLocationEnum CursorLocation 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new CursorLocationEnum();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public CursorTypeEnum CursorType 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new CursorTypeEnum();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public string DataMember
		  {
			  get
			  {
			    Helper.ReportError();
			    return "";
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public object DataSource
		  {
			  get
			  {
			    Helper.ReportError();
			    return 0;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public void Delete(AffectEnum AffectRecords)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// Worked case: with 3 rows, cursor values 0, 1 and 2 are valid, and the third MoveNext
		/// gives 3, so 3 &gt;= 3 makes EOF true. For an empty table EOF is true at once because 0
		/// &gt;= 0, and BOF stays false.
		/// </summary>
		public bool EOF
		{
			get { return m_CurrentRow >= m_Table.Rows.Count; }
		}

        public EditModeEnum EditMode 
        { 
            get
            {
			    Helper.ReportError();
			    return new EditModeEnum();
			} 
        }

		/// <summary>
		/// Returns this object, so Count and the indexer in the Fields region answer for the
		/// table's columns at the current cursor.
		/// </summary>
		public interop.adodb.dll.Fields Fields { get { return this; } }

		public object Filter
		{
			get { Helper.ReportError(); return 0; }
			set { Helper.ReportError(); }
		}

		public void Find(string Criteria, int SkipRecords, SearchDirectionEnum SearchDirection, object Start)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// GetRows returns the integer 0 instead of an array, so rows must be read one at a time
		/// through the cursor.
		/// </summary>
		public object GetRows(int Rows, object Start, object Fields)
		{
		    Helper.ReportError();
		    return 0;
		}

		public string GetString(StringFormatEnum StringFormat, int NumRows, string ColumnDelimeter, string RowDelimeter, string NullExpr)
		{
		    Helper.ReportError();
		    return "";
		}

		public string Index
		  {
			  get
			  {
			    Helper.ReportError();
			    return "";
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public LockTypeEnum LockType 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new LockTypeEnum();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public MarshalOptionsEnum MarshalOptions 
		  {
			  get
			  {
			    Helper.ReportError();
			    return new MarshalOptionsEnum();
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public int MaxRecords 
		  {
			  get
			  {
			    Helper.ReportError();
			    return 0;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		/// <summary>
		/// Relative moves are not supported; only the fixed single-step moves below change the
		/// cursor.
		/// </summary>
		public void Move(int NumRecords, object Start)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// Resets the cursor to 0 from any position, including BOF and EOF; it raises no event and
		/// does not check whether the table has rows.
		/// </summary>
		public void MoveFirst()
		{
			m_CurrentRow = 0;
		}

		/// <summary>
		/// MoveLast is not supported, so a caller reaches the end by calling MoveNext until EOF is
		/// true.
		/// </summary>
		public void MoveLast()
		{
		    Helper.ReportError();
		}

		public void MoveNext()
		{
			// Increments with no bounds check. Calls past EOF keep raising the cursor, and EOF
			// stays true because it tests >=.
			m_CurrentRow++;
		}

		public void MovePrevious()
		{
			// Decrements with no bounds check. BOF stays true for every value below zero.
			m_CurrentRow--;
		}

		/// <summary>
		/// Sets the out argument to 0 and returns a new empty RecordsetClass; this object never
		/// yields a second result set.
		/// </summary>
		public interop.adodb.dll.Recordset NextRecordset(out object RecordsAffected)
		{
		    Helper.ReportError();
		    interop.adodb.dll.Recordset ret15 = new RecordsetClass();
		    RecordsAffected = 0;
		    return ret15;
		}

		public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
		{
		    Helper.ReportError();
		}

        public int PageCount 
		{
			get 
			{ 
			  Helper.ReportError();
			  return 0;
			}
		}

        public int PageSize 
		{
			get 
			{ 
			  Helper.ReportError();
			  return 0;
			}
			set 
			{ 
			  Helper.ReportError();
			}
		}

		/// <summary>
		/// Returns null after reporting, so callers must not dereference Properties.
		/// </summary>
		public Properties Properties
		  {
			  get
			  {
			    Helper.ReportError();
			    return null;
			  }
		  }

        /// <summary>
        /// Always returns 0 after reporting, whatever the table holds, so the row count has to come
        /// from iterating until EOF.
        /// </summary>
        public int RecordCount 
		{
			get 
			{ 
			  Helper.ReportError();
			  return 0;
			}
		}

		public void Requery(int Options)
		{
		    Helper.ReportError();
		}

		public void Resync(AffectEnum AffectRecords, ResyncEnum ResyncValues)
		{
		    Helper.ReportError();
		}

		public void Save(object Destination, PersistFormatEnum PersistFormat)
		{
		    Helper.ReportError();
		}

		public void Seek(object KeyValues, SeekEnum SeekOption)
		{
		    Helper.ReportError();
		}

		public string Sort
		  {
			  get
			  {
			    Helper.ReportError();
			    return "";
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		public object Source
		  {
			  get
			  {
			    Helper.ReportError();
			    return 0;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

        public int State 
		{
			get 
			{ 
			  Helper.ReportError();
			  return 0;
			}
		}

        public int Status 
		{
			get 
			{ 
			  Helper.ReportError();
			  return 0;
			}
		}

        public bool StayInSync 
		  {
			  get
			  {
			    Helper.ReportError();
			    return false;
			  }
			  set
			  {
			    Helper.ReportError();
			  }
		  }

		/// <summary>
		/// Returns false for every CursorOptionEnum value after reporting.
		/// </summary>
		public bool Supports(CursorOptionEnum CursorOptions)
		{
		    Helper.ReportError();
		    return false;
		}

		public void Update(object Fields, object Values)
		{
		    Helper.ReportError();
		}

		public void UpdateBatch(AffectEnum AffectRecords)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// The hidden clone, resync and save variants follow the same reporting pattern as their
		/// public counterparts.
		/// </summary>
		public interop.adodb.dll.Recordset _xClone()
		{
		    Helper.ReportError();
		    return new RecordsetClass();
		}

		public void _xResync(AffectEnum AffectRecords)
		{
		    Helper.ReportError();
		}

		public void _xSave(string FileName, PersistFormatEnum PersistFormat)
		{
		    Helper.ReportError();
		}

		#endregion

		#region _Collection

		/// <summary>
		/// Indexed value access is not supported here; values are read through the Field objects
		/// from the Fields indexer.
		/// </summary>
		public object get_Collect(object Index)
		  {
		    Helper.ReportError();
		    return 0;
		  }

		/// <summary>
		/// This explicit setter form reports the same way as the ActiveConnection property setter.
		/// </summary>
		public void let_ActiveConnection(object pvar)
		{
		    Helper.ReportError();
		}

		public void let_Source(string pvSource)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// Writes go nowhere; the table is never changed through this object.
		/// </summary>
		public void set_Collect(object Index, object pvar)
		{
		    Helper.ReportError();
		}

		#endregion

		#region _EventsEvent

		/// <summary>
		/// Stores EndOfRecordset handlers. The add and remove accessors use a lock-free retry loop:
		/// read the current delegate, build the combined or reduced delegate, and publish it with
		/// Interlocked.CompareExchange only if the field still holds the value that was read. If
		/// another thread changed the field in between, CompareExchange returns the newer value,
		/// which differs from previous, and the loop retries on it.
		/// </summary>
		private RecordsetEvents_EndOfRecordsetEventHandler m_EndOfRecordset;
		public event RecordsetEvents_EndOfRecordsetEventHandler EndOfRecordset
		{
			add
			{
				RecordsetEvents_EndOfRecordsetEventHandler current = this.m_EndOfRecordset;
				RecordsetEvents_EndOfRecordsetEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_EndOfRecordsetEventHandler combined = (RecordsetEvents_EndOfRecordsetEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_EndOfRecordsetEventHandler>(ref m_EndOfRecordset, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_EndOfRecordsetEventHandler current = this.m_EndOfRecordset;
				RecordsetEvents_EndOfRecordsetEventHandler previous;
				do
				{
					previous = current;
				  // Delegate.Remove returns its input unchanged when the handler is not in the
				  // list, and returns null once the last handler is removed, so the field can go
				  // back to null.
				  RecordsetEvents_EndOfRecordsetEventHandler reduced = (RecordsetEvents_EndOfRecordsetEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_EndOfRecordsetEventHandler>(ref m_EndOfRecordset, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores FetchComplete handlers using the same compare-and-swap add and remove loop as
		/// EndOfRecordset.
		/// </summary>
		private RecordsetEvents_FetchCompleteEventHandler m_FetchComplete;
		public event RecordsetEvents_FetchCompleteEventHandler FetchComplete
		{
			add
			{
				RecordsetEvents_FetchCompleteEventHandler current = this.m_FetchComplete;
				RecordsetEvents_FetchCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FetchCompleteEventHandler combined = (RecordsetEvents_FetchCompleteEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FetchCompleteEventHandler>(ref m_FetchComplete, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_FetchCompleteEventHandler current = this.m_FetchComplete;
				RecordsetEvents_FetchCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FetchCompleteEventHandler reduced = (RecordsetEvents_FetchCompleteEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FetchCompleteEventHandler>(ref m_FetchComplete, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores FetchProgress handlers using the same compare-and-swap accessors as the events
		/// above.
		/// </summary>
		private RecordsetEvents_FetchProgressEventHandler m_FetchProgress;
		public event RecordsetEvents_FetchProgressEventHandler FetchProgress
		{
			add
			{
				RecordsetEvents_FetchProgressEventHandler current = this.m_FetchProgress;
				RecordsetEvents_FetchProgressEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FetchProgressEventHandler combined = (RecordsetEvents_FetchProgressEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FetchProgressEventHandler>(ref m_FetchProgress, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_FetchProgressEventHandler current = this.m_FetchProgress;
				RecordsetEvents_FetchProgressEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FetchProgressEventHandler reduced = (RecordsetEvents_FetchProgressEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FetchProgressEventHandler>(ref m_FetchProgress, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores FieldChangeComplete handlers with the same retry loop; writes are never
		/// performed, so nothing here raises it.
		/// </summary>
		private RecordsetEvents_FieldChangeCompleteEventHandler m_FieldChangeComplete;
		public event RecordsetEvents_FieldChangeCompleteEventHandler FieldChangeComplete
		{
			add
			{
				RecordsetEvents_FieldChangeCompleteEventHandler current = this.m_FieldChangeComplete;
				RecordsetEvents_FieldChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FieldChangeCompleteEventHandler combined = (RecordsetEvents_FieldChangeCompleteEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FieldChangeCompleteEventHandler>(ref m_FieldChangeComplete, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_FieldChangeCompleteEventHandler current = this.m_FieldChangeComplete;
				RecordsetEvents_FieldChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_FieldChangeCompleteEventHandler reduced = (RecordsetEvents_FieldChangeCompleteEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_FieldChangeCompleteEventHandler>(ref m_FieldChangeComplete, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores MoveComplete handlers with the same retry loop; MoveFirst, MoveNext and
		/// MovePrevious do not invoke them.
		/// </summary>
		private RecordsetEvents_MoveCompleteEventHandler m_MoveComplete;
		public event RecordsetEvents_MoveCompleteEventHandler MoveComplete
		{
			add
			{
				RecordsetEvents_MoveCompleteEventHandler current = this.m_MoveComplete;
				RecordsetEvents_MoveCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_MoveCompleteEventHandler combined = (RecordsetEvents_MoveCompleteEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_MoveCompleteEventHandler>(ref m_MoveComplete, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_MoveCompleteEventHandler current = this.m_MoveComplete;
				RecordsetEvents_MoveCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_MoveCompleteEventHandler reduced = (RecordsetEvents_MoveCompleteEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_MoveCompleteEventHandler>(ref m_MoveComplete, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores RecordChangeComplete handlers with the same compare-and-swap add and remove loop.
		/// </summary>
		private RecordsetEvents_RecordChangeCompleteEventHandler m_RecordChangeComplete;
		public event RecordsetEvents_RecordChangeCompleteEventHandler RecordChangeComplete
		{
			add
			{
				RecordsetEvents_RecordChangeCompleteEventHandler current = this.m_RecordChangeComplete;
				RecordsetEvents_RecordChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_RecordChangeCompleteEventHandler combined = (RecordsetEvents_RecordChangeCompleteEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_RecordChangeCompleteEventHandler>(ref m_RecordChangeComplete, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_RecordChangeCompleteEventHandler current = this.m_RecordChangeComplete;
				RecordsetEvents_RecordChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_RecordChangeCompleteEventHandler reduced = (RecordsetEvents_RecordChangeCompleteEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_RecordChangeCompleteEventHandler>(ref m_RecordChangeComplete, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores RecordsetChangeComplete handlers with the same compare-and-swap add and remove
		/// loop.
		/// </summary>
		private RecordsetEvents_RecordsetChangeCompleteEventHandler m_RecordsetChangeComplete;
		public event RecordsetEvents_RecordsetChangeCompleteEventHandler RecordsetChangeComplete
		{
			add
			{
				RecordsetEvents_RecordsetChangeCompleteEventHandler current = this.m_RecordsetChangeComplete;
				RecordsetEvents_RecordsetChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_RecordsetChangeCompleteEventHandler combined = (RecordsetEvents_RecordsetChangeCompleteEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_RecordsetChangeCompleteEventHandler>(ref m_RecordsetChangeComplete, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_RecordsetChangeCompleteEventHandler current = this.m_RecordsetChangeComplete;
				RecordsetEvents_RecordsetChangeCompleteEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_RecordsetChangeCompleteEventHandler reduced = (RecordsetEvents_RecordsetChangeCompleteEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_RecordsetChangeCompleteEventHandler>(ref m_RecordsetChangeComplete, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores WillChangeField handlers with the same compare-and-swap add and remove loop.
		/// </summary>
		private RecordsetEvents_WillChangeFieldEventHandler m_WillChangeField;
		public event RecordsetEvents_WillChangeFieldEventHandler WillChangeField
		{
			add
			{
				RecordsetEvents_WillChangeFieldEventHandler current = this.m_WillChangeField;
				RecordsetEvents_WillChangeFieldEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeFieldEventHandler combined = (RecordsetEvents_WillChangeFieldEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeFieldEventHandler>(ref m_WillChangeField, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_WillChangeFieldEventHandler current = this.m_WillChangeField;
				RecordsetEvents_WillChangeFieldEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeFieldEventHandler reduced = (RecordsetEvents_WillChangeFieldEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeFieldEventHandler>(ref m_WillChangeField, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores WillChangeRecord handlers with the same compare-and-swap add and remove loop.
		/// </summary>
		private RecordsetEvents_WillChangeRecordEventHandler m_WillChangeRecord;
		public event RecordsetEvents_WillChangeRecordEventHandler WillChangeRecord
		{
			add
			{
				RecordsetEvents_WillChangeRecordEventHandler current = this.m_WillChangeRecord;
				RecordsetEvents_WillChangeRecordEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeRecordEventHandler combined = (RecordsetEvents_WillChangeRecordEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeRecordEventHandler>(ref m_WillChangeRecord, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_WillChangeRecordEventHandler current = this.m_WillChangeRecord;
				RecordsetEvents_WillChangeRecordEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeRecordEventHandler reduced = (RecordsetEvents_WillChangeRecordEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeRecordEventHandler>(ref m_WillChangeRecord, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores WillChangeRecordset handlers with the same compare-and-swap add and remove loop.
		/// </summary>
		private RecordsetEvents_WillChangeRecordsetEventHandler m_WillChangeRecordset;
		public event RecordsetEvents_WillChangeRecordsetEventHandler WillChangeRecordset
		{
			add
			{
				RecordsetEvents_WillChangeRecordsetEventHandler current = this.m_WillChangeRecordset;
				RecordsetEvents_WillChangeRecordsetEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeRecordsetEventHandler combined = (RecordsetEvents_WillChangeRecordsetEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeRecordsetEventHandler>(ref m_WillChangeRecordset, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_WillChangeRecordsetEventHandler current = this.m_WillChangeRecordset;
				RecordsetEvents_WillChangeRecordsetEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillChangeRecordsetEventHandler reduced = (RecordsetEvents_WillChangeRecordsetEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillChangeRecordsetEventHandler>(ref m_WillChangeRecordset, reduced, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Stores WillMove handlers with the same retry loop; the move methods change the cursor
		/// without calling them.
		/// </summary>
		private RecordsetEvents_WillMoveEventHandler m_WillMove;
		public event RecordsetEvents_WillMoveEventHandler WillMove
		{
			add
			{
				RecordsetEvents_WillMoveEventHandler current = this.m_WillMove;
				RecordsetEvents_WillMoveEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillMoveEventHandler combined = (RecordsetEvents_WillMoveEventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillMoveEventHandler>(ref m_WillMove, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				RecordsetEvents_WillMoveEventHandler current = this.m_WillMove;
				RecordsetEvents_WillMoveEventHandler previous;
				do
				{
					previous = current;
				  RecordsetEvents_WillMoveEventHandler reduced = (RecordsetEvents_WillMoveEventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange<RecordsetEvents_WillMoveEventHandler>(ref m_WillMove, reduced, previous);
				}
				while (current != previous);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Gives the number of columns, not rows, because this object serves as the Fields
		/// collection. For example, a table with 4 columns and 100 rows reports 4.
		/// </summary>
		public int Count
		{
			get 
			{ 
			  return m_Table.Columns.Count;
			}
		}

		/// <summary>
		/// Builds a new Field on every access, passing this recordset with the column. A string
		/// index is looked up by column name; any other value is unboxed as int.
		/// </summary>
		public interop.adodb.dll.Field this[object Index]
		{
			get 
			{ 
				// Using the as cast avoids an exception for non-string indexes. A null Index falls
				// through to the int unbox and throws NullReferenceException, and a boxed short or
				// long throws InvalidCastException.
				string colName = Index as string;
				if (colName != null)
				{
					// DataColumnCollection's string indexer returns null for an unknown name, so
					// the Field is then built with a null column instead of throwing here.
					return new Field(m_Table.Columns[colName], this);
				}
				else
				{
					// An integer outside 0 to Count-1 makes the DataColumnCollection indexer throw
					// IndexOutOfRangeException.
					return new Field(m_Table.Columns[(int)Index], this);
				}
			}
		}

		/// <summary>
		/// Columns cannot be added through the Fields interface; the table's schema is fixed by
		/// whoever built the DataTable.
		/// </summary>
		public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
		  {
		    Helper.ReportError();
		  }

		/// <summary>
		/// This Fields overload, keyed by column, is separate from the recordset Delete(AffectEnum)
		/// above; both only report.
		/// </summary>
		public void Delete(object Index)
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// Returns null after reporting, so columns have to be walked by index from 0 to Count-1
		/// through the indexer rather than enumerated.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
		    Helper.ReportError();
		    return null;
		}

		public void Refresh()
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// This Fields overload of Resync takes only ResyncEnum, unlike the recordset version
		/// above; neither one rereads the table.
		/// </summary>
		public void Resync(ResyncEnum ResyncValues)
		{
		    Helper.ReportError();
		}

		public void Update()
		{
		    Helper.ReportError();
		}

		/// <summary>
		/// The hidden four-argument append reports in the same way as Append.
		/// </summary>
		public void _Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib)
		{
		  Helper.ReportError();
		}

		#endregion
	}
}
