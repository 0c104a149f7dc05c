/*
 * Base for temporary tables created on a SQL Server connection and filled by bulk copy. The
 * constructor fixes a unique table name and notes whether the connection was already open.
 * CreateTable opens the connection if needed, runs the subclass's CREATE TABLE and optional
 * primary key statement; CopyData then streams the subclass's reader into the table inside a
 * transaction, and Dispose drops the table. Static helpers turn field metadata into the column and
 * key lists used by the subclasses' statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using System.Text;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
	#region internal abstract class TempTableBase

	internal abstract class TempTableBase : Torderel.Irw.SystemComponents.Data.Interface.ITempTable, IDisposable, ITraceable
	{
		#region constants

		/// <summary>
		///( 0 [Name]
		///, 1 [field_statement]
		/// )
		/// </summary>
		protected const string CREATE_TABLE = "CREATE TABLE [{0}] ({1}\n) ON [PRIMARY]";

		/// <summary>
		///( 0 [Name]
		///, 1 [primary_key_statement]
		///, 2 [constraint_name]
		/// )
		/// </summary>
		protected const string CREATE_INDEX = "ALTER TABLE [{0}]\nADD CONSTRAINT {2}\nPRIMARY KEY CLUSTERED ({1}\n) ON [PRIMARY]";

		/// <summary>
		///( 0 [Name]
		/// )
		/// </summary>
		protected const string DROP_TABLE = "DROP TABLE [{0}]";

		/// <summary>
		/// Appended to every Char, NChar, VarChar and NVarChar column, so text columns do not
		/// depend on the server's default collation.
		/// </summary>
		protected const string DEFAULT_COLLATION = "Latin1_General_CI_AS";
		/// <summary>
		/// Fixed precision for every Decimal column; only the scale comes from the field.
		/// </summary>
		protected const int DEFAULT_NUMERIC_LENGTH = 18;
		
		#endregion

		#region field

		/// <summary>
		/// If the connection was not already open, CreateTable opens it and Dispose disposes it.
		/// </summary>
		private readonly bool connectionWasOpen;
		
		private bool disposed = false;

		private readonly TraceObject self;

		#endregion

		#region Stubs

		#region methods

		protected abstract IDataReader GetDataReaderFromSource();
		protected abstract string GetCreateStatement();
		protected abstract string GetPrimaryKeyStatement();

		#endregion
		
		#region properties

		protected abstract bool CreatePrimaryKeySeparate { get; }

		#endregion

		#endregion Stubs

		#region Constructor

		protected TempTableBase(SqlConnection connection, String name, bool makeGlobal)
		{
			// data members
			Connection = connection;
			connectionWasOpen = Connection.State == ConnectionState.Open;
			// The requested name becomes a unique one, and that Name is used in every statement
			// and by the subclasses' table data.
			this.Name = UniqueTempNameBuilder.CreateUniqueName(name, makeGlobal);
			IsGlobal = makeGlobal;

			// tracing
			self = Traceable.CreateChild(Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.Register(connection),
				DataAccessOPCodes.Object.TempTable, this.Name);
			// State bit 0 records whether the table is global.
			self.SetStateBit(0, makeGlobal);
			self.Open();
		}

		#endregion

		#region properties

		#region public properties

		/// <summary>
		/// The name of the temporary table.
		/// </summary>
		public string Name { get; private set; }

		public bool IsGlobal { get; private set; }

		public int RowCount { get; private set; }

		#endregion

		#region internal properties

		internal SqlConnection Connection { get; private set; }

		protected Torderel.Irw.Kernel.Context Context { get; set; }

		public ITableData TableData { get; protected set; }

		#endregion
		#endregion

		#region methods

		#region private

		/// <summary>
		/// DropTable errors are swallowed so the connection is still unregistered and, if owned,
		/// disposed. DropTable throws when the connection is not open, for example when CreateTable
		/// never ran on a connection that was closed.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposed)
				return;
			if (!disposing)
				return;

			try
			{
				DropTable();
			}
			catch
			{
				// ignore any error
			}
			Torderel.Irw.SystemComponents.Data.Interface.ObjectRegistry.UnRegister(this.Connection);
			if (!connectionWasOpen)
				this.Connection.Dispose();
			self.Close();
			disposed = true;
		}

		/// <summary>
		/// Creates the statement that drops the temporary table.
		/// </summary>
		/// <returns></returns>
		private string GetDropStatement()
		{
			return string.Format(CultureInfo.InvariantCulture, DROP_TABLE,
				Name);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		#region ITraceable Members

		TraceObject ITraceable.TraceObject
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region internal

		internal void CreateTable()
		{
			// This is the only place that opens the connection, so CreateTable must run before
			// CopyData and DropTable, which require it open.
			if (!connectionWasOpen)
				Connection.Open();

			using (SimpleTraceScope scope = Traceable.SimpleScope(this,
					DataAccessOPCodes.TemporaryTable.CreateTable, this.Name))
			{
				using (SqlCommand cmd = new SqlCommand(
					GetCreateStatement(), Connection))
				{
					cmd.ExecuteNonQuery();

					// create primary key separately, if requested
					if (CreatePrimaryKeySeparate)
					{
						// The same command is reused with the ALTER TABLE text, adding the
						// clustered key once the columns exist.
						cmd.CommandText = GetPrimaryKeyStatement();
						cmd.ExecuteNonQuery();
					}

					scope.Done();
				}
			}

			// Confirms the connection is still open, so CopyData can follow.
			AssertOpenConnection(Connection);
		}

		internal void CopyData()
		{
			AssertOpenConnection(Connection);

			using (SimpleTraceScope scope = Traceable.SimpleScope(this,
					DataAccessOPCodes.TemporaryTable.CopyData, this.Name))
			{
				// The rows are committed only after WriteToServer returns. If it throws, disposing
				// the uncommitted transaction rolls the rows back.
				using (SqlTransaction tx = Connection.BeginTransaction())
				{
					using (IDataReader reader = GetDataReaderFromSource())
					{
						using (SqlBulkCopy bulkCopy = new SqlBulkCopy(Connection,
							System.Data.SqlClient.SqlBulkCopyOptions.Default, tx))
						{
							// BatchSize 0 sends all rows as one batch, and BulkCopyTimeout 0
							// removes the time limit.
							bulkCopy.BatchSize = 0;
							bulkCopy.BulkCopyTimeout = 0;
							bulkCopy.DestinationTableName = this.Name;
							bulkCopy.WriteToServer(reader);

							tx.Commit();

							// log the number of copied record
							RowCount = reader.RecordsAffected;
							scope.SetIntVal0(RowCount);
							scope.Done();
						}
					}
				}
			}
			AssertOpenConnection(Connection);
		}

		internal void DropTable()
		{
			AssertOpenConnection(Connection);

			using (SimpleTraceScope scope = Traceable.SimpleScope(this,
					DataAccessOPCodes.TemporaryTable.DropTable, this.Name))
			{
				using (SqlCommand cmd = new SqlCommand(GetDropStatement(), Connection))
				{
					cmd.ExecuteNonQuery();
					scope.Done();
				}
			}
		}

		#endregion

		#region protected

		/// <summary>
		/// Creates the SQL definition of a single field.
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		protected static string GetFieldStatement(IFieldData field)
		{
			// create field statement
			StringBuilder sb = new StringBuilder();
			// Example: a non-nullable NVarChar field Code of length 20 gives Code NVarChar(20)
			// COLLATE Latin1_General_CI_AS NOT NULL, with the type written by its enum name.
			sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}",
				field.Name,
				field.SQLDbType);

			// create SQL field definition
			switch (field.SQLDbType)
			{
				// no modifyer
				case SqlDbType.BigInt:
				case SqlDbType.Bit:
				case SqlDbType.DateTime:
				case SqlDbType.Image:
				case SqlDbType.Int:
				case SqlDbType.Money:
				case SqlDbType.NText:
				case SqlDbType.Real:
				case SqlDbType.SmallDateTime:
				case SqlDbType.SmallInt:
				case SqlDbType.SmallMoney:
				case SqlDbType.Text:
				case SqlDbType.Timestamp:
				case SqlDbType.TinyInt:
				case SqlDbType.UniqueIdentifier:
				case SqlDbType.Variant:
				case SqlDbType.Xml:
					break;
				// length
				case SqlDbType.Binary:
				// Binary, Float and VarBinary take FieldLength as their single argument.
				case SqlDbType.Float:
				case SqlDbType.VarBinary:
					sb.AppendFormat(CultureInfo.InvariantCulture, "({0})", field.FieldLength);	
					break;
				// collate
				case SqlDbType.Char:
				case SqlDbType.NChar:
				case SqlDbType.NVarChar:
				case SqlDbType.VarChar:
					sb.AppendFormat(CultureInfo.InvariantCulture, "({0}) COLLATE {1}",
						field.FieldLength, DEFAULT_COLLATION);	
					break;
				// decimals
				case SqlDbType.Decimal: 
					// For example, a NumericScale of 2 gives Decimal(18,2).
					sb.AppendFormat(CultureInfo.InvariantCulture, "({0},{1})",
						DEFAULT_NUMERIC_LENGTH, field.NumericScale);
					break;
				// Other types, such as Date, Time or Structured, throw NotSupportedException, and
				// no CREATE TABLE text is built.
				default:
					throw new NotSupportedException("SqlDbType not supported " + field.SQLDbType);
			}

			// NOT NULL option
			if (!field.IsNullable)
				sb.Append(" NOT");
			// Nullable fields end with NULL, others with NOT NULL.
			sb.Append(" NULL");

			return sb.ToString();
		}

		/// <summary>
		/// Creates a string from fields to create the temporary table.
		/// </summary>
		/// <param name="fields"></param>
		/// <returns></returns>
		protected static string GetFieldsStatement(IEnumerable<IFieldData> fields)
		{
			// fields only
			StringBuilder sb = new StringBuilder();
			// Each persisted field adds a newline, its definition and a comma, so fields A Int and
			// B Bit give \nA Int NOT NULL,\nB Bit NULL once the trailing comma is cut. With no
			// persisted fields the length is 0, and ToString(0, -1) throws
			// ArgumentOutOfRangeException.
			foreach (IFieldData field in fields)
			{
				if (field.IsTransient) // not saved in database
					continue;
				sb.Append("\n");
				sb.Append(GetFieldStatement(field));
				sb.Append(',');
			}
			// remove last comma
			return sb.ToString(0, sb.Length - 1);
		}

		/// <summary>
		/// Creates a string from the primary key fields to create the primary key of the temporary table.
		/// </summary>
		/// <param name="pkFields"></param>
		/// <returns></returns>
		protected static string GetPrimaryKeyStatement(IEnumerable<IFieldData> pkFields)
		{
			StringBuilder sb = new StringBuilder();
			// Transient key fields are skipped and descending ones get DESC, so keys Id and Date
			// (descending) give \nId,\nDate DESC.
			foreach (IFieldData field in pkFields)
			{
				if (field.IsTransient) // not saved in database
					continue;
				sb.Append("\n");
				sb.Append(field.Name);
				if (!field.Ascending)
					sb.Append(" DESC");
				sb.Append(',');
			}
			// remove last comma
			return sb.ToString(0, sb.Length - 1);
		}

		protected static string GetTemporaryConstraint(string name)
		{
			// Every '#' is stripped for the unbracketed constraint name, so both #Tmp1 and ##Tmp1
			// give PK_TEMP_Tmp1.
			return "PK_TEMP_" + name.Replace("#", "");
		}

		#endregion

		#region protected

		protected void AssertOpenConnection(SqlConnection conn)
		{
			// Called around each table step; throws an InvalidOperationException, traced against
			// this table, whenever the state is anything but Open.
			if (conn.State != ConnectionState.Open)
			{
				throw Traceable.Error(this, new InvalidOperationException("connection closed"));
			}
		}

		#endregion
		#endregion
	}
	#endregion

}
