namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// How to proceed when update of list fails on element level
    /// </summary>
    public enum UpdateBehavior
    {
        /// <summary>
        /// Standard behavior: all or nothing
        /// </summary>
        Standard,
        /// <summary>
        /// Ignore an standard behavior and continue operations inside the data source/list
        /// </summary>
        Continue,
        /// <summary>
        /// Update list w.r.t. a transaction - forbid concurrent transactional updates
        /// </summary>
        Transactional
    }
}
