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
	/// Interface für eine erweiterte IN-Bedingung.
	///
	/// Interface for an extended IN condition
	/// </summary>
	public interface IExtendedInCondition : ICondition, IRequiresTempTables
	{
		/// <summary>
		/// Erstellt eine Kopie der Datenquelle.
		/// </summary>
		IExtendedInCondition Clone();
	}
}
