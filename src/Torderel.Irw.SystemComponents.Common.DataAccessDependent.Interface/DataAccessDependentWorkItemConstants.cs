/*
 * Defines the fully qualified string identifiers of the two workflow work items that display and
 * unlock access locks.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public static class DataAccessDependentWorkItemConstants
    {
        public const string DisplayAccessLocksWorkItem = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.DisplayAccessLocksWorkItem";
        public const string UnlockAccessLocksWorkItem = "Torderel.Irw.SystemComponents.Common.DataAccessDependent.Workflow.UnlockAccessLocksWorkItem";
    }
}
