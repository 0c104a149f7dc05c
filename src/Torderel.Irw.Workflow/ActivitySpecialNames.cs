using System;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Contains specials names used internally by the system.
    /// </summary>
    public static class ActivitySpecialNames
    {
        /// <summary>
        /// Specials name prefix.
        /// </summary>
        public const String SpecialNamePrefix = "Torderel.Irw.Workflow.Internal.";

        /// <summary>
        /// An activity with this name signals end of lease.
        /// </summary>
        public const String LeaseScopeClose = SpecialNamePrefix + "Lease.Scope.Close";

        /// <summary>
        /// An activity with this name signals start of lease.
        /// </summary>
        public const String LeaseScopeOpen = SpecialNamePrefix + "Lease.Scope.Open";

        /// <summary>
        /// An activity with this name signals a checkpoint.
        /// </summary>
        public const String Checkpoint = SpecialNamePrefix + "Checkpoint";
    }
}
