namespace Torderel.Irw.SystemComponents.Reports.Interface
{
	/// <summary>
	/// Encapsulates the functionality to get data for an IXPathNavigable
	/// </summary>
	public interface IReportDataService
	{
		/// <summary>
		/// Returns the data for the job definition.
		/// </summary>
		object GetData(IJobDefinition description);
	}
}
