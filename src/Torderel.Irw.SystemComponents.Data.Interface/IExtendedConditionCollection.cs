#region

using System.Diagnostics.CodeAnalysis;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Erweitert eine Liste von Bedingungen.
	///
	/// Interface for condition collection
	/// </summary>
	public interface IExtendedConditionCollection : IConditionCollection
	{
		/// <summary>
		/// Gibt die Bedingungen aus den Feldern einer UND-Bedingung an, die gruppiert sind.
		/// Fuegt eine UND-Bedingung zu den Bedingungen hinzu.
		///
		/// Provides the condition of the fields of an AND-Condition grouped.
		/// Add an AND-Condition to the conditions
		/// </summary>
		IExtendedAndCondition And { get; }

		/// <summary>
		/// Gibt die Bedingungen aus den Feldern einer ODER-Bedingung an, die gruppiert sind.
		/// Fuegt eine ODER-Bedingung zu den Bedingungen hinzu.
		///
		/// Provides the condition of the fields of an OR-Condition grouped.
		/// Add an OR-Condition to the conditions
		/// </summary>
		IExtendedOrCondition Or { get; }

		/// <summary>
		/// Clone this object.
		/// </summary>
		new IExtendedConditionCollection Clone();
	}
}
