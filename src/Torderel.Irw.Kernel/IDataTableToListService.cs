using System.Data;
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Builds the mapped object list of a type from the rows of a table.
    /// </summary>
    public interface IDataTableToListService
    {
        /// <summary>The list of the type holding the table's rows.</summary>
        T TableToList<T>(DataTable table) where T : IBaseList;

        /// <summary>The list of the type holding the table's rows, its objects created in the data objects context.</summary>
        T TableToList<T>(IDataObjectsContext context, DataTable table) where T : IBaseList;
    }
}
