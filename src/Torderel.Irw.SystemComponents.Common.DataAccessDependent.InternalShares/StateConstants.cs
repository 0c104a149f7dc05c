/*
 * Key under which the unlock work item stores the user name in State, for use as the user_name
 * parameter.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares
{
    internal static class StateConstants
    {
        #region constants

        internal const string User = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.InternalShares.User";

        #endregion

    }
}
