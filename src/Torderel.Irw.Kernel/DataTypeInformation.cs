using System;
using System.Data;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// How a database column type maps to a .NET type.
    /// </summary>
    public class DataTypeInformation
    {
        /// <summary>Creates the mapping.</summary>
        /// <param name="frameworkType">The .NET type of the values.</param>
        /// <param name="databaseType">The SQL Server type of the column.</param>
        /// <param name="isNumeric">Whether the values are numbers.</param>
        public DataTypeInformation(Type frameworkType, SqlDbType databaseType, bool isNumeric)
        {
            this.FrameworkType = frameworkType;
            this.DatabaseType = databaseType;
            this.IsNumeric = isNumeric;
        }

        /// <summary>The .NET type of the values.</summary>
        public Type FrameworkType { get; private set; }

        /// <summary>The SQL Server type of the column.</summary>
        public SqlDbType DatabaseType { get; private set; }

        /// <summary>Whether the values are numbers.</summary>
        public bool IsNumeric { get; private set; }
    }
}
