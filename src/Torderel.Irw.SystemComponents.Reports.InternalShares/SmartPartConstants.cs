namespace Torderel.Irw.SystemComponents.Reports.InternalShares
{
    /// <summary>
    /// Constants for Reports SmartParts
    /// </summary>
    internal class SmartPartConstants
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SmartPartConstants()
        {
        }
    }
}
