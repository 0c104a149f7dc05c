/*
 * Defines the fully qualified string identifiers of two actions, one that displays access locks
 * and one that unlocks them.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public static class DataAccessDependentActionConstants
    {
        public const string DisplayAccessLocks = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.DisplayAccessLocks";
        public const string UnlockAccessLocks = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.UnlockAccessLocks";
    }
}
