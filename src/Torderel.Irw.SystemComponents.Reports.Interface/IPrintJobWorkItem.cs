/*
 * Contract for writing a print job for a context and job definition, and for starting a report job
 * from a file name.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System.Xml;
	using Torderel.Irw.Kernel;

	public interface IPrintJobWorkItem
	{
		string JobFilename {get; set;}
		XmlReader JobReader {get; set;}

		void StartReportJob(string tempfilename);
		/// <summary>
		/// Two overloads write the same job. The string overload takes a file name and returns a
		/// string; the other writes into an XmlWriter the caller supplies.
		/// </summary>
		string CreateReportJobFile(IContext context, IJobDefinition jobdef, string filename);
		void CreateReportJobFile(IContext context, IJobDefinition jobdef, XmlWriter writer);
	}
}
