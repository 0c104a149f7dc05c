/*
 * Declares an interface built on int handles: a context is created from a context info string, a
 * service is created by name inside a context, a command runs against the service id, and result
 * rowsets are addressed by service id plus rowset index, with cursor moves, row reads and writes,
 * new rows and update.
 */
namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Verwaltete Schnittstelle zwischen Respondern und COCIS-Anforderungen.
    /// </summary>
    public interface IServiceMain
    {
        int Status { get; }
        int CreateContext(string contextInfo);
        void ReleaseContext(int contextId);
        int CreateService(string serviceName, int contextId);
        void ReleaseService(int serviceId);
        int Execute(int serviceId, string command);
        int GetRowsetIndex(int serviceId, string rowsetName);
        string GetXmlColumnInfo(int serviceId, int rowsetIndex);
        string GetXmlRow(int serviceId, int rowsetIndex);
        object[] GetObjectRow(int serviceId, int rowsetIndex);
        /// <summary>
        /// Error information is read per context id, not per service id, and each read passes a
        /// reset flag.
        /// </summary>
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
