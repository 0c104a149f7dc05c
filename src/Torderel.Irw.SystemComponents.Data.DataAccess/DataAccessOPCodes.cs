namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	using Framework.Diagnostics.RealTimeTracing;

	using Torderel.Irw.Kernel;

	#region DataAccessOPCodes

	/// <summary>
	/// Provides static field value access to all operation codes defined by <c>SystemComponentsApplication.Torderel.Irw.Data.DataAccess</c>.
	/// </summary>
	internal class DataAccessOPCodes : SystemComponentsApplication
	{
		#region Fields

		/// <summary>
		/// Stores the currently activly built module.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "COMPONENT")]
		private const Component COMPONENT = Component.SystemComponentsData;

		#endregion

		#region Constructors

		#region Constructs the nested project specific OPCode collections

		/// <summary>
		/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes"/> class from being created.
		/// </summary>
		private DataAccessOPCodes()
		{
		}

		#endregion

		#endregion

		#region Collections

		#region DbManager

		/// <summary>
		/// Makes DbManager specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class DbManager : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.DbManager;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.DbManager"/> class from being created.
			/// </summary>
			private DbManager()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c>.</param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// The first four arguments are the same for every code in DbManager, so a code is
				// told apart only by its number. Each number must stay unique within this class.
				// Renumbering a published code changes the identity that trace output already
				// carries.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region ADO wrapper

			/// <summary>
			/// Stores the adding of an connection instance wrapper.
			/// </summary>
			public static readonly OPCode AddNewConnection = Create(1);
			/// <summary>
			/// Stores the retrieving of a connection instance wrapper.
			/// </summary>
			public static readonly OPCode GetConnection = Create(2);
			/// <summary>
			/// Stores the testing if the data path is usable.
			/// </summary>
			public static readonly OPCode IsUsableDataPath = Create(3);
			/// <summary>
			/// Stores the detaching of the database.
			/// </summary>
			public static readonly OPCode DetachDatabases = Create(4);
			/// <summary>
			/// Stores the detaching of the database.
			/// </summary>
			public static readonly OPCode DetachDatabasesRemovable = Create(5);
			/// <summary>
			/// Stores the deletion of all database data in the configured path.
			/// </summary>
			public static readonly OPCode DeleteAllDBInPath = Create(6);
			/// <summary>
			/// Stores the clearing of all connection pools on the database server mapped by this <see cref="DbManager"/>.
			/// </summary>
			public static readonly OPCode ClearConnectionPools = Create(7);
			/// <summary>
			/// Stores the execution of Dimitra.
			/// </summary>
			public static readonly OPCode ExecuteDimitra = Create(8);
			#endregion

			#endregion
		}

		#endregion

		#region Error

		/// <summary>
		/// Makes <c>Error</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Error : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Error;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Error"/> class from being created.
			/// </summary>
			private Error()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// This builds the same domain, constant and component as the other nested classes.
				// Only the Error module value keeps these codes apart from equally numbered codes
				// in sibling classes.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Temp table access

			/// <summary>
			/// Stores an temp table naming conflict.
			/// </summary>
			public static readonly OPCode TempNameConflict = Create(1);
			/// <summary>
			/// Wehn the adic transaction was cleared.
			/// </summary>
			public static readonly OPCode TransactionKilled = Create(2);
			#endregion

			#endregion
		}

		#endregion

		#region Event

		/// <summary>
		/// Makes <c>Event</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Event : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Event;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Event"/> class from being created.
			/// </summary>
			private Event()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// The trailing 0 passes no tag, as in most sibling classes. Internal is the
				// exception because it sets its tags explicitly.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Events

			/// <summary>
			/// Stores the processing an row error event.
			/// </summary>
			public static readonly OPCode RowError = Create(1);

			#endregion

			#endregion
		}

		#endregion

		#region Internal

		/// <summary>
		/// Makes <c>Internal</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Internal : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Internal;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Internal"/> class from being created.
			/// </summary>
			private Internal()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// Unlike the other nested classes, Internal passes OPCodeTags.Regular instead of
				// 0. Codes made here therefore carry an explicit regular tag.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, OPCodeTags.Regular);
			}

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode CreateVerbose(int code)
			{
				// This matches Create except for the OPCodeTags.Verbose tag. A code made here
				// shares the same number space as codes made by Create. The same number must not
				// be handed to both methods.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, OPCodeTags.Verbose);
			}

			#endregion

			#region Read-Only Fields

			#region Miscellaneous

			/// <summary>
			/// Stores the storing of database data (WJ).
			/// </summary>
			public static readonly OPCode TableToList = Create(1);
			/// <summary>
			/// Stores the logging of an exception.
			/// </summary>
			public static readonly OPCode LogException = Create(2);
			/// <summary>
			/// Stores the logging of a query.
			/// </summary>
			public static readonly OPCode LogQuery = Create(3);
			/// <summary>
			/// Stores the filling of a list with a cloned procedure reader instance.
			/// </summary>
			public static readonly OPCode ReaderToList = Create(4);
			/// <summary>
			/// Stores the retrieving of the WJ information.
			/// </summary>
			public static readonly OPCode GetWjInfos = Create(5);
			/// <summary>
			/// Stores the setting of a trace flag.
			/// </summary>
			public static readonly OPCode SetTraceFlag = Create(6);
			/// <summary>
			/// Stores the beginning of a complex database transaction.
			/// </summary>
			public static readonly OPCode InitTrans = Create(7);
			/// <summary>
			/// Stores the finishing of a complex database transaction.
			/// </summary>
			public static readonly OPCode FinishTrans = Create(8);

			/// <summary>
			/// Number 9 is skipped in this class. The next free number after 12 is 13, not 9, so
			/// existing values keep their meaning.
			/// </summary>
			public static readonly OPCode DefaultTimeout = Create(10);
			/// <summary>
			/// Stores the call stack code. Like DefaultTimeout it goes through Create, so it
			/// carries the regular tag.
			/// </summary>
			public static readonly OPCode CallStack = Create(11);

			/// <summary>
			/// Stores the specified torderel options.
			/// </summary>
			public static readonly OPCode TorderelOptions = Create(12);
			#endregion

			#endregion
		}

		#endregion

		#region LowLevel

		/// <summary>
		/// Makes <c>LowLevel</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class LowLevel : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.LowLevel;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.LowLevel"/> class from being created.
			/// </summary>
			private LowLevel()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// LowLevel codes start at 1. ExecuteNonQuery through DatabaseVersion occupy 1 to
				// 5, so a new code takes 6.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Command execution

			/// <summary>
			/// Stores the execution of a non query.
			/// </summary>
			public static readonly OPCode ExecuteNonQuery = Create(1);
			/// <summary>
			/// Stores the execution of an readable query.
			/// </summary>
			public static readonly OPCode ExecuteReader = Create(2);
			/// <summary>
			/// Stores the execution of an scalar query.
			/// </summary>
			public static readonly OPCode ExecuteScalar = Create(3);
			/// <summary>
			/// Stores the execution of an stored procedure.
			/// </summary>
			public static readonly OPCode ExecuteStoredProc = Create(4);
			/// <summary>
			/// Stores the verification of the database version.
			/// </summary>
			public static readonly OPCode DatabaseVersion = Create(5);

			#endregion

			#endregion
		}

		#endregion

		#region Object

		/// <summary>
		/// Makes <c>Object</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Object : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Object;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Object"/> class from being created.
			/// </summary>
			private Object()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// Object codes run from 1 to 9 without gaps. The field names do not always match
				// their summaries, so the number is what identifies each entry.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Object construction

			/// <summary>
			/// Stores the construction of an connection instance.
			/// </summary>
			public static readonly OPCode Connection = Create(1);
			/// <summary>
			/// Stores the construction of an transaction instance.
			/// </summary>
			public static readonly OPCode Transaction = Create(2);
			/// <summary>
			/// Stores the construction of an data reader instance.
			/// </summary>
			public static readonly OPCode DataReader = Create(3);
			/// <summary>
			/// Stores the construction of an smart list reader instance.
			/// </summary>
			public static readonly OPCode SmartListReader = Create(4);
			/// <summary>
			/// Stores the construction of an async result instance.
			/// </summary>
			public static readonly OPCode AsyncResult = Create(5);
			/// <summary>
			/// Stores the construction of an ado enumerator instance.
			/// </summary>
			public static readonly OPCode SmartEnumerator = Create(6);
			/// <summary>
			/// Stores the construction of an ado query instance.
			/// </summary>
			public static readonly OPCode TempTable = Create(7);

			/// <summary>
			/// Stores the construction of an IntListReader
			/// </summary>
			public static readonly OPCode IntListReader = Create(8);

			/// <summary>
			/// Stores the construction of an StringListReader
			/// </summary>
			public static readonly OPCode StringListReader = Create(9);

			#endregion

			#endregion
		}

		#endregion

		#region RecordSet

		/// <summary>
		/// Makes <c>RecordSet</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class RecordSet : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.RecordSet;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.RecordSet"/> class from being created.
			/// </summary>
			private RecordSet()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// RecordSet codes run from 1 to 4. ReadDataInternal is 4 even though it sits last
				// in the reading group.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Read & Update data

			/// <summary>
			/// Stores the reading of all data.
			/// </summary>
			public static readonly OPCode ReadData = Create(1);
			/// <summary>
			/// Stores the updating of all data.
			/// </summary>
			public static readonly OPCode UpdateData = Create(2);
			/// <summary>
			/// Stores the bulk copying of recordset data.
			/// </summary>
			public static readonly OPCode BulkCopy = Create(3);
			/// <summary>
			/// Stores the reading of all data using DataAdapter.
			/// </summary>
			public static readonly OPCode ReadDataInternal = Create(4);
			#endregion

			#endregion
		}

		#endregion

		#region Service

		/// <summary>
		/// Makes <c>Service</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Service : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Service;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Service"/> class from being created.
			/// </summary>
			private Service()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// Service is the only class here whose numbering starts at 0, with
				// ConcurrentConnections. Its codes run from 0 to 22 without gaps, so a new code
				// takes 23.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Connectivity

			/// <summary>
			/// Stores the number of concurrently available and configured database connections.
			/// </summary>
			public static readonly OPCode ConcurrentConnections = Create(0);
			/// <summary>
			/// Stores the retrieval of the identifier.
			/// </summary>
			public static readonly OPCode Identifier = Create(1);
			/// <summary>
			/// Stores the retrieval of the transaction number.
			/// </summary>
			public static readonly OPCode TransactionNumber = Create(2);

			#endregion

			#region Write data

			/// <summary>
			/// Stores the writing of data using list.
			/// </summary>
			public static readonly OPCode WriteList = Create(3);

			/// <summary>
			/// Stores the writing of a record.
			/// </summary>
			public static readonly OPCode Write = Create(4);

			/// <summary>
			/// Stores the deletion of a record.
			/// </summary>
			public static readonly OPCode Delete = Create(5);
			#endregion

			#region Read data

			/// <summary>
			/// Stores the retrieval of a record.
			/// </summary>
			public static readonly OPCode GetData = Create(6);
			/// <summary>
			/// Stores the retrieval of a record in a smart way.
			/// </summary>
			public static readonly OPCode GetDataSmart = Create(7);
			/// <summary>
			/// These two read codes sit between GetDataSmart and InsertSmart, which fixes them at 8
			/// and 9. ReadStPAsync is numbered separately as 18.
			/// </summary>
			public static readonly OPCode ReadStP = Create(8);
			/// <summary>
			/// This is the smart variant of ReadStP and holds number 9.
			/// </summary>
			public static readonly OPCode ReadStPSmart = Create(9);

			/// <summary>
			/// Stores the inserting of a new record in a smart way.
			/// </summary>
			public static readonly OPCode InsertSmart = Create(10);

			/// <summary>
			/// Stores the retrieval of the stored procedure parameters.
			/// </summary>
			public static readonly OPCode GetStPParams = Create(11);

			/// <summary>
			/// Stores the creation of an data enumerator.
			/// </summary>
			public static readonly OPCode GetSmartEnum = Create(12);

			/// <summary>
			/// Stores the ForEach method call.
			/// </summary>
			public static readonly OPCode ForEach = Create(13);

			/// <summary>
			/// Stores the ExecReader method call.
			/// </summary>
			public static readonly OPCode ExecReader = Create(14);

			/// <summary>
			/// Stores the ExecReaderAsync method call.
			/// </summary>
			public static readonly OPCode ExecReaderAsync = Create(15);

			/// <summary>
			/// Stores the ExecStP method call.
			/// </summary>
			public static readonly OPCode ExecStP = Create(16);

			/// <summary>
			/// Stores the ExecStPAsync method call.
			/// </summary>
			public static readonly OPCode ExecStPAsync = Create(17);

			/// <summary>
			/// Stores the ReadStPAsync method call.
			/// </summary>
			public static readonly OPCode ReadStPAsync = Create(18);

			/// <summary>
			/// The transaction codes 19 to 21 follow ReadStPAsync (18) and come before
			/// CreateTemporary (22). Inserting a code here would shift nothing only if it takes a
			/// new number above 22.
			/// </summary>
			public static readonly OPCode StartTransaction = Create(19);
			/// <summary>
			/// This saves the transaction and holds number 20.
			/// </summary>
			public static readonly OPCode SaveTransaction = Create(20);
			/// <summary>
			/// This aborts the transaction and holds number 21.
			/// </summary>
			public static readonly OPCode AbortTransaction = Create(21);

			/// <summary>
			/// Stores the CreateTemporary method call.
			/// </summary>
			public static readonly OPCode CreateTemporary = Create(22);
			#endregion

			#endregion
		}

		#endregion

		#region Specific

		/// <summary>
		/// Makes <c>Specific</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class Specific : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.Specific;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.Specific"/> class from being created.
			/// </summary>
			private Specific()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// Specific codes run from 1 to 6. CheckDatabaseVersion here is a separate code
				// from LowLevel.DatabaseVersion because the module values differ.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Data path verification

			/// <summary>
			/// Stores the verification of the database version.
			/// </summary>
			public static readonly OPCode CheckDatabaseVersion = Create(1);
			/// <summary>
			/// Stores the verification, that the specified data path exists.
			/// </summary>
			public static readonly OPCode CheckDatapathExists = Create(2);
			/// <summary>
			/// Stores the verification, that the specified data path supports snapshot isolation.
			/// </summary>
			public static readonly OPCode CheckSnapshotIsolation = Create(3);

			/// <summary>
			/// Stores the verification, that the specified data path supports broker.
			/// </summary>
			public static readonly OPCode CheckBroker = Create(4);

			/// <summary>
			/// Stores the retrieving of known database entries.
			/// </summary>
			public static readonly OPCode KnownDB = Create(5);

			/// <summary>
			/// Stores the verification, whether the database has db_trustworthy set to true.
			/// </summary>
			public static readonly OPCode CheckTrustworthy = Create(6);
			#endregion

			#endregion
		}

		#endregion

		#region StatementCreator

		/// <summary>
		/// Makes <c>StatementCreator</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class StatementCreator : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.StatementCreator;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.StatementCreator"/> class from being created.
			/// </summary>
			private StatementCreator()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// StatementCreator codes run from 1 to 3 under module value 9. These are separate
				// from the codes of the StatementManager component, which uses a different
				// component value.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			#region Creation

			/// <summary>
			/// Stores the creation of a dynamic statement.
			/// </summary>
			public static readonly OPCode CreateStatement = Create(1);
			/// <summary>
			/// Stores the addition of an context information (SET CONTEXT_INFO) for system verifiation implementations.
			/// </summary>
			public static readonly OPCode AddContextInfo = Create(2);
			/// <summary>
			/// Stores the checks of arbitrary types whether they are a <c>TempDbBatch</c>.
			/// </summary>
			public static readonly OPCode GetTypeName = Create(3);
			#endregion

			#endregion
		}

		#endregion

		#region TemporaryTable

		/// <summary>
		/// Makes <c>TemporaryTable</c> specific <c>OPCode</c>s available.
		/// </summary>
		internal sealed class TemporaryTable : DataAccessOPCodes
		{
			#region Fields

			/// <summary>
			/// Stores the currently activly built module.
			/// </summary>
			[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
			private const Module MODULE = Module.TempTable;

			#endregion

			#region Constructors

			/// <summary>
			/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.DataAccess.DataAccessOPCodes.TemporaryTable"/> class from being created.
			/// </summary>
			private TemporaryTable()
			{
			}

			#endregion

			#region Methods

			/// <summary>
			/// Creates a <see cref="OPCode"/> with the specified <paramref name="code"/> value.
			/// </summary>
			/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
			/// <returns>The initialized <c>OPCode</c> value.</returns>
			private static OPCode Create(int code)
			{
				// TemporaryTable uses Module.TempTable (13). Object.TempTable is a separate code,
				// 7 under module value 1.
				return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, 0);
			}

			#endregion

			#region Read-Only Fields

			/// <summary>
			/// Stores the creation of a temporary table.
			/// </summary>
			public static readonly OPCode CreateTable = Create(1);

			/// <summary>
			/// Stores the copying of data into a table.
			/// </summary>
			public static readonly OPCode CopyData = Create(2);

			/// <summary>
			/// Stores the dropping of the temporary table.
			/// </summary>
			public static readonly OPCode DropTable = Create(3);

			#endregion
		}

		#endregion

		#endregion

		#region Enumerations

		/// <summary>
		/// Provides the available modules.
		/// </summary>
		private enum Module
		{
			#region Constants

			/// <summary>
			/// Inticates no module.
			/// </summary>
			None = 0,

			/// <summary>
			/// Stores the <c>Object</c> module.
			/// </summary>
			Object = 1,
			/// <summary>
			/// Stores the <c>LowLevel</c> module.
			/// </summary>
			LowLevel = 2,
			/// <summary>
			/// Stores the <c>ADO</c> module.
			/// </summary>
			RecordSet = 3,
			/// <summary>
			/// Stores the <c>Event</c> module.
			/// </summary>
			Event = 4,
			/// <summary>
			/// Stores the <c>Service</c> module.
			/// </summary>
			Service = 5,
			/// <summary>
			/// Stores the <c>DatabaseDeveloper</c> module.
			/// </summary>
			DbManager = 6,
			/// <summary>
			/// Stores the <c>Specific</c> module.
			/// </summary>
			Specific = 7,
			/// <summary>
			/// Stores the <c>StatementCreator</c> module.
			/// </summary>
			StatementCreator = 9,
			/// <summary>
			/// Stores the <c>Error</c> module.
			/// </summary>
			Error = 10,
			/// <summary>
			/// Stores the <c>Cache</c> module.
			/// </summary>
			Cache = 11,
			/// <summary>
			/// Stores the <c>Internal</c> module.
			/// </summary>
			Internal = 12,
			/// <summary>
			/// Stores the <c>TempTable</c> module.
			/// </summary>
			TempTable = 13,

			#endregion
		}

		#endregion
	}

	#endregion
}
