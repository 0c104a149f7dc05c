/*
 * Handle-based service contract that uses only integers, strings and object arrays: a caller
 * creates a context, creates named services in it, executes commands, then reads rowsets by index
 * with cursor-style moves. Errors are kept per context and read as text or XML, with an option to
 * reset them.
 */
namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
	public interface IServiceMain
	{
		int Status { get; }
		int CreateContext(string contextInfo);
		void ReleaseContext(int contextId);
		int CreateService(string serviceName, int contextId);
		void ReleaseService(int serviceId);
		int Execute(int serviceId, string command);

		/// <summary>
		/// The index returned here is the rowsetIndex that the reads, moves and updates below
		/// expect.
		/// </summary>
		int GetRowsetIndex(int serviceId, string rowsetName);

		string GetXmlColumnInfo(int serviceId, int rowsetIndex);
		string GetXmlRow(int serviceId, int rowsetIndex);
		object[] GetObjectRow(int serviceId, int rowsetIndex);

		string GetErrorInfoText(int contextId, bool reset);
		string GetErrorInfoXml(int contextId, bool reset);

		int Count(int serviceId, int rowsetIndex);
		int MoveFirst(int serviceId, int rowsetIndex);
		int MoveNext(int serviceId, int rowsetIndex);
		int MovePrev(int serviceId, int rowsetIndex);
		int MoveLast(int serviceId, int rowsetIndex);
		int MoveToRow(int serviceId, int rowsetIndex, int rowIndex);
		int AddNewRow(int serviceId, int rowsetIndex);
		int SetObjectRow(int serviceId, int rowsetIndex, object[] dataObjects);

		int Update(int serviceId, int rowsetIndex, bool allRows);
	}
}
