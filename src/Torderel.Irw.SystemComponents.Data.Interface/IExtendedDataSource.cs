#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface für den Datenquellen-Typ eines erweiterten Select-Statements.
	///
	/// Interface for the expanded select statements data source type
	/// </summary>
	public interface IExtendedDataSource : IDataSource
	{
		/// <summary>
		/// Hilfsmethode zum Erstellen eines IFieldCollection für das Select aller Felder.
		/// </summary>
		IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo);

		/// <summary>
		/// Hilfsmethode zum Erstellen eines IFieldCollection für das Select aller Felder mit Angabe, ob die Feldnamen ins Statement übernommen werden sollen.
		/// </summary>
		/// <param name="useBrackets">
		///  True, um um den Feldnamen Brackets zu erzeugen.
		///
		/// True, to use brackets around the fieldname.
		/// </param>
		IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="alias">
		/// Alias eines Feldes.
		///
		/// Alias of a field
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IField CreateFieldFromProperty(string property, string alias);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="alias">
		/// Alias eines Feldes.
		///
		/// Alias of a field
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IField CreateFieldFromProperty(string property, string alias, bool useBrackets);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="alias">
		/// Alias eines Feldes.
		///
		/// Alias of a field
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="alias">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias, bool useBrackets);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property);

		/// <summary>
		/// Erstellt ein neues Feld anhand einer Propertyliste.
		///
		/// Create new field by a property list
		/// </summary>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="useBrackets">True, um um den Feldnamen Brackets zu erzeugen. </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, bool useBrackets);

		/// <summary>
		/// Context des Datenbankzugriffs.
		///
		/// Context of Database Access
		/// </summary>
		Kernel.Context Context { get; set; }

		/// <summary>
		/// Erstellt eine Kopie der Datenquelle.
		/// </summary>
		IExtendedDataSource Clone();
	}
}
