/*
 * Declares one contract, built on IUseCaseLockingManagerBase, for four lock families: work-item
 * locks (with a Context and an IAM variant), context locks, available locks and derivat locks.
 * Each family repeats the same cycle: add or remove conditions, verify an action key to a bool,
 * reset one or all locks, and read the state back as DataSets for diagnostics. The verify
 * overloads differ by whether a CommandStatusQueryResult is passed along. GetPrivateInstance
 * returns another manager of this same interface, bound to a parent WorkItem.
 */
using System.Data;

using Torderel.Framework.ActionModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

using Torderel.Irw.Kernel;

public interface IUseCaseLockingManager : IUseCaseLockingManagerBase
{
    #region "WorkItemLockVerification"

    bool VerfiyLock( string actionKey, Context context, CommandStatusQueryResult actionStatus );
    /// <summary>
    /// This is the widest work-item overload. Its two flags are named for leaving out context locks
    /// or work-item locks; the shorter overloads have no such flags.
    /// </summary>
    bool VerfiyLock( string actionKey, Context context, CommandStatusQueryResult actionStatus, bool ignoreContextLocks, bool ignoreWorkItemLocks );
    bool VerifyLock( string actionKey, Context context );
    bool VerifyLock( string actionKey, Context context, bool ignoreContextLocks, bool ignoreWorkItemLocks );

    bool VerifyIAMLock( string actionKey, Context context, CommandStatusQueryResult actionStatus );
    bool VerifyIAMLock( string actionKey, Context context );

    bool VerifyWorkItemLock( string actionKey, CommandStatusQueryResult actionStatus );
    bool VerifyWorkItemLock( string actionKey );

    #endregion

    #region "WorkItemLockCondition"
    void AddWorkItemLockCondition( WorkItemLockCondition condition );

    void RemoveWorkItemLockCondition( WorkItemLockCondition condition );
    /// <summary>
    /// A condition can be removed either by the instance that was added or by its action key plus
    /// condition key. The context, available and derivat families below repeat this pair of
    /// overloads.
    /// </summary>
    void RemoveWorkItemLockCondition( string actionKey, string conditionKey );

    #endregion

    #region "WorkItemLockManagement"

    void ResetAllWorkItemLocks();
    /// <summary>
    /// This takes a work-item key, whereas ResetWorkItemLock takes an action key. KeyIdentifierType
    /// tells these two kinds of key apart.
    /// </summary>
    void ResetRelevantWorkItemLocks( string workItemKey );
    void ResetWorkItemLock( string actionKey );
    /// <summary>
    /// This is keyed by the same contextObjectKey that RegisterContextObject and
    /// ResetAllContextLocks(string) use.
    /// </summary>
    void ResetAllWorkItemContextLocks( string contextObjectKey );

    #endregion

    #region "WorkItemLockDiagnostic"

    DataSet GetDiagnosticsWorkItemLockDataSet();
    DataSet GetDiagnosticsWorkItemLockConditionDataSet( string actionKey );
    DataSet GetDiagnosticsWorkItemLockRunningWorkItems();

    #endregion

    #region "ContextLockVerification"

    bool VerifyContextLock( string actionKey, CommandStatusQueryResult actionStatus );
    bool VerifyContextLock( string actionKey );

    #endregion

    #region "ContextLockCondition"

    void AddContextLockCondition( ContextLockCondition condition );

    void RemoveContextLockCondition( ContextLockCondition condition );
    void RemoveContextLockCondition( string actionKey, string conditionKey );

    #endregion

    #region "ContextLockManagement"

    /// <summary>
    /// The object is held as plain object, so whatever GetContextObject returns for the same key
    /// must be cast by the caller.
    /// </summary>
    void RegisterContextObject( string contextObjectKey, object contextObject );
    object GetContextObject( string contextObjectKey );

    void ResetAllContextLocks();
    void ResetAllContextLocks( string contextObjectKey );
    void ResetContextLock( string actionKey );

    #endregion

    #region "ContextLockDiagnostic"

    DataSet GetDiagnosticsContextLockDataSet();
    DataSet GetDiagnosticsContextLockConditionDataSet( string actionKey );

    DataSet GetDiagnosticsContextObjectDataSet();
    #endregion

    #region "AvailableLockVerification"

    bool VerifyAvailableLock( string actionKey, CommandStatusQueryResult actionStatus );
    bool VerifyAvailableLock( string actionKey );

    #endregion

    #region "AvailableLockCondition"

    void AddAvailableLockCondition( AvailableLockCondition condition );

    void RemoveAvailableLockCondition( AvailableLockCondition conditon );
    void RemoveAvailableLockCondition( string actionKey, string conditionKey );

    #endregion

    #region "AvailableLockManagement"

    void ResetAllAvailableLocks();
    void ResetAvailableLock( string actionKey );

    #endregion

    #region "AvailableLockDiagnostic"

    DataSet GetDiagnosticsAvailableLockDataSet();
    DataSet GetDiagnosticsAvailableLockConditionDataSet( string actionKey );

    #endregion

    #region "DerivatLockVerification"

    /// <summary>
    /// The derivat verify methods take no derivat parameter. This settable property is the only
    /// derivat value the interface exposes.
    /// </summary>
    string CurrentDerivat { get; set; }
    bool VerifyDerivatLock( string actionKey, CommandStatusQueryResult actionStatus );
    bool VerifyDerivatLock( string actionKey );

    #endregion

    #region "DerivatLockCondition"

    void AddDerivatLockCondition( DerivatLockCondition condition );

    void RemoveDerivatLockCondition( DerivatLockCondition condition );
    void RemoveDerivatLockCondition( string actionKey, string conditionKey );

    #endregion

    #region "DerivatLockManagment"

    void ResetAllDerivatLocks( );
    void ResetDerivatLock( string actionKey );

    #endregion

    #region "DerivatLockDiagnostic"

    DataSet GetDiagnosticsDerivatLockDataSet();
    DataSet GetDiagnosticsDerivatConditionDataSet( string actionKey );

    #endregion

    IUseCaseLockingManager GetPrivateInstance( WorkItem parentWorkItem );
}
