namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>
    /// Holds no constants yet; the constructor is empty.
    /// </summary>
    internal class SmartPartConstants
    {
        public SmartPartConstants()
        {
        }
    }

    /// <summary>
    /// This class holds constants used in the 'internal API' of this SC
    /// </summary>
    public class WorkspaceConstants
    {
        /// <summary>
        /// No members yet; only the empty constructor exists.
        /// </summary>
        public WorkspaceConstants()
        {
        }
    }
}
