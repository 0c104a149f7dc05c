using System;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Interface for TempTable.
    /// </summary>
    public interface ITempTable : IDisposable, ITraceable
    {
        /// <summary>
        /// Name of this Temp Table.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// If this is a global Temp Table.
        /// </summary>
        bool IsGlobal { get; }

        /// <summary>
        /// returns the row count
        /// </summary>
        int RowCount { get; }

        /// <summary>
        /// returns the table data of this temp table
        /// </summary>
        ITableData TableData { get;  }
    }
}
