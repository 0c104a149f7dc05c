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
	/// Interface für das erweiterte Rownumber Feldobjekt.
	///
	/// Interface for extended rownumber Field
	/// </summary>
	public interface IExtendedRowNumber : IRowNumber
	{
		/// <summary>
		/// Die Liste der gruppierenden Felder.
		///
		/// The list of the grouping fields.
		/// </summary>
		IFieldCollection PartitionBy { get; }
	}
}
