/*
 * Runs a selection helper and returns its ListBrowserFaelle smart part.
 */
using Torderel.Framework.PresentationModel.SmartParts;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITmSelectionHelperWorkitem
	{
		void Run();
		IListBrowserSmartPart ListBrowserFaelle();
	}
}
