namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>
    /// Constants for Reports Workspace and WorkItem
    /// </summary>
    public class WorkspaceConstants
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public WorkspaceConstants()
        {
        }
    }
}
