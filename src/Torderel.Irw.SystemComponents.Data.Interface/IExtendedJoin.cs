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
	/// Erweiterte Join Interface.
	///
	/// Interface for extended joins
	/// </summary>
	public interface IExtendedJoin : IJoin, IExtendedDataSource
	{
		/// <summary>
		/// Bedingungen für den Join.
		///
		/// Conditions for the join
		/// </summary>
		new IExtendedConditionCollection On { get; }

		/// <summary>
		/// Datenquelle des Masters im left oder right Join.   Der Join muss als MasterSource dabei auch als Datenquelle im Statement aufscheinen.
		/// fehlt der Join EngMaster.Auftrag.Auftragsnr = Auftrag.Auftragsnr Left Join Auftrag.Auftragsnr = ArbVmg.Auftragsnr
		/// so ist math die EngMaster.Auftrag immer die MasterSource von Auftrag.Auftragsnr.
		/// Die ist so nicht ok in einer Where-Abfrage mit nicht ArbVmg.Auftragsnr = '9999' da ich so trotzdem Auftragsnr bis dahin habe.
		/// </summary>
		IDataSource MasterSource { get; set; }

		/// <summary>
		/// Liefert die verwendete Mastertabelle des gesamten Konstrukts.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate.")]
		IExtendedTable GetMasterTable();


		/// <summary>
		/// Clone this object.
		/// </summary>
		new IExtendedJoin Clone();
	}
}
