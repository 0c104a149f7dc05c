namespace Torderel.Irw.SystemComponents.Goal.Business
{
    /// <summary>
    /// Datat object defining a export queue job entry
    /// </summary>
    internal interface ExportQueueJob
    {
        /// <summary>
        /// the methode to execute export job
        /// </summary>
        /// <returns>true if successfully exported</returns>
        bool Do();
    }
}
