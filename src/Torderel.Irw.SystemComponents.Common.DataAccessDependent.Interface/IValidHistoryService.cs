/*
 * Reads valid-history entries for a named field of a data list, and gets or sets a history value
 * on any object by property name.
 */
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public interface IValidHistoryService : IRefreshableService
    {
        IValidHistoryList Get(IExtendedMappedDataObjectList dataList, string validHistoryField);
        /// <summary>
        /// Reading is nullable and takes a fallback, but writing takes a plain bool.
        /// </summary>
        bool? GetHistoryValue(object obj, string propertyName, bool? defValue);
        void SetHistoryValue(object obj, string propertyName, bool newValue);
    }
}
