namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	using System;
	using System.Xml.XPath;
	using Torderel.Framework.Diagnostics;
	using Torderel.Framework.Data;
	using Torderel.Irw.Kernel;
	using Torderel.Framework.Messages;
	using Torderel.Framework.PresentationModel;
	using Torderel.Irw.SystemComponents.Reports.Kernel;
	using System.Windows.Forms;


	/// <summary>
	/// Methods of the PrintWorkItem exposed
	/// </summary>
	public interface IPrintWorkItem
	{
		/// <summary>
		/// Runs the output of all selected reports.
		/// </summary>
		void RunReportsOutput();
		IJobDefinition JobDefinition{get;}
		/// <summary>
		/// Runs additional reports from the navigator.
		/// </summary>
		void RunAdditional(XPathNavigator reportsnavi);

		/// <summary>
		/// Gets the Print-Object of the Print-WorkItem. The Print-WorkItem has ich own Print object,
		/// through that, different print managers from the PrintForms have the same object.
		/// </summary>
		object GetPrintObject ();

		bool	ShowAllMessagesModal {get; set;}

		/// <summary>
		/// Work item that shows the properties.
		/// </summary>
		WorkItemBase PropertyWorkItem
		{
			get;
			set;
		}

		/// <summary>
		/// Counts the reports, the reports with messages, errors and information from the
		/// collections. The counts are passed by ref and added to.
		/// </summary>
		void GetCollection(IMessageCollection collection, IMessageCollection commonCollection, ref int countAusw, ref int countWithMess, ref int countWithError, ref int countWithInfo, bool messageAfter);
	}
}
