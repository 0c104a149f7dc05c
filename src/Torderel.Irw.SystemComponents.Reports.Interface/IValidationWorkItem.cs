/*
 * Validates the reports passed as an XPath navigable and returns the resulting messages as an
 * IMessageCollection.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Irw.Kernel;

	using Torderel.Framework.Messages;
	using System.Xml.XPath;

	public interface IValidationWorkItem
	{
		IMessageCollection Validate (IXPathNavigable reports);
	}
} //end of namespace Torderel.Irw.SystemComponents.Reports
