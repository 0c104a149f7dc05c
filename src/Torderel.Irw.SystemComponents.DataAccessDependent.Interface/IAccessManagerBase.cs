using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.DataAccessDependent.Interface
{
    /// <summary>
    /// Hands out access permits bound to a work item or a context.
    /// </summary>
    public interface IAccessManagerBase
    {
        /// <summary>Creates a permit of the key bound to the work item.</summary>
        IAccessPermitBase AddNewAccessPermitBase(string accessPermitKey, WorkItemBase targetWorkItem);

        /// <summary>Creates a permit of the identifier bound to the context, with its parameter values.</summary>
        IAccessPermitBase GetNewAccessPermitBase(Context context, string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues);
    }
}
