namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// What the data adapter does after a row failed to update, as chosen by a
    /// <see cref="DzsRowUpdatedCallback"/> (mirrors <see cref="System.Data.UpdateStatus"/>).
    /// </summary>
    public enum DzsUpdateStatus
    {
        /// <summary>
        /// Go on with the next row.
        /// </summary>
        Continue,

        /// <summary>
        /// Stop the update and report the error.
        /// </summary>
        ErrorsOccurred,

        /// <summary>
        /// Skip the current row and go on.
        /// </summary>
        SkipCurrentRow,

        /// <summary>
        /// Skip the current row and all rows after it.
        /// </summary>
        SkipAllRemainingRows
    }
}
