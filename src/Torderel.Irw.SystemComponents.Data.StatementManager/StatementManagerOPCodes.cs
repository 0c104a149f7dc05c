namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	using System;
	using System.Diagnostics.CodeAnalysis;

	using Framework.Diagnostics.RealTimeTracing;

	using Torderel.Irw.Kernel;

	#region StatementManagerOPCodes

	/// <summary>
	/// Provides static field value access to all operation codes defined by <c>SystemComponentsApplication.Data.StatementManager</c>.
	/// </summary>
	internal sealed class StatementManagerOPCodes : SystemComponentsApplication
	{
		#region Fields

		/// <summary>
		/// Stores the currently activly built module.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "COMPONENT")]
		private const Component COMPONENT = Component.SystemComponentsDataStatementManager;
		#endregion

		#region Constructors

		/// <summary>
		/// Prevents a default instance of the <see cref="Torderel.Irw.SystemComponents.Data.StatementManager.StatementManagerOPCodes"/> class from being created.
		/// </summary>
		private StatementManagerOPCodes()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a <see cref="OPCode"/> with the specified <paramref name="module"/> and <paramref name="code"/> value.
		/// </summary>
		/// <param name="module">Contains the module to specify for the <c>OPCode</c></param>
		/// <param name="code">Contains the code to use for the <c>OPCode</c></param>
		/// <returns>The initialized <c>OPCode</c> value.</returns>
		private static OPCode Create(Module module, int code)
		{
			// Unlike DataAccessOPCodes, this class keeps every module in one flat class and passes
			// the module per call. A code is unique only as the pair of module and number:
			// Statement (Object, 1) and Build (Statement, 1) differ only by module. Service codes
			// start at 2 and Statement codes at 1.
			return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)module, code, 0);
		}

		#endregion

		#region Read-Only Fields

		#region Object

		/// <summary>
		/// Stores the construction of an statement instance.
		/// </summary>
		public static readonly OPCode Statement = Create(Module.Object, 1);
		/// <summary>
		/// Stores the construction of an union instance.
		/// </summary>
		public static readonly OPCode Union = Create(Module.Object, 2);
		/// <summary>
		/// Stores the construction of an function instance.
		/// </summary>
		public static readonly OPCode Function = Create(Module.Object, 3);
		/// <summary>
		/// Stores the construction of an table instance.
		/// </summary>
		public static readonly OPCode Table = Create(Module.Object, 4);
		/// <summary>
		/// Stores the construction of an join instance.
		/// </summary>
		public static readonly OPCode Join = Create(Module.Object, 5);

		#endregion

		#region Service

		/// <summary>
		/// Stores the creation of an select statement.
		/// </summary>
		public static readonly OPCode CreateSelect = Create(Module.Service, 2);
		/// <summary>
		/// Stores the creation of an union.
		/// </summary>
		public static readonly OPCode CreateUnion = Create(Module.Service, 3);

		/// <summary>
		/// Stores the creation of an join.
		/// </summary>
		public static readonly OPCode CreateJoin = Create(Module.Service, 4);

		/// <summary>
		/// Stores the creation of an function source entry.
		/// </summary>
		public static readonly OPCode CreateFunctionSource = Create(Module.Service, 5);

		/// <summary>
		/// Stores the creation of an data source entry.
		/// </summary>
		public static readonly OPCode CreateDataSource = Create(Module.Service, 6);

		/// <summary>
		/// Stores the creation of an field.
		/// </summary>
		public static readonly OPCode CreateField = Create(Module.Service, 7);

		/// <summary>
		/// Stores the creation of an all fields retrieval.
		/// </summary>
		public static readonly OPCode CreateAllFields = Create(Module.Service, 8);

		/// <summary>
		/// Stores the creation of an pk fields retrieval.
		/// </summary>
		public static readonly OPCode CreatePKFields = Create(Module.Service, 9);

		/// <summary>
		/// Stores the creation of an sorted field.
		/// </summary>
		public static readonly OPCode CreateSortField = Create(Module.Service, 10);
		/// <summary>
		/// Stores the creation of an default field.
		/// </summary>
		public static readonly OPCode CreateDefaultField = Create(Module.Service, 11);

		/// <summary>
		/// Stores the creation of an sum statement.
		/// </summary>
		public static readonly OPCode CreateSum = Create(Module.Service, 12);
		/// <summary>
		/// Stores the creation of an custom function.
		/// </summary>
		public static readonly OPCode CreateCustomFunction = Create(Module.Service, 13);
		/// <summary>
		/// Stores the creation of an AND filter.
		/// </summary>
		public static readonly OPCode CreateFilter = Create(Module.Service, 14);
		/// <summary>
		/// Stores the creation of an ISNULL operator.
		/// </summary>
		public static readonly OPCode CreateIsNull = Create(Module.Service, 15);
		/// <summary>
		/// Stores the creation of an AND operator.
		/// </summary>
		public static readonly OPCode CreateAnd = Create(Module.Service, 16);
		/// <summary>
		/// Stores the creation of an AVG operator.
		/// </summary>
		public static readonly OPCode CreateAvg = Create(Module.Service, 17);
		/// <summary>
		/// Stores the creation of an BETWEEN operator.
		/// </summary>
		public static readonly OPCode CreateBetween = Create(Module.Service, 18);
		/// <summary>
		/// Stores the creation of an bitwise operator.
		/// </summary>
		public static readonly OPCode CreateBitwiseOp = Create(Module.Service, 19);
		/// <summary>
		/// Stores the creation of an arithmetic operator.
		/// </summary>
		public static readonly OPCode CreateCalc = Create(Module.Service, 20);
		/// <summary>
		/// Stores the creation of an CASE operator.
		/// </summary>
		public static readonly OPCode CreateCase = Create(Module.Service, 21);
		/// <summary>
		/// Stores the creation of an comparison operator.
		/// </summary>
		public static readonly OPCode CreateCompare = Create(Module.Service, 22);
		/// <summary>
		/// Stores the creation of an CONVERT operator.
		/// </summary>
		public static readonly OPCode CreateConvert = Create(Module.Service, 23);
		/// <summary>
		/// Stores the creation of an COUNT operator.
		/// </summary>
		public static readonly OPCode CreateCount = Create(Module.Service, 24);
		/// <summary>
		/// Stores the creation of an COUNT(*) operator.
		/// </summary>
		public static readonly OPCode CreateCountAll = Create(Module.Service, 25);
		#endregion

		#region Statement

		/// <summary>
		/// Stores the building of the statement.
		/// </summary>
		public static readonly OPCode Build = Create(Module.Statement, 1);
		/// <summary>
		/// Stores the building of the command.
		/// </summary>
		public static readonly OPCode BuildCommand = Create(Module.Statement, 2);
		/// <summary>
		/// Stores the cloning.
		/// </summary>
		public static readonly OPCode Clone = Create(Module.Statement, 3);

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
			/// Indicates no module.
			/// </summary>
			None = 0,

			/// <summary>
			/// Stores the <c>Object</c> module.
			/// </summary>
			Object = 1,
			/// <summary>
			/// Stores the <c>Service</c> module.
			/// </summary>
			Service = 2,
			/// <summary>
			/// Stores the <c>Statement</c> module.
			/// </summary>
			Statement = 3,

			#endregion
		}

		#endregion
	}

	#endregion
}
