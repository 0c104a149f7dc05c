/*
 * A single action run through Execute, taking no input and returning no result.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITrafo
	{
		void Execute();
	}
}
