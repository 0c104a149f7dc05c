/*
 * Compares a column's name with a wanted name, ignoring case and culture, so "mdtid" matches
 * "MdtId".
 */
using Torderel.Framework.Data.DataObjects;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    public static class MetadataExtension
    {
        public static bool MatchesName(this IColumnMetadata self, string columnToFind)
        {
            return string.Equals(columnToFind, self.ColumnName, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
