using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Data.StatementManager;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface <c>IFilter</c> definiert ein IConditionCollection
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Scope="type", Justification="The name filter is for better understanding")]
	public interface IFilter : IDataSourceCloneHelpable, IConditionCollection, IExtendedConditionCollection
	{
		/// <summary>
		/// Duplikat erzeugen <see cref="System.ICloneable"/>
		/// </summary>
		/// <returns>Eine neue <see cref="IFilter"/>-Instanz.</returns>
		new IFilter Clone();
	}
}
