/*
 * Contract for a component that returns an order number as a string.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	public interface IAuftragManager
	{
		string GetAuftragsnummer ();
	}
}
