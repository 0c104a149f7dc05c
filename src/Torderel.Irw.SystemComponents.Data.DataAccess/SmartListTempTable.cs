/*
 * Temporary table filled from a smart data object list. Like the mapped-list table, it builds its
 * CREATE TABLE and primary key statements from the table metadata. It streams rows through a
 * SmartEnumerableDataReader over the list, which needs the context and the table data.
 */
using System.Data;
using System.Data.SqlClient;

using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	#region internal sealed class SmartListTempTable<T>
	internal sealed class SmartListTempTable<T> : TempTableBase
		where T : SmartDataObject, new()
	{
		#region Fields
		readonly SmartDataObjectList<T> source;
		#endregion

		#region Constructor

		internal SmartListTempTable(
			Context context,
			SqlConnection connection,
			SmartDataObjectList<T> source,
			ITableData metaData,
			string name,
			bool makeGlobal)
			: base (connection, name, makeGlobal)
		{
			// sources
			this.source = source;
			// Needed by the reader created in GetDataReaderFromSource.
			this.Context = context;

			// table data
			this.TableData = new SmartListTableData(Name, metaData);
		}
		#endregion

		#region methods

		protected override IDataReader GetDataReaderFromSource()
		{
			// The reader enumerates source using the columns described by TableData; a new reader
			// is built on each call.
			return new SmartEnumerableDataReader<T>(Context, -1, TableData, source);
		}

		protected override bool CreatePrimaryKeySeparate
		{
			// A table with zero key segments skips the ALTER TABLE step and gets no primary key.
			get { return this.TableData.AnzPrimaryKeySegm > 0; }
		}

		protected override string GetCreateStatement()
		{
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				CREATE_TABLE,
				this.Name,
				GetFieldsStatement(TableData.Fields));
		}

		protected override string GetPrimaryKeyStatement()
		{
			// Uses the same template and constraint naming as the mapped-list table.
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				CREATE_INDEX,
				this.Name,
				GetPrimaryKeyStatement(TableData.PrimaryKeyFields),
				GetTemporaryConstraint(this.Name));
		}

		#endregion

		#region sub class 'SmartListTableData'

		public sealed class SmartListTableData : TableDataDecoratorBase
		{
			/// <summary>
			/// Name is already the unique temp name here, because the base constructor ran first.
			/// </summary>
			public SmartListTableData(string name, ITableData metaData) : base(name, metaData) { }
		}
		#endregion

	} // class SmartListTempTable<T>
	#endregion
}
