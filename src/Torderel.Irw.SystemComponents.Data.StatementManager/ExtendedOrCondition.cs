using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Bildet ein oder verknüpftes Vergleichselement
	/// </summary>
	/// <example>
	/// <code>
	/// 		  ConditionCollection coll = this.CreateFilter ();
	///       coll.Compare(this.CreateDataSourceProperty(DemoDbInfo, (int)CustomersBuchungsstapelT.Property.Mandantennummer),
	///								1234, CompareType.Equal).Or.Compare(this.CreateDataSourceProperty(DemoDbInfo, (int)CustomersBuchungsstapelT.Property.Mandantennummer),
	///								2234, CompareType.Equal);
	/// </code>
	/// </example>
	/// 	<lucene>
	///     <id>Class;Torderel.Framework.Data.StatementManager;ComparisonOperators</id>
	///   </lucene>
	[Serializable]
	[IrwTypeCatalogEntry(typeof(IExtendedOrCondition))]
	public class ExtendedOrCondition : IExtendedOrCondition, ISqlStatementBuilderWithSuppression, IXmlSerializable, IHasInnerTables
	{
		/// <summary>
		/// Every member forwards to innerCondition. The service is only used to build fields and
		/// clone helpers.
		/// </summary>
		private IExtendedSqlStatementService statementService;
		private IOrCondition innerCondition;

		/// <summary>
		/// The base condition is kept and not copied. Changes made through this wrapper therefore
		/// also appear on the object that was passed in.
		/// </summary>
		internal ExtendedOrCondition(IExtendedSqlStatementService statementService, IOrCondition baseCondition)
		{
			this.statementService = statementService;
			innerCondition = baseCondition;
		}

		/// <summary>
		/// Mit dieser weiteren Methode lässt sich ein Vergleich von zwei Feldern mit einer dB-Info/Klassen-Kombination erzeugen.
		/// </summary>
		/// <param name="dbInfo">Der dbInfo zu der die angegebenen Klassen gehören müssen.</param>
		/// <param name="typeName1">Name der Klasse der das erste zu vergleichende Feld beinhaltet</param>
		/// <param name="property1">Das erste zu vergleichende Feld</param>
		/// <param name="typeName2">Name der Klasse der das zweite zu vergleichende Feld beinhaltet</param>
		/// <param name="property2">Das zweite zu vergleichende Feld</param>
		/// <param name="compareType">Vergleichstyp</param>
		/// <returns>Neue CompareElement-Instanz</returns>
		/// <seealso cref="CompareType"/>
		public ICompareElement Compare(IDatabaseInfo dbInfo, string typeName1, string property1, string typeName2, string property2, CompareType compareType)
		{
			// The names are checked here, but dbInfo is not. A null dbInfo goes on to
			// CreateExtendedField as it is.
			Guard.ArgumentNotNullOrEmptyString(typeName1, "typeName1");
			Guard.ArgumentNotNullOrEmptyString(property1, "property1");
			Guard.ArgumentNotNullOrEmptyString(typeName2, "typeName2");
			Guard.ArgumentNotNullOrEmptyString(property2, "property2");
			Guard.ArgumentNotNull(compareType, "compareType");

			IExtendedField field1 = statementService.CreateExtendedField(dbInfo, typeName1, property1);
			IExtendedField field2 = statementService.CreateExtendedField(dbInfo, typeName2, property2);
			// This goes through the general Compare(object, object, CompareType) overload, so a
			// comparison between two fields and a comparison against a value share one path.
			return Compare(field1, field2, compareType);
		}

		/// <summary>
		/// Mit dieser weiteren Methode lässt sich ein Vergleich eines Feldes mit einer dB-Info/Klassen-Kombination mit einem Wert erzeugen.
		/// </summary>
		/// <param name="dbInfo">Der dbInfo zu der die angegebenen Klassen gehören müssen.</param>
		/// <param name="typeName">Name der Klasse der das zu vergleichende Feld beinhaltet</param>
		/// <param name="property">Das zu vergleichende Feld</param>
		/// <param name="value">Wert, mit dem verglichen wird</param>
		/// <param name="compareType">Vergleichstyp</param>
		/// <returns>Neue CompareElement-Instanz</returns>
		/// <seealso cref="CompareType"/>
		public ICompareElement Compare(IDatabaseInfo dbInfo, string typeName, string property, object value, CompareType compareType)
		{
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
			Guard.ArgumentNotNullOrEmptyString(property, "property");
			// A null value is rejected here, so this overload cannot express a comparison against
			// NULL.
			Guard.ArgumentNotNull(value, "value");
			Guard.ArgumentNotNull(compareType, "compareType");

			IExtendedField field = statementService.CreateExtendedField(dbInfo, typeName, property);
			return Compare(field, value, compareType);
		}
		#region IExtendedOrCondition Member

		/// <summary>
		/// Clones the current instance.
		/// </summary>
		/// <returns>An exact copy of the current instance.</returns>
		public IExtendedOrCondition Clone()
		{
			// Each top-level clone gets its own fresh helper.
			return Clone((ICloneHelper)statementService.CreateDataSourceCloneHelper());
		}

		/// <summary>
		/// Clones the current instance using the specified clone helper.
		/// </summary>
		/// <param name="cloneHelper">An instance of the <see cref="ICloneHelper"/> interface used to resolve all references.</param>
		/// <returns>An exact copy of the current instance.</returns>
		public IExtendedOrCondition Clone(ICloneHelper cloneHelper)
		{
			return new ExtendedOrCondition(statementService, cloneHelper.Clone(innerCondition));
		}

		object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
		{
            // The cast assumes the helper also implements ICloneHelper. Any other helper throws
            // InvalidCastException.
            return Clone((ICloneHelper)cloneHelper);
		}

		IOrCondition IOrCondition.Clone()
		{
			return Clone();
		}

		ICondition ICondition.Clone()
		{
			return Clone();
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion

		#region IOrCondition implementation
		/// <summary>
		/// Fügt ein IConditionElement zu diesem IOrCondition hinzu
		/// </summary>
		/// <param name="compareElement">Das zu addierende IConditionElement</param>
		/// <example>
		/// <code>
		/// ConditionCollection coll = CreateFilter ();
		/// coll.Compare (this.CreateDataSourceProperty (DemoDbInfo, (int) CustomersBuchungsstapelT.Property.Mandantennummer), 1234, CompareType.Equal).
		///   And.Add (CreateOrConditionWith (CreateDataSourceProperty (DemoDbInfo, (int) CustomersBuchungsstapelT.Property.Belegfeld1), "abc", CompareType.Equal));
		/// </code>
		/// </example>
		public void Add(ICompareElement compareElement)
		{
			innerCondition.Add(compareElement);
		}

		/// <summary>
		/// Fügt eine ICondition zu diesem IOrCondition hinzu
		/// </summary>
		/// <param name="condition">Die zu addierende ICondition</param>
		public void Add(ICondition condition)
		{
			innerCondition.Add(condition);
		}

		/// <summary>
		/// Vergleicht feld1 mit feld2 unter dem angegebenen <see cref="CompareType">Vergleichmodus.</see> 
		/// </summary>
		/// <param name="field1">Das erste zu vergleichende <see cref="IField">Feld</see></param>
		/// <param name="field2">Das zweite zu vergleichende <see cref="IField">Feld</see></param>
		/// <param name="compareType">Der <see cref="CompareType">Vergleichsmodus</see></param>
		/// <example>
		/// <code>
		/// ConditionCollection coll = CreateFilter ();
		/// // Führe einen Vergleich zwischen der Mandantennummer und einem festen Wert von "123" durch:
		/// coll.Compare (CreateDataSourceProperty (DemoDbInfo, (int) CustomersBuchungsstapelT.Property.Mandantennummer),
		///   123, CompareType.Equal);
		/// // Führe einen Vergleich zwischen zwei Feldern im Bezug zu zwei Verschiedenen <see cref="IDataSource"/> im Bezug aufeinander.
		/// coll.Compare (CreateDataSourceProperty (DemoDbInfo, (int) CustomersBuchungsstapelT.Property.Monat),
		///   CreateDataSourceProperty (DemoDbInfo, (int) CustomersBuchungsstapelT.Property.Jahr), CompareType.Equal);
		/// </code>
		/// Als ANSI-SQL-2-Code entspricht das folgender Where-Clause:
		/// <code>
		/// WHERE MANDANTENNUMMER=123
		/// 	OR (BUCHUNGSSTAPEL.MONAT=BUCHUNGSSTAPEL.JAHR)
		/// </code>
		/// <para>
		/// <b>HINWEIS: Diese Methode ersetzt die beiden Methoden </b> 
		/// <b>sowohl <c>Compare(IExtendedField field, DatePart datePart, String value, CompareType compareType)</c> </b>
		/// <b>als auch <c>Compare(IExtendedField field, String value, CompareType compareType)</c></b>
		/// <b>Die alten Methodenrümpfe bleiben aus Gründen der Abwärtskompatibilität erhalten. </b> 
		/// </para>
		/// </example>
		/// <returns>Returns a <see cref="ICompareElement">compare element</see> as a result.</returns>
		/// <seealso cref="IConditionCollection.Compare(object, object, CompareType)">Erzeugt einen Vergleich innerhalb einer Vergleichssammlung.</seealso>
		public ICompareElement Compare(object field1, object field2, CompareType compareType)
		{
			return innerCondition.Compare(field1, field2, compareType);
		}

		/// <summary>
		/// Baut eine parametrisierte SQL-where-Klausel zusammen.
		/// </summary>
		/// <param name="commandParameters">die Parameter-Collection</param>
		/// <param name="suppressTableAlias">gibt an, ob der Tabellenalias unterdrückt werden soll oder nicht.</param>
		/// <returns>String</returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
		{
			return innerCondition.BuildSqlCommand(commandParameters, suppressTableAlias);
		}

		/// <summary>
		/// Ersetzt alle Row-Filter-Angaben eines Vergleichs gegen das gefüllte IRowFilter-Objekt.
		/// </summary>
		/// <param name="suppressTableAlias">gibt an, ob der Tabellenalias unterdrückt werden soll oder nicht.</param>
		/// <returns>SqlCode</returns>
		/// <exception cref="InvalidOperationException"><paramref name="suppressTableAlias">suppressTableAlias</paramref> is <see langword="true"/>, but the sql statement does not afford the removal of the tablealias because a table emerges twice.</exception>
		public string BuildSqlStatement(bool suppressTableAlias)
		{
			return innerCondition.BuildSqlStatement(suppressTableAlias);
		}

		/// <summary>
		/// Gets the number of <see cref="ICondition">conditions</see> which build a whole filter statement.
		/// </summary>
		public int Count
		{
			get { return innerCondition.Count; }
		}

		/// <summary>
		/// Holds all <see cref="ITable">tables</see> used within conditions.
		/// </summary>
		public IList<ITable> InnerTables
		{
			get { return innerCondition.InnerTables; }
		}

		/// <summary>
		/// Exposes access to all <see cref="ICondition">conditions</see> within this instance.
		/// </summary>
		/// <param name="index">The index of the condition.</param>
		/// <returns>An instance of a type implementing <see cref="ICondition"/>.</returns>
		public ICondition this[int index]
		{
			get { return innerCondition[index]; }
		}
		#endregion

		#region ISqlStatementBuilderWithSuppression Member

		/// <summary>
		/// Baut einen SQL-Code zusammen.
		/// </summary>
		/// <param name="builder">Der Builder, in dem das korrekte SQL-Statement erzeugt wird.</param>
		/// <param name="suppressTableAlias">gibt an, ob der Tabellenalias unterdrückt werden soll oder nicht.</param>
		public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
		{
			innerCondition.BuildSqlStatement(builder, suppressTableAlias);
		}

		#endregion

		#region ISqlStatementBuilder-Elemente

		/// <summary>
		/// SqlCode ohne Anpassungen nach außen geben (Builder erzeugen und BuildSqlStatement aufrufen)
		/// </summary>
		/// <param name="builder"></param>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			innerCondition.BuildSqlStatement(builder);
		}

		/// <summary>
		/// Baut einen SQL-Code für die Where-Klausel innerhalb einer Prozedur zusammen.
		/// </summary>
		/// <param name="commandParameters">Parameter</param>
		/// <returns></returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			return innerCondition.BuildSqlCommand(commandParameters);
		}

		/// <summary>
		/// Baut einen SQL-Code für die Where-Klausel als String zusammen.
		/// </summary>
		/// <returns></returns>
		public string BuildSqlStatement()
		{
			return innerCondition.BuildSqlStatement();
		}
		#endregion

		#region IXmlSerializable Member

		/// <summary>
		/// Wird nicht unterstützt!
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Holt die Bedingung aus einer XmlReader-Instanz.
		/// </summary>
		/// <param name="reader">QuellXml-Datei.</param>
		public void ReadXml(XmlReader reader)
		{
			innerCondition.ReadXml(reader);
		}

		/// <summary>
		/// Schreibt die Bedingung in eine XmlWriter-Instanz.
		/// </summary>
		/// <param name="writer">ZielXml-Datei.</param>
		public void WriteXml(XmlWriter writer)
		{
			innerCondition.WriteXml(writer);
		}

		#endregion
	}
}
