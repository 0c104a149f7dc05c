#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface für die erweiterten SqlStatementServicen.
	///
	/// Interface for the extended sqlstatement services
	/// </summary>
	public interface IExtendedSqlStatementService : ISqlStatementService
	{
		/// <summary>
		/// Erstellt ein neues erweitertes Select-Statement.
		///
		/// Creates a new extended select statement
		/// </summary>
		IExtendedSelectStatement CreateExtendedSelectStatement();

		/// <summary>
		/// Erstellt ein erweitertes Select-Statement mit dem Basis-Objekt.
		///
		/// Creates an extended select statement with the base object
		/// </summary>
		/// <param name="statement">
		/// Basis-Objekt.
		///
		/// base object.
		/// </param>
		/// <returns>
		/// Erstelltes Select-Statement.
		///
		/// Created select statement
		/// </returns>
		IExtendedSelectStatement CreateExtendedSelectStatement(ISelectStatement statement);

		/// <summary>
		/// Erstellt ein komplettes Select-Statement.
		///
		/// Creates a complete select statement.
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <returns>
		/// Erstelltes komplettes Select-Statement.
		///
		/// Created complete select statement
		/// </returns>
		IExtendedSelectStatement CreateCompleteExtendedSelectStatement(IDatabaseInfo dbInfo, string typeName);

		/// <summary>
		/// Erstellt ein komplettes Select-Statement.
		///
		/// Creates a complete select statement.
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="useBracketedFields">True, um um den Feldnamen Brackets zu erzeugen. </param>
		/// <returns>
		/// Erstellte komplettes Select-Statement
		///
		/// Created complete select statement
		/// </returns>
		IExtendedSelectStatement CreateCompleteExtendedSelectStatement(IDatabaseInfo dbInfo, string typeName, bool useBracketedFields);

		/// <summary>
		/// /// Erstellt ein unsortiertes erweitertes Union für Torderel.Framework.Data.Statement. Unsortiert bedeutet dass kein [ORDER BY] am Ende des Statements gesetzt wird.
		/// Eigentlich nur für die Verwendung von Derived Tables vorgesehen.
		/// </summary>
		IExtendedUnion CreateExtendedUnion();

		/// <summary>
		/// Erstellt eine Datenquelle anhand eines Metadatenobjektes.
		///
		/// Creates a data source using a metadata object
		/// </summary>
		/// <param name="typeName">
		/// Typname.
		///
		/// Type name.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Datenquelle.
		///
		/// Data source.
		/// </returns>
		[SuppressMessage("Microsoft.Naming",
			"CA1702:CompoundWordsShouldBeCasedCorrectly",
			MessageId = "MetaData")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedDataSource CreateDataSourceFromMetaData(IDatabaseInfo dbInfo,
			string typeName, string alias);

		/// <summary>
		/// Erstellt eine Datenquelle.
		///
		/// Creates a data source
		/// </summary>
		/// <param name="typeName">
		/// Typname.
		///
		/// Type name.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Datenquelle.
		///
		/// Data source.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedDataSource CreateExtendedDataSource(
		IDatabaseInfo dbInfo, string typeName, string alias);

		/// <summary>
		/// Erstellt eine Datenquelle.
		///
		/// Creates a data source
		/// </summary>
		/// <returns>
		/// Datenquelle.
		///
		/// Data source.
		/// </returns>
		IExtendedDataSource CreateExtendedDataSource(ITempTable tempTable);

		/// <summary>
		/// IExtendedJoin Interface.
		///
		/// IExtended Join Interface.
		/// </summary>
		IExtendedJoin CreateExtendedJoin(
		  JoinType joinType,
		  IDataSource source1,
		  IDataSource source2);

		/// <summary>
		/// IExtendedJoin Interface.
		///
		/// IExtended Join Interface.
		/// </summary>
		IExtendedJoin CreateExtendedJoin(
		  IDatabaseInfo dbInfo,
		  JoinType joinType,
		  string typeName1,
		  string alias1,
		  string typeName2,
		  string alias2);

		/// <summary>
		/// Erstellt die erweiterte Funktionsdatenquelle anhand des angegebenen Funktionsnamen.
		///
		/// Create the extended function data source by a specified function name
		/// </summary>
		/// <param name="functionName">
		/// Name der Funktion.
		///
		/// Name of the function
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Erweiterte Funktionsdatenquelle.
		///
		/// Extended function data source
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedFunctionSource CreateExtendedFunctionSource(string functionName, string alias);

		/// <summary>
		/// Erstellt die erweiterte Funktionsdatenquelle anhand des angegebenen Besitzers und des Funktionsnamen.
		///
		/// Create the extended function data source by a specified owner and function name.
		/// </summary>
		/// <param name="owner">
		/// Besitzer der Funktion, oder leer.
		///
		/// Owner of the function or empty.
		/// </param>
		/// <param name="functionName">
		/// Name der Funktion.
		///
		/// Name of the function
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Erweiterte Funktionsdatenquelle.
		///
		/// Extended function data source.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedFunctionSource CreateExtendedFunctionSource(string owner, string functionName, string alias);

		/// <summary>
		/// Erstellt ein erweitertes Apply.
		///
		/// Creates an extended apply
		/// </summary>
		/// <param name="mainSource">
		/// Datenquelle, auf der der Apply zugreift.
		///
		/// Data source on which the Apply is instantiated
		/// </param>
		/// <param name="applySource">
		/// Datenquelle für den Apply.
		///
		/// Data source how Apply works
		/// </param>
		/// <returns>
		/// Erstelltes Apply.
		///
		/// Created apply
		/// </returns>
		IApply CreateApply(
		  string applyType, IDataSource mainSource, IDataSource applySource);

		/// <summary>
		/// Erstellt ein Feld eine Datenquelle, einem SQL Ausdruck als Feld (Projektion) mit dem angegebenen Alias.
		///
		/// Create a field with a data source, a sql statement as field (projection) with the specified alias.
		/// </summary>
		/// <param name="dataSource">
		/// Datenquelle.
		///
		/// Data source
		/// </param>
		/// <param name="sqlField">
		/// SQL-Ausdruck der als Feld dient.
		///
		/// Sql statement which is used as the field
		/// </param>
		/// <param name="alias">
		/// n Alias.
		///
		/// Alias
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		IField CreateField(IDataSource dataSource, string sqlField, string alias, bool useBrackets);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes.
		///
		/// Create an extended field using an attribute
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes.
		///
		/// Create an extended field using an attribute
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, bool useBrackets);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes mit Alias.
		///
		/// Create an extended field using an attribute with alias
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, string alias);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes mit Alias.
		///
		/// Create an extended field using an attribute with alias
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, string alias, bool useBrackets);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes.
		///
		/// Create an extended field using an attribute
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes.
		///
		/// Create an extended field using an attribute with simple, typesave call format
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, int property, bool useBrackets);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes mit Alias.
		///
		/// Create an extended field using an attribute with alias
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias);

		/// <summary>
		/// Erstellt ein erweitertes Feld anhand eines Attributes mit Alias.
		///
		/// Create an extended field using an attribute with alias
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias.
		///
		/// Alias.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		/// <returns>
		/// Erstelltes Feld.
		///
		/// Created field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedField CreateExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias, bool useBrackets);

		/// <summary>
		/// Erstellt eine erweiterte Feldliste.
		///
		/// Create an extended field list.
		/// </summary>
		IExtendedFieldCollection CreateExtendedFieldCollection();

		/// <summary>
		/// Creates an extended field collection with primary keys.
		/// </summary>
		/// <param name="typeName">
		/// Typenname.
		///
		/// Type name.
		/// </param>
		/// <returns>
		/// Feldliste.
		///
		/// Field list.
		/// </returns>
		IExtendedFieldCollection CreatePrimaryKeyFieldCollection(IDatabaseInfo dbInfo, string typeName);

		/// <summary>
		/// Erstellt einen erweiterten Sort der nach Propertyliste auf- bzw. absteigend sortiert.
		///
		/// Create an extended sort field which could sort ascending or descending with a property list.
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="sortOrder">
		/// Sortierung auf- bzw. absteigend.
		///
		/// Order ascending or descending.
		/// </param>
		/// <returns>
		/// Erstellter Sortierer.
		///
		/// Created sorter.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		ISortField CreateExtendedSortField(IDatabaseInfo dbInfo, string typeName, string property, SortOrder sortOrder);

		/// <summary>
		/// Erstellt einen erweiterten Sort, der aufsteigend sortiert.
		///
		/// Create an extended sort field which could sort ascending or descending with a property list.
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="sortOrder">
		/// Sortierung auf- bzw. absteigend.
		///
		/// Order ascending or descending.
		/// </param>
		/// <returns>
		/// Erstellter Sortierer.
		///
		/// Created sorter.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		ISortField CreateExtendedSortField(IDatabaseInfo dbInfo, string typeName, int property, SortOrder sortOrder);

		/// <summary>
		/// Gibt den Basiswert eines Feldes bzw. des Feldtypes zurück, wenn einer gesetzt wurde.
		///
		/// Return a default value of a field or the type of the field if a value is set
		/// </summary>
		IForSelect CreateDefaultValueField(IFieldData fld);

		/// <summary>
		/// Synchronisiert die Attribute, Unterschiede werden unterdrückt, so dass mit ORG und KURZ gearbeitet werden kann.
		/// </summary>
		/// <param name="dbInfo">IDatabaseInfo - Zugriff auf Metadaten</param>
		/// <param name="refStatement">Statement zu dem Attribute abgeglichen werden sollen</param>
		/// <param name="typeName">Name der Struktur/Tabelle zu Typ der Selektierten Felder vergleichen</param>
		void SynchronizeSelectFieldsWithMetadata(IDatabaseInfo dbInfo, IExtendedSelectStatement refStatement, string typeName);

		/// <summary>
		/// Erzeugt ein erweitertes Summenaggregat eines Feldes anhand einer Propertyliste.
		///
		/// Create an extended summary aggregate of a field with a property list.
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IExtendedSum CreateExtendedSumAggregat(IDatabaseInfo dbInfo, string typeName, string property);

		/// <summary>
		/// Erstellt ein allgemeines Aggregat aus einer Funktion und einer dazugehörigen Argumentliste.
		///
		/// Create a general aggregate from a function and an assigned argument list.
		/// </summary>
		/// <param name="functionName">Name der Funktion.</param>
		/// <param name="alias">Alias der Funktion.</param>
		/// <param name="args">Liste der Funktionsargumente.</param>
		/// <returns>Erstelltes Funktionsaggregat</returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IForSelect CreateCustomFunction(string functionName, string alias, params object[] args);

		/// <summary>
		/// Erstellt ein RoundAggregat, das eine gegebene Zahl auf eine festgelegte Anzahl von Stellen rundet.
		/// </summary>
		/// <param name="numericExpression">Der zu rundende numerische Ausdruck.</param>
		/// <param name="length">Anzahl der Stellen auf die der Ausdruck gerundet werden soll.</param>
		/// <param name="function">Funktion, die durchgeführt werden soll, wenn die length Anzahl der Stellen nach dem Komma erreicht.
		/// 1) Wenn function nicht 0 ist, wird der numeric_expression abgeschnitten.
		/// 2) Positive Längenparameter >0 erreichen das angegebene Maß an Genauigkeit. Negative Längenparameter <0 rundet es ab.</param>
		IRoundAggregat CreateRoundAggregat(IForSelect numericExpression, int length, int? function);

		/// <summary>
		/// Erstellt ein durchnumeriertes Rownumberobjekt.
		///
		/// Create an inorder rownumberobject.
		/// </summary>
		/// <param name="partitionBy">Partitionsfelder.</param>
		/// <param name="orderBy">Sortierung des OverParameters.</param>
		/// <param name="alias">Der Alias des Aggregates</param>
		IExtendedRowNumber CreateRowNumber(IFieldCollection partitionBy, ISortFieldCollection orderBy, string alias);

		/// <summary>
		/// Fabrikmethode für das erweiterte Trinomialobjekt.
		///
		/// Factory method for the expanded trinomial object
		/// </summary>
		IExtendedCaseWhenThen CreateExtendedCaseWhenThen();

		/// <summary>
		/// Filteraggregat ist ein Container für Informationen die bei für den Systemfilter benötigt werden.
		/// </summary>
		IFilter CreateFilter();

		/// <summary>
		/// Erstellt eine erweiterte IN-Bedingung mit der angegebenen Feldliste.
		///
		/// Create an IN condition with a specified field list.
		/// </summary>
		/// <param name="not">
		/// Not-Bedingung.
		///
		/// Not condition.
		/// </param>
		/// <param name="field">
		/// Feld.
		///
		/// Field.
		/// </param>
		/// <param name="elements">
		/// Elementliste.
		///
		/// Element list.
		/// </param>
		/// <returns>
		/// Erstellte In-Bedingung.
		///
		/// Created In-Condition.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "not")]
		IExtendedInCondition CreateExtendedInCondition(bool not, IField field, IEnumerable<object> elements);

		/// <summary>
		/// Erstellt eine erweiterte IN-Bedingung mit der angegebenen Feldliste. Die Bedingung automatisch gesetzt. CreateInCondition(false, field, elements)
		///
		/// Create an IN condition with a specified  field list. The condition is set automatically
		/// </summary>
		IExtendedInCondition CreateExtendedInCondition(IField field, IEnumerable<object> elements);

		/// <summary>
		/// Erstellt eine erweiterte IN-Bedingung mit dem angegebenen Statement.
		///
		/// Create an IN condition with the specified statement.
		/// </summary>
		/// <param name="not">
		/// Not-Bedingung.
		///
		/// Not condition.
		/// </param>
		/// <param name="field">
		/// Feld.
		///
		/// Field.
		/// </param>
		/// <param name="statement">
		/// Abfragestatement.
		///
		/// Select statement.
		/// </param>
		/// <returns>
		/// Erstellte In-Bedingung.
		///
		/// Created In-Condition.
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "not")]
		IExtendedInCondition CreateExtendedInCondition(bool not, IField field, ISelectStatement statement);

		/// <summary>
		/// Erstellt eine erweiterte IN-Bedingung mit dem angegebenen Statement.(CreateInCondition(false, field, statement)
		///
		/// Creates an extended IN condition with the specified statement.
		/// Parameter: field, statement.
		/// </summary>
		/// <returns>
		/// Erstellte In-Bedingung.
		///
		/// Created In-Condition.
		/// </returns>
		IExtendedInCondition CreateExtendedInCondition(IField field, ISelectStatement statement);

		/// <summary>
		/// Erzeugt eine Vergleich zwischen dem ersten und zweitem Wert.
		///
		/// Create a comparison between the first and the second value.
		/// </summary>
		/// <param name="value1">
		/// Erster Wert.
		///
		/// First value.
		/// </param>
		/// <param name="value2">
		/// Zweiter Wert.
		///
		/// Second value.
		/// </param>
		/// <param name="compareType">
		/// Vergleichsart.
		///
		/// Type of comparison
		/// </param>
		/// <returns>
		/// Vergleichelement.
		///
		/// Compare element
		/// </returns>
		ICompareElement CreateCompareElementNoParam(object value1, object value2, CompareType compareType);

		/// <summary>
		/// Vereinfacht die sortierfreie Anwendung
		///
		/// Simplifies the unsorted application
		/// </summary>
		/// <returns>Ungsortiertes Aggregat</returns>
		Unsorted CreateUnsorted();

		/// <summary>
		/// Erstellt eine Optionsklausel
		/// </summary>
		/// <param name="clause">Option Klausel</param>
		/// <returns>Eine Optionsklausel</returns>
		IOptionClause CreateExtendedOptionClause(string clause);

		/// <summary>
		/// Erstellt aus einer Liste eine ODER-Bedingung.
		///
		/// Create an OR condition by the specified list.
		/// </summary>
		/// <param name="list">Eine Wertliste.</param>
		IOrCondition CombineElementsByOr<T>(IEnumerable<T> list, IForSelect fldElem);

		/// <summary>
		/// Baut die passende Bedingung mit IN oder einer Liste von OR ab, je nach Datenbankoptimierung.
		/// </summary>
		ICondition BuildInCondition<T>(ICollection<T> collection, IField fldElem);

		/// <summary>
		/// Baut die passende Bedingung mit NOT IN oder einer Liste von NOT OR ab, je nach Datenbankoptimierung.
		/// </summary>
		ICondition BuildNotInCondition<T>(ICollection<T> collection, IField fldElem);

		/// <summary>
		/// Erstellt die ContextAdder welcher von der DAL für DataAccess-Generierung verwendet wird.
		/// </summary>
		IContextAdder CreateContextAdder();

		/// <summary>
		/// Gleich CreateIsNull.
		/// </summary>
		IIsNullCondition CreateIsNullTemporary(IForSelect fld, bool bNot);
	}
}
