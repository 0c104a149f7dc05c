#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface für erweiterte AND-Bedingungen.
	///
	/// Interface for AND conditions
	/// </summary>
	public interface IExtendedAndCondition : IAndCondition
	{
		/// <summary>
		/// Erzeugt eine Vergleich zwischen der Propertyliste.
		///
		/// Create a comparison between property list.
		/// </summary>
		/// <param name="typeName1">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property1">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="typeName2">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property2">
		/// Propertyliste.
		///
		/// Property list.
		/// </param>
		/// <param name="compareType">
		/// Vergleichsart.
		///
		/// Type of comparison
		/// </param>
		/// <returns>
		/// Vergleichselement.
		///
		/// Compare element
		/// </returns>
		ICompareElement Compare(IDatabaseInfo dbInfo, string typeName1, string property1, string typeName2, string property2, CompareType compareType);

		/// <summary>
		/// Erstellt ein Vergleichselement.
		///
		/// Create compare element
		/// </summary>
		/// <param name="typeName">
		/// Typnamen.
		///
		/// Type name.
		/// </param>
		/// <param name="property">
		/// Property.
		///
		/// Property.
		/// </param>
		/// <param name="value">
		/// Compare Element.
		///
		/// Compare Element.
		/// </param>
		/// <param name="compareType">
		/// Vergleichsart.
		///
		/// Type of comparison
		/// </param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		ICompareElement Compare(IDatabaseInfo dbInfo, string typeName, string property, object value, CompareType compareType);

		/// <summary>
		/// Erstellt ein neues AND-Element.
		///
		/// Create a new AND element
		/// </summary>
		IExtendedAndCondition Clone();
	}
}
