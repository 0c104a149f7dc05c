/*
 * Adds no behavior; disposal passes straight to the ControllerBase implementation.
 */
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
	public class TxtController : ControllerBase 
	{
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

	}
}
