using System;
using System.Collections.Generic;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A permit to work on shared data (a lock held against concurrent use); disposing it gives
    /// the data free again.
    /// </summary>
    public interface IAccessPermitBase : IDisposable
    {
        /// <summary>Whether the permit was given back.</summary>
        bool IsDisposed { get; }
    }

    /// <summary>
    /// Gives the work items the permits they need for their data.
    /// </summary>
    public interface IWorkItemBaseLockingManager
    {
        /// <summary>A new permit of the kind for the work item.</summary>
        /// <param name="accessPermitKey">Kind of the permit.</param>
        /// <param name="targetWorkItem">The work item that holds it.</param>
        IAccessPermitBase AddNewAccessPermitBase(string accessPermitKey, WorkItemBase targetWorkItem);

        /// <summary>A new permit for the data of the context.</summary>
        /// <param name="context">The context whose data is locked.</param>
        /// <param name="accessPermitIdentifier">Kind of the permit.</param>
        /// <param name="parameterValues">Values that name the locked data.</param>
        IAccessPermitBase GetNewAccessPermitBase(Context context, string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues);
    }
}
