/*
 * Extends IServiceMain with bulk reads and writes of a rowset's data; GetData and GetDataBlock
 * return data through ref parameters, and CreateEndpoint takes an endpoint description string.
 */
namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Verwaltete Schnittstelle zwischen Respondern und COCIS-Anforderungen.
    /// </summary>
    public interface IServiceMainXcut : IServiceMain
    {
        int ClearDataContainer(int serviceId, int rowsetIndex);
        string GetDbColumnInfo(int serviceId, int rowsetIndex);
        int GetData(int serviceId, int rowsetIndex, ref object data);
        /// <summary>
        /// The block variant takes a byte size limit and returns a count through countBlockResult.
        /// </summary>
        int GetDataBlock(int serviceId, int rowsetIndex, ref object dataBlock, ref int countBlockResult, int blockSizeBytes);
        int SetData(int serviceId, int rowsetIndex, object data);
        int CreateEndpoint(string endpointInfo);
   }
}
