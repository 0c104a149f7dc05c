using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
	/// <summary>
	/// Interface, pro Tabelle für die in UNION einzufügende Tabellennamen-Übergabe.
	/// </summary>
	public interface IExtendedUnionAsTable : ISubSelectAsTable, IUnionAsTable
	{
		/// <summary>
		/// Öffentliche Methode zum Duplizieren der Instanz.
		/// </summary>
		/// <returns>Duplikat der Instanz</returns>
		new IExtendedUnionAsTable Clone();
	}
}
