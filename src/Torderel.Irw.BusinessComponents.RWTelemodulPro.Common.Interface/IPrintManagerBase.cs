/*
 * Exposes a PDF parameter manager as a plain object and whether PDF security is enabled.
 */
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface IPrintManagerBase
	{
		object PDFParamManager
		{
			get;
		}
		bool PDFSecurityEnabled
		{
			get;
		}
	}
}
