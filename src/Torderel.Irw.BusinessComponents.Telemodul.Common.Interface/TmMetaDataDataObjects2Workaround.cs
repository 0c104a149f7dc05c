/*
 * Exposes one static IDataObjectsContext that any code may set and read process-wide.
 */
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
    public class TmMetaDataDataObjects2Workaround
    {
        public static IDataObjectsContext DataObjectsContext { get; set; }
    }
}
