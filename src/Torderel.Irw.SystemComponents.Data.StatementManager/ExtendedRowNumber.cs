using System;
using System.Data.SqlClient;
using SortOrder = Torderel.Framework.Data.StatementManager.SortOrder;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Represents a row number based on a defined order by.
	/// </summary>
	/// <example>
	/// <code>
	/// // Create a select from customers table:
	/// ISelect select = this.SelectBuilder.BuildFrom (custTable);
	/// 
	/// // mandantennummer for partition by
	/// var mNr = custTable.BetriebsnummerMandantennummer.Mandantennummer;
	/// 
	/// // belegnummer for order by
	/// var beleg = custTable.BetriebsnummerMandantennummer.Geschaeftsjahresnummer
	/// 	.Mandantennummer.Buchungsartnummer.Monat.Belegfeld1;
	/// 
	/// // Finally we create the row number field, default alias would be "Belegfeld1Row", but we set it to "RowNumber"
	/// var select.Fields.Add (this.RankCreator.CreateRowNumber (mNr, OrderBy(beleg), "RowNumber"));
	/// </code>
	/// <para>Generates the following statement:</para>
	/// <code>
	/// SELECT MANDANTENNUMMER,
	/// 	ROW_NUMBER() OVER (PARTITION BY MANDANTENNUMMER ORDER BY BELEGFELD1) AS RowNumber
	/// FROM CUST_BU_PS_KU AS CUST
	/// </code>
	/// </example>
	[Serializable]
	public class ExtendedRowNumber : IExtendedRowNumber
	{
		private readonly ISqlStatementService statementService;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedRowNumber"/> class.
		/// </summary>
		/// <param name="statementService">The <see cref="ISqlStatementService"/> to use for later operations.</param>
		/// <param name="partitionBy">Specifies how to create the data partition. (may be <see langword="null"/>)</param>
		/// <param name="overOrderBy">Defines how the data within a partition is ordered.</param>
		/// <param name="alias">The alias of the row number. (may be <see langword="null"/>)</param>
		public ExtendedRowNumber(ISqlStatementService statementService, IFieldCollection partitionBy, ISortFieldCollection overOrderBy, string alias)
		{
			// Only the ORDER BY part is required, because the OVER clause always writes ORDER BY.
			// A null statementService is accepted here and only rejected later, when a method
			// needs it.
			Guard.ArgumentNotNull(overOrderBy, "overOrderBy");

			this.statementService = statementService;
			PartitionBy = partitionBy;
			OverOrderBy = overOrderBy;
			Alias = alias;
		}

		#region IExtendedRowNumber

		/// <summary>
		/// Gets the "PARTITION BY" part.
		/// </summary>
		public IFieldCollection PartitionBy
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the "ORDER BY" part.
		/// </summary>
		public ISortFieldCollection OverOrderBy
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the alias.
		/// </summary>
		public string Alias
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the internal field name to be used in ORDER BY clauses.
		/// </summary>
		/// <param name="sortOrder">The sort order for this element.</param>
		/// <returns>The current instance wrapped into an <see cref="ISortField"/>.</returns>
		public ISortField AsSortField(SortOrder sortOrder)
		{
			// The service is checked when it is used, because the constructor allows null.
			Guard.ArgumentNotNull(statementService, "statementService");
			return statementService.CreateSortField(this, sortOrder);
		}
		#endregion

		#region IForCompare Member

		/// <summary>
		/// Gets the internal name of the field. Used to compare items.
		/// </summary>
		public string OutputName
		{
			get
			{
				return Alias;
			}
		}

		/// <summary>
		/// Formats an internal field name to be used in compare clauses (ex. == HAVING) (?)
		/// </summary>
		/// <param name="builder"><see cref="IStatementBuilder"/> to build the table name.</param>
		/// <param name="suppressTableAlias"></param>
		public void ForCompare(IStatementBuilder builder, bool suppressTableAlias)
		{
			// When an alias is present, comparisons refer to the column alias and do not repeat
			// the window expression. Without one, the full expression is written, including no "
			// AS".
			if (!string.IsNullOrEmpty(Alias))
			{
				builder.Append(Alias);
				return;
			}

			BuildSqlStatement(builder);
		}

		#endregion

		#region ISqlStatementBuilder-Elemente

		/// <summary>
		/// Baut einen SQL-Code für das Feld innerhalb einer Prozedur zusammen.
		/// </summary>
		/// <param name="commandParameters">Parameter</param>
		/// <returns></returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			Guard.ArgumentNotNull(statementService, "statementService");
			var sb = statementService.CreateStandardStatementBuilder(WhatToBuild.BuildParameterizedSql, commandParameters, false);
			BuildSqlStatement(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Baut einen SQL-Code für das Feld als String zusammen.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			// The output looks like "ROW_NUMBER() OVER ( PARTITION BY A ORDER BY B) AS R". The
			// extra space after "(" does not matter to SQL. When PartitionBy is null, only "ORDER
			// BY" appears inside the parentheses.
			builder.Append("ROW_NUMBER() OVER (");
			if (PartitionBy != null)
			{
				builder.Append(" PARTITION BY ");
				builder.Append(PartitionBy);
			}
			builder.Append(" ORDER BY ");
			builder.Append(OverOrderBy);
			builder.Append(")");

			// A null or empty alias leaves out " AS", and the column then has no name in the
			// result.
			if (!string.IsNullOrEmpty(Alias))
			{
				builder.Append(" AS ");
				builder.Append(Alias);
			}
		}

		/// <summary>
		/// Baut einen SQL-Code für das Feld als String zusammen.
		/// </summary>
		/// <returns>Der SQL-Code als String.</returns>
		public string BuildSqlStatement()
		{
			Guard.ArgumentNotNull(statementService, "statementService");
			var sb = statementService.CreateStandardStatementBuilder(WhatToBuild.BuildSqlString,null, false);
			BuildSqlStatement(sb);
			return sb.ToString();
		}
		#endregion

		#region Clone

		/// <summary>
		/// Clones the current instance.
		/// </summary>
		/// <returns>A new instance being an exact copy of this one.</returns>
		public IExtendedRowNumber Clone()
		{
			// Both collections are copied so that the clone does not share them. The alias string
			// and the service are shared.
			return new ExtendedRowNumber(statementService, 
				PartitionBy != null ? PartitionBy.Clone() : null,
				OverOrderBy.Clone(),
				Alias);
		}

		IForSelect IForSelect.Clone()
		{
			return Clone();
		}

		IRowNumber IRowNumber.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
		
		#endregion

		#region IXmlSerializable Member

		/// <summary>
		/// Not supported!
		/// </summary>
		/// <returns>null</returns>
		public XmlSchema GetSchema()
		{
			// Die nachfolgende Methode ist bewusst leer, da sie aber von IXmlSerializabel implementiert werden muss
			// ist die Ruckgabe des Wertes null => GetSchema () gibt immer null zurück.
			// Die Methode sollte derzeit auch nicht aufgerufen werden.
			return null;
		}

		/// <summary>
		/// Reading from XML is not supported.
		/// </summary>
		/// <param name="reader">The instance to read from.</param>
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Writing to XML is not supported.
		/// </summary>
		/// <param name="writer">The instance to write to.</param>
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
