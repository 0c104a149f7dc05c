using System;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Data.MetaData.Interface
{
    /// <summary>
    /// Field types
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum FieldTypes
    {
        /// <summary>
        /// Numeric field
        /// </summary>
        Numeric = 0,

        /// <summary>
        /// String field
        /// </summary>
        String = 1
    }
}
