using System;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Creates the types registered in the type catalog by key or interface type, with their
    /// dependencies injected.
    /// </summary>
    public interface IExtendedTypeCatalogService
    {
        /// <summary>A new instance of the type registered under the key.</summary>
        object CreateInstance(string key, params object[] args);

        /// <summary>A new instance of the type registered for the type.</summary>
        object CreateInstance(Type keyType, params object[] args);

        /// <summary>The service registered under the key, from the work item (added when missing).</summary>
        object GetService(WorkItem parentWorkItem, string serviceKey);

        /// <summary>A new instance of the type registered under the key, with its dependencies injected.</summary>
        object GetObjectAndInjectDependencies(string objectKey);

        /// <summary>Injects the dependencies of the object.</summary>
        void InjectDependencies(object obj);
    }
}
