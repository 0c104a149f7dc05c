/*
 * Returns a list of UserData for the given Context.
 */
using System.Collections.Generic;
using Torderel.Irw.Kernel;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IUserService
	{
		IList<UserData> GetUsers(Context context);
	}
}
