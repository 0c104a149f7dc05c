using System;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// Enum for TableTypes
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum TableTypes
    {
        /// <summary>
        /// Normal sql table
        /// </summary>
        Table = 0,
        /// <summary>
        /// Sql view
        /// </summary>
        View = 1,
        /// <summary>
        /// Parameter table; only these may be read by version ranges (delta reading)
        /// </summary>
        PARM = 2
    }
}
