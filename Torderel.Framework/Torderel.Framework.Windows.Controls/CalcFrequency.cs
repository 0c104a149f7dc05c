namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     When the grid recalculates its summaries and formula columns.
    /// </summary>
    public enum CalcFrequency
    {
        /// <summary>Default.</summary>
        Default,
        /// <summary>None.</summary>
        None,
        /// <summary>Normal.</summary>
        Normal,
        /// <summary>Always.</summary>
        Always,
        /// <summary>Immediate.</summary>
        Immediate,
        /// <summary>Synchronous.</summary>
        Synchronous,
        /// <summary>Asynchronous.</summary>
        Asynchronous,
        /// <summary>Sequential.</summary>
        Sequential,
        /// <summary>Manual.</summary>
        Manual,
        /// <summary>Before.</summary>
        Before,
        /// <summary>CalcOnCellEndEdit.</summary>
        CalcOnCellEndEdit,
        /// <summary>At DataRowCreation.</summary>
        At_DataRowCreation
    }
}
