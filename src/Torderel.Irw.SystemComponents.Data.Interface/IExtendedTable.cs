#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

#pragma warning disable 1591

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Erweitert den Typ IExtendedDataSource.
	///
	/// Extended from IExtendedDataSource.
	/// </summary>
	public interface IExtendedTable : ITable, IExtendedDataSource
	{
		/// <summary>
		/// Gibt an, ob die Tabelle ein Feld für die Mandanten-Id besitzt.
		///
		/// Indicates whether the table has a field of the clients ID.
		/// </summary>
		bool HasMdtId { get; set; }

		/// <summary>
		/// Gibt an, ob die Tabelle Steuerjahr-Felder besitzt.
		///
		/// Indicate whether the table has Tax year field.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1706:ShortAcronymsShouldBeUppercase", MessageId = "Member")]
		bool HasWjBegin { get; set; }

		/// <summary>
		/// Gibt an, ob die Tabelle Steuerjahr-Felder besitzt.
		///
		/// Indicate whether the table has Tax year field.
		/// </summary>
		bool HasWjId { get; set; }

		/// <summary>
		/// Gibt an, ob die Tabelle ein Versions-Feld besitzt.
		///
		/// Indicates whether the table has a version field
		/// </summary>
		bool HasVersion { get; set; }

		/// <summary>
		/// Gibt an, ob die Tabelle Gueltigkeitsfelder besitzt.
		///
		/// Indicates whether the table has validity fields
		/// </summary>
		bool HasGueltigkeit { get; set; }

		/// <summary>
		/// Gibt an, ob die Tabelle ein Kostensystem-Feld besitzt.
		///
		/// Indicates whether the table has a cost system field
		/// </summary>
		bool HasKostSystem { get; set; }

		/// <summary>
		/// An- bzw Aboschalten wird KonsidRecord und Logfelder.
		///
		/// On/Off for KonsidRecord and logfields
		/// </summary>
		bool IsKonsistenzRelevant { get; set; }

		///<summary>
		/// Gibt an ob diese Tabelle eine Tabellenwertfunktion ist.
		///</summary>
		bool IsTableValuedFunction { get; set; }

		///<summary>
		/// Gibt an ob diese Tabelle eine Temporale Tabelle ist.
		///</summary>
		TableTypes TableType { get; set; }

		/// <summary>
		/// Erstellt eine Kopie des erweiterten Tabellentyps.
		/// </summary>
		new IExtendedTable Clone();
	}
}
