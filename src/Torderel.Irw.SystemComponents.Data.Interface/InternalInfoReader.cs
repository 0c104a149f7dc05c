/*
 * Extracts a connection string from an InternalDataAccessInfo, giving null when the info is null
 * or its Data is not a string.
 */
namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public class InternalInfoReader
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string GetConnectionstring(InternalDataAccessInfo param)
        {
            if (param == null)
            {
                return null;
            }
            return param.Data as string;
        }
    }
}
