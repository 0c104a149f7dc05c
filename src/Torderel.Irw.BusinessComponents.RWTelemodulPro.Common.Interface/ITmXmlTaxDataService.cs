/*
 * Writes and reads tax-data XML for a file name within a Context, and builds an Elster XML
 * document from TmXmlTaxData and OptionenAlle.
 */
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.Kernel;
using System.Xml.XPath;
namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
	public interface ITmXmlTaxDataService
	{
		void WriteTmXmlTaxDataTorderel(Context context, string filename, IXPathNavigable pIXMLDOMDocument2);
		IXPathNavigable GetTmXmlTaxDataTorderel(Context context, string filename);
		IXPathNavigable GetTmXmlTaxDataElster(TmXmlTaxData tmXmlTaxData, OptionenAlle optionenAlle);
	}
}
