#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

#pragma warning disable 1591

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Erweitertes Field.
	///
	/// Interface for extended fields
	/// </summary>
	public interface IExtendedField : IField
	{
		/// <summary>
		/// Erstellt einen Kopie des Feldes.
		///
		/// Create a clone of the field
		/// </summary>
		IExtendedField Clone();
	}
}
