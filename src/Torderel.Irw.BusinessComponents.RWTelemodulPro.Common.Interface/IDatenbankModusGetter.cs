/*
 * Reports through one boolean query whether a database mode is switched on.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IDatenbankModusGetter
	{
		bool IsDatenbankModusAktiv();
	}
}
