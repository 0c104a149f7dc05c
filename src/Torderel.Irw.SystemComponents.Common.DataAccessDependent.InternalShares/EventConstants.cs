/*
 * Topic names for the close and unlock events that the work items subscribe to; the unlock event
 * carries a connection id as its data.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares
{
    internal static class EventConstants
    {
        #region constants

        internal const string RequestClose = "topic://Torderel.Irw.SystemComponents.Common.DataAccessDependent.SmartParts.RequestClose";

        internal const string UnlockAccessLock = "topic://Torderel.Irw.SystemComponents.Common.DataAccessDependent.SmartParts.UnlockAccessLock";

        #endregion

    }
}
