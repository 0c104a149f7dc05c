/*
 * Extends the access manager base with calls that create access permits. AddNewAccessPermit takes
 * a permit key and a target work item, with an optional Context, connection identifier and
 * key-value parameters. GetNewAccessPermit takes a permit identifier with either a Context or a
 * data path plus component name, and either one string or key-value pairs.
 */
using Torderel.Irw.Kernel;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.DataAccessDependent.Interface
{
    public interface IAccessManager : IAccessManagerBase
    {
        IAccessPermit AddNewAccessPermit(string accessPermitKey, WorkItemBase targetWorkItem);
        /// <summary>
        /// The params array may be empty, so a call with a key, a work item and one string binds
        /// here and the string becomes the connection identifier.
        /// </summary>
        IAccessPermit AddNewAccessPermit(string accessPermitKey, WorkItemBase targetWorkItem, string connectionIdentifier, params KeyValuePair<string, object>[] parameterValues);
        IAccessPermit AddNewAccessPermit(string accessPermitKey, Context context, WorkItemBase targetWorkItem, params KeyValuePair<string, object>[] parameterValues);
        IAccessPermit AddNewAccessPermit(string accessPermitKey, Context context, WorkItemBase targetWorkItem, string connectionIdentifier, params KeyValuePair<string, object>[] parameterValues);

        IAccessPermit GetNewAccessPermit(Context context, string accessPermitIdentifier, string simpleAdditionalStrParam);
        IAccessPermit GetNewAccessPermit(string datapath, string specificServiceComponentName,
                                         string accessPermitIdentifier, string simpleAdditionalStrParam);

        IAccessPermit GetNewAccessPermit(Context context, string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues);

        IAccessPermit GetNewAccessPermit(string datapath, string specificServiceComponentName,
                                         string accessPermitIdentifier, params KeyValuePair<string, object>[] parameterValues);

        /// <summary>
        /// A call passing a Context, an identifier and one string binds to the
        /// simpleAdditionalStrParam overload, not to this one, because C# prefers the non-params
        /// form over an expanded params form.
        /// </summary>
        IAccessPermit GetNewAccessPermit(Context context, string accessPermitIdentifier, string connectionIdentifier, params KeyValuePair<string, object>[] parameterValues);

        /// <summary>
        /// Written with its full namespace because this file has no using for the Common interface
        /// namespace.
        /// </summary>
        ServiceResultValueBase<
            Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface.IAccessRightInfoList>
            GetCurrentAccessRightInfos(IDatabaseInfo databaseInfo);
    }
}
