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
	/// Interface für erweiterte OR-Bedingungen.
	///
	/// Interface for OR conditions
	/// </summary>
	public interface IExtendedOrCondition : IOrCondition
	{
		/// <summary>
		/// Erzeugt eine Vergleich zwischen den Feldern des Feldanteils.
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
		/// Vergleichelement.
		///
		/// Compare element
		/// </returns>
		ICompareElement Compare(IDatabaseInfo dbInfo, string typeName1, string property1, string typeName2, string property2, CompareType compareType);

		/// <summary>
		/// Erzeugt eine Vergleich zwischen den Feldern und dem Platzhalter.
		///
		/// Create a comparison between fields and wild card.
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
		/// <param name="value">
		/// Platzhalter, mit dem verglichen werden soll.
		///
		/// Wildcard to compare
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
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Property")]
		ICompareElement Compare(IDatabaseInfo dbInfo, string typeName, string property, object value, CompareType compareType);

		/// <summary>
		/// Erstellt ein neues OR-Element.
		///
		/// Create a new OR element
		/// </summary>
		/// <returns>
		/// Erstelltes Element.
		///
		/// Created element
		/// </returns>
		IExtendedOrCondition Clone();
	}
}
