#region

using System;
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
	/// Erweitert den Union Typ.
	///
	/// Extend the union type
	/// </summary>
	public interface IExtendedUnion : IUnion
	{
		/// <summary>
		/// Wandelt ein Union in eine erweiterte Tabellendatenquelle um. Dies entspricht der Verwendung als Derived Table.
		///
		/// Convert the union to an extended table data source. This corresponds to the use as a derived table.
		/// </summary>
		/// <param name="owner">Besitzer der Datenquelle. If eq. null, dann wird in den Options eine Eintrag für Merge erzeugt.</param>
		/// <param name="alias">Der Alias der Datenquelle.</param>
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Alias")]
		IExtendedUnionAsTable AsExtendedTable(string owner, string alias);


		/// <summary>
		/// Creates an copy of the data source.
		/// </summary>
		new IExtendedUnion Clone();
	}
}
