/*
 * Temporary table filled from an extended mapped data object list. The base class creates the
 * table under a unique name. This class supplies the CREATE TABLE and primary key statements,
 * built from the table metadata, and a data reader over the list's data container for the bulk
 * copy.
 */
using System.Data;
using System.Data.SqlClient;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	#region internal sealed class MappedObjectListTempTable<T>

	internal sealed class MappedObjectListTempTable<T> : TempTableBase
		where T : IDataObject, Torderel.Irw.Kernel.IBaseObject, new()
	{
		#region field

		private readonly Torderel.Irw.Kernel.ExtendedMappedDataObjectList<T> source;

		#endregion

		#region Constructor

		internal MappedObjectListTempTable(
			Torderel.Irw.Kernel.Context context,
			SqlConnection connection,
			Torderel.Irw.Kernel.ExtendedMappedDataObjectList<T> source,
			ITableData metaData,
			string name,
			bool makeGlobal)
			: base(connection, name, makeGlobal)
		{
			// source
			this.Context = context;
			// Held until CopyData asks for a reader; no rows are read at construction.
			this.source = source;

			// table data
			this.TableData = new MappedObjectListTableData(Name, metaData);
		}

		#endregion

		#region methods

		protected override IDataReader GetDataReaderFromSource()
		{
			// The list is cast to DataObjectList to reach its DataContainer, whose reader supplies
			// the rows for SqlBulkCopy.
			return ((DataObjectList)source).DataContainer.CreateDataReader();
		}

		protected override bool CreatePrimaryKeySeparate
		{
			// Only tables with key segments get the separate ALTER TABLE step; with zero segments
			// the table gets no primary key.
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
			// Fills CREATE_INDEX with the table name, the key column list, and PK_TEMP_ plus the
			// name without '#' characters as the constraint.
			return string.Format(
				System.Globalization.CultureInfo.InvariantCulture,
				CREATE_INDEX,
				this.Name,
				GetPrimaryKeyStatement(TableData.PrimaryKeyFields),
				GetTemporaryConstraint(this.Name));
		}

		#endregion

		#region sub class 'MappedObjectListTableData'

		public sealed class MappedObjectListTableData : TableDataDecoratorBase
		{
			/// <summary>
			/// Receives Name after the base constructor has replaced it with the unique temp name,
			/// so the decorator carries that name.
			/// </summary>
			public MappedObjectListTableData(string name, ITableData metaData) : base(name, metaData) { }
		}

		#endregion

	} // class MappedObjectListTempTable<T>

	#endregion // internal sealed class MappedObjectListTempTable<T>
}
