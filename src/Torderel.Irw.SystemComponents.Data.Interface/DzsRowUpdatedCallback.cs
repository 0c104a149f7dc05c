namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Called for each row whose update failed while a table is written; the callee decides by
    /// <see cref="DzsRowUpdatedParams.Status"/> how the update goes on.
    /// </summary>
    /// <param name="rowUpdatedParams">The row, the statement, the error and the status to set.</param>
    public delegate void DzsRowUpdatedCallback(DzsRowUpdatedParams rowUpdatedParams);
}
