/*
 * Fetches or creates a TmVerwaltungPw for given parameters within a Context, wrapped in a service
 * result.
 */
using Torderel.Irw.Kernel;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITmVerwaltungPwService
	{
		ServiceResultValueBase<TmVerwaltungPw> GetVerwaltungPw(Context context, TmVerwaltungPwParams param);
		ServiceResultValueBase<TmVerwaltungPw> NewVerwaltungPw(Context context, TmVerwaltungPwParams param);
	}
}
