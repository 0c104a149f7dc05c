/*
 * Contract for a work item that outputs reports at once. It holds the job type, sub-flags, report
 * name and application, the work item and the data mode, and exposes the resulting job definition.
 * Reports are added by XPath node or by application and name. Refresh exists with and without a
 * job type, and RefreshCallback takes a RefreshDelegate that receives the job definition and
 * returns a bool.
 */
namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.PresentationModel;
	using Torderel.Irw.Kernel;
	using System.Xml.XPath;

	public interface IPrintNowWorkItem
	{
		JobTypes Job { get; set;}
		JobSubTypes JobSub { get; set;}
		string ReportName {get; set;}
		string ReportApplication {get; set;}
		WorkItemBase WorkItem { get; set;}

			/// <summary>
			/// DataModes is a flags enum: Print equals PrintNow (4), and DataWithReport is
			/// Fetch|Refresh|PrintNow, which is 1+2+4 = 7.
			/// </summary>
			DataModes DataMode {get; set;}

		IJobDefinition JobDefinition {get;}

		/// <summary>
		/// SetSetting accepts any object, but GetSetting returns a string.
		/// </summary>
		void SetSetting(string name, object val);
		string GetSetting(string name);

		bool ShowAllMessagesModal 
		{
			get;
			set;
		}


		void Refresh ();


		void Refresh (JobTypes job);


		void ResetJob ();

		void AddReport (IXPathNavigable report);

		void AddReport (string application, string name);

		RefreshDelegate RefreshCallback 
		{
			get;
			set;
		}
	}
}
