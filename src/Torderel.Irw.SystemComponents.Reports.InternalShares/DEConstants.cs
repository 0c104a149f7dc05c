namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>
    /// Containerklasse fuer die magic strings der in den SmartParts uebergebenen Parameter
    /// </summary>
    class SmartPartConstants
    {
        /// <summary>
        /// Both containers hold no members yet; constants are meant to be added as fields.
        /// </summary>
        public SmartPartConstants()
        {}
    }
    public class WorkspaceConstants
    {
        public WorkspaceConstants()
        {}
    }
}
