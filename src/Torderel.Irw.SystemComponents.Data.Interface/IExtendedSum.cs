#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

#pragma warning disable 1591

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Erweitert den Typ IExtendedAggregat.
	///
	/// Extended from IExtendedAggregat
	/// </summary>
	public interface IExtendedSum : ISum, IExtendedAggregat
	{
		/// <summary>
		/// Erstellt ein neues Summenaggregat mit eigenem Clone-Mechanismus.
		/// </summary>
		new IExtendedSum Clone();
	}
}
