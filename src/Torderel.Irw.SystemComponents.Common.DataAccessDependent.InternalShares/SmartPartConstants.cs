/*
 * Identifiers passed to SmartPartManager.AddNewSmartPart as both id and name when the display and
 * unlock work items create their parts.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares
{
    internal static class SmartPartConstants
    {
        #region constants

        internal const string UnlockAccessLocksSmartPart = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.UnlockAccessLocksSmartPart";
        public const string DisplayAccessLocksSmartPart = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.DisplayAccessLocksSmartPart";

        #endregion

    }
}
