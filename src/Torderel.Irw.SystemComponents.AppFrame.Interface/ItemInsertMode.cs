namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// This enumeration handles the position of the predecessor, items are inserted.
    /// </summary>
    public enum ItemInsertMode
    {
        /// <summary>
        /// None means no position was given relative to the predecessor item.
        /// </summary>
        None = 0,
        AfterPredecessor = 1,
        BeforePredecessor = 2,
    }
}
