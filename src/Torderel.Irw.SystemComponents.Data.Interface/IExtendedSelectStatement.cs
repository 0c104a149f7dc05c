#region


using Torderel.Framework.Data.StatementManager;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Muss für die Nutzung von temporären Tabellen erweitert werden.
	///
	/// Extend for the temporary table usage
	/// </summary>
	public interface IExtendedSelectStatement : ISelectStatement
	{
		/// <summary>
		/// Die Felder die ausgewählt werden sollen.
		///
		/// The fields to select
		/// </summary>
		new IExtendedFieldCollection SelectFields { get; }

		/// <summary>
		/// Die Bedingungen der where-Klausel.
		///
		/// The conditions of the were clause.
		/// </summary>
		new IExtendedConditionCollection Where { get; }

		/// <summary>
		/// SortField Collection.
		///
		/// SortField Collection.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Special collections must be set-able.")]
		new ISortFieldCollection SortFields { get; set; }

		/// <summary>
		/// Erstellt ein unsortiertes IExtendedSelectStatement. Unsortiert bedeutet dass kein [ORDER BY] am Ende des Statements gesetzt wird.
		/// Eigentlich nur für die Verwendung von Derived Tables vorgesehen.
		/// </summary>
		bool Unsorted { get; set; }

		/// <summary>
		/// Clones the IExtendedSelectStatement using the passed ICloneHelper for cloning
		/// the ServiceContext if needed.
		/// </summary>
		/// <param name="cloneHelper">The CloneHelper used to clone the ServiceContext</param>
		/// <returns>The cloned Statement</returns>
		new IExtendedSelectStatement Clone(ICloneHelper cloneHelper);

		/// <summary>
		/// Erstellt und gibt inclusive der technischen Felder ein Torderel.Framework Statement als IExtendedSelectStatement zurück.
		///
		/// FUNKTIONIERT NICHT FÜR SQL UNIONS
		/// </summary>
		/// <returns>Creates and returns including the technical fields a Torderel Framework statement as IExtendedSelectStatement.
		/// This statement is mutable. Copies should be made this baseStatement is used for each run.</returns>
		IExtendedSelectStatement Clone();

		/// <summary>
		/// Prüft ob alle LCIDs dieselben sind, die wiederum gleich zum Context-LCID ist
		/// </summary>
		/// <returns> Schema ist Neutral </returns>
		bool IsValid();
	}
}
