#region

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface für erweiterte Funktionen.
	///
	/// Interface for extended functions
	/// </summary>
	public interface IExtendedFunctionSource : IFunctionSource, IExtendedDataSource
	{
		/// <summary>
		/// Funktionsparameter.
		///
		/// Function parameters
		/// </summary>
		IDictionary<string, object> FunctionParameters { get; }

		/// <summary>
		/// Erstellt einen Kopie der Datenquelle.
		/// </summary>
		new IExtendedFunctionSource Clone();
	}
}
