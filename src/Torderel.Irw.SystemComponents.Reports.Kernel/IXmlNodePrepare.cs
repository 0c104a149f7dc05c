/*
 * Internal contract for an object that returns an XmlNode from Prepare.
 */
namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	using System.Xml;

	internal interface IXmlNodePrepare
	{
		XmlNode Prepare();
	}
}
