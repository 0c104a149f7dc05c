/*
 * Delegate type for a method that takes one AsyncJob and returns nothing.
 */
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	using Torderel.Framework;
	using Torderel.Framework.Diagnostics;


	public delegate void AsyncJobRunner(AsyncJob asyncJob);
}
