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
	/// Hides the base WhenThen and AddWhenThen with "new", so callers holding only ICaseWhenThen
	/// reach the base members, not these. Otherwise holds the field description used when no entry
	/// in WhenThen matches.
	/// </summary>
	public interface IExtendedCaseWhenThen : ICaseWhenThen
	{
		/// <summary>
		/// Feld
		///
		/// Field
		/// </summary>
		object Field { get; set; }

		/// <summary>
		/// WhenThen.
		///
		/// WhenThen.
		/// </summary>
		new System.Collections.Generic.ICollection<IWhenThen> WhenThen { get; }

		/// <summary>
		/// Fügt einen WhenThen-Eintrag hinzu.
		///
		/// Add WhenThen entry
		/// </summary>
		/// <returns>
		/// Hinzugefügter Eintrag.
		///
		/// Added entry
		/// </returns>
		new IWhenThen AddWhenThen(object when, object then);

		/// <summary>
		/// Die alternative Feldbeschreibung, wenn keiner der WhenThen-Bedinungen passt.
		///
		/// The alternative field definition if no WhenThen condition matches
		/// </summary>
		object Otherwise { get; set; }
	}
}
