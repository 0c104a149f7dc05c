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
	/// Erweitert ein Aggreat mit einem verbesserten Clone-Mechanismus.
	///
	/// Interface for extended aggregates
	/// </summary>
	public interface IExtendedAggregat : IAggregat
	{
		/// <summary>
		/// Erstellt ein neues Aggregat mit eigenem Clone-Mechanismus.
		/// </summary>
		IExtendedAggregat Clone();
	}
}
