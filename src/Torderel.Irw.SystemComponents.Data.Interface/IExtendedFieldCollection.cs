#region


using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Erweitert eine Liste von Feldern.
	///
	/// Interface for extended field collections
	/// </summary>
	public interface IExtendedFieldCollection : IFieldCollection
	{
		/// <summary>
		/// Das Feld mit der angegebenen Eigenschaft.
		///
		/// Sucht entweder im Kontext oder durch den DbType ClientTemplate bzw- ProcedureTemplate ein Feld mit der angegebenen Eigenschaft und fügt es ein.
		/// Hierbei ist wichtig das man den jeweiligen Client bzw- das Template kennt esnst bekommt man gleiche bzw strukturgleiche Felder aus anderen Datenbanken.
		/// Kurzform zu Methode: AddField((IField) wsm.CreateFieldFromProperty(dbInfo, typeName, property), string.Empty)
		///
		/// the field with the specified property
		/// Search either in the context or through the DB Type ClientTemplate or ProcedureTemplate a field with a specified property.
		/// The user must know the legal client or the based template otherwise the field get false value or gets structural equal values of other databases.
		/// Shortform of Method: AddField((IField) wsm.CreateFieldFromProperty(dbInfo, typeName, property), string.Empty)
		/// </summary>
		/// <param name="property">
		/// Die benötigte Eigenschaft.
		///
		/// The required property
		/// </param>
		/// <returns>
		/// Das Feld, or null
		///
		/// The field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IField GetFieldByProperty(string property);

		/// <summary>
		/// Das Feld mit der angegebenen Eigenschaft.
		/// Kurzform zu Methode: AddField((IField) wsm.CreateFieldFromProperty(dbInfo, typeName, property), string.Empty)
		///
		/// The field with the specified property.
		/// </summary>
		/// <param name="property">
		/// Die benötigte Eigenschaft.
		///
		/// The required property
		/// </param>
		/// <returns>
		/// Das Feld, or null
		///
		/// The field
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		IField GetFieldByOutputProperty(string property);

		/// <summary>
		/// Erstellt ein erweitertes Feld und fügt es zur Liste hinzu.
		///
		/// Create an extended field and add it to the list
		/// </summary>
		/// <param name="typeName">
		/// Typname.
		///
		/// Type name
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias für dieses Feld.
		///
		/// Alias of the field
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		void AddExtendedField(IDatabaseInfo dbInfo, string typeName, string property, string alias);

		/// <summary>
		/// Das Feld mit der angegebenen Eigenschaft. AddExtendedField(dbInfo, typeName, property, string.Empty)
		///
		/// Creates an extended field and adds it to the list
		/// </summary>
		/// <param name="typeName">
		/// Typname.
		///
		/// Type name
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		void AddExtendedField(IDatabaseInfo dbInfo, string typeName, string property);

		/// <summary>
		/// Fügt ein Feld zur Liste hinzu.
		///
		/// Add a field to the list
		/// </summary>
		/// <param name="alias">
		/// Alias für dieses Feld.
		///
		/// Alias of the field
		///  </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		void AddField(IField field, string alias);

		/// <summary>
		/// Erstellt ein erweitertes Summenaggregat mit neuem Feld und fügt es zur Liste hinzu.
		///
		/// Create an extended sum aggregate with a new field and add it to the list
		/// </summary>
		/// <param name="typeName">
		/// Typname.
		///
		/// Type name
		/// </param>
		/// <param name="property">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="alias">
		/// Alias für dieses Feld.
		///
		/// Alias of the field
		/// </param>
		/// <returns>
		/// Erstelltes Aggregat.
		///
		/// Created aggregate
		/// </returns>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IForSelect AddExtendedSumAggregat(IDatabaseInfo dbInfo, string typeName, string property, string alias);

		/// <summary>
		/// Clone this object.
		/// </summary>
		new IExtendedFieldCollection Clone();
	}
}
