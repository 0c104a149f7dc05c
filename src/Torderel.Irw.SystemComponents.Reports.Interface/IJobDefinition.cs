/*
 * Describes one print job. It holds the job type and sub-flags, the report name and application,
 * the report node, the report server, the variables, the data mode, the print manager, and the
 * message manager and collection.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Xml.XPath;
	using Torderel.Framework.Messages;

	public interface IJobDefinition
	{
		/// <summary>
		/// JobTypes gives many names to one value; Export_PDF, PDF and ExportPDF are all 6.
		/// DataOutput (0xff) masks off the single bits such as Main (0x200).
		/// </summary>
		JobTypes Job {get; set;}
		JobSubTypes JobSub {get; set;}
		string Name {get;}
		string Application {get;}
		IXPathNavigable Node {get;}
		IReportServer Server {get;}
		IVariablen Variablen {get;}
		DataModes DataMode {get;}
		IPrintManager PrintManager {get;}

		IMessageManager MessageManager{get;}
		IMessageCollection MessageCollection{get;}
		string ToString(string format);
	}
} //end of namespace Torderel.Irw.SystemComponents.Reports
