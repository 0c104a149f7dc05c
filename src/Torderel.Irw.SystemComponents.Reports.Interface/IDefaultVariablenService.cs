/*
 * Contract for supplying default variable values for a context and a work item.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;

	using Torderel.Framework.Diagnostics;

	/// <summary>
	/// Summary description for IDefaultVariablenService.
	/// </summary>
	public interface IDefaultVariablenService
	{
		/// <summary>
		/// Get returns nothing, so any result reaches the caller only through the objects passed
		/// in, such as the IVariablen store.
		/// </summary>
		void Get(IContext context, IVariablen variablen, object workitem);
	}
}
