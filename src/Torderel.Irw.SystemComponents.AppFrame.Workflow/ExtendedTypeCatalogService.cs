using System;
using System.Collections.Generic;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Bietet die Möglichkeit, auf einfache Art und Weise Typen zu erstellen, zu laden und abzufragen
    /// </summary>
    [Service(typeof(IExtendedTypeCatalogService), AddOnDemand = true)]
    public class ExtendedTypeCatalogService : ServiceBase, IExtendedTypeCatalogService
    {
        #region Fields (2)

        /// <summary>
        /// Objects stay in here only long enough for dependency injection; each public method that
        /// adds empties it again at once.
        /// </summary>
        private readonly ManagedObjectCollection<object> managedObjectCollection;
        /// <summary>
        /// Assigned only through TypeCatalogService. All the create and get methods dereference it,
        /// so it has to be injected before they are called.
        /// </summary>
        private ITypeCatalog typeCatalogService;
        #endregion Fields

        #region Constructors (1)
        /// <summary>
        /// Initializes a new instance of the <see cref="ExtendedTypeCatalogService"/> class.
        /// </summary>
        /// <param name="workItem">Das WorkItem.</param>
        public ExtendedTypeCatalogService([ServiceDependency] WorkItem workItem)
        {
            Guard.ArgumentNotNull(workItem, "workItem");

            // Adding to this collection places the object in the work item's items. The inject
            // methods rely on that add alone to wire dependencies.
            this.managedObjectCollection = new ManagedObjectCollection<object>(workItem.Items);
        }

        #endregion Constructors

        #region Methods (6)
        /// <summary>
        /// Erstellt eine Instanz des Typs, der mit dem übergebenen key registriert wurde.
        /// Dieser Key muss von byte satrieren sein.
        /// Die Werte müssen wieder vom Typobject sein.
        /// </summary>
        /// <param name="key">der Service-Schlüssel</param>
        /// <param name="args">zusätzliche Parameter</param>
        /// <returns>Instanz.</returns>
        public object CreateInstance(string key, params object[] args)
        {
            Guard.ArgumentMatchesCondition(!string.IsNullOrEmpty(key), "key");

            Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService.CreateInstance(key/args): Called with valid parameters.");

            // An unregistered key gives a null type. In that case the method returns null after a
            // trace instead of throwing.
            Type result = this.typeCatalogService.GetRegisteredType(key, false);

            object instance = null;

            if (result != null)
            {
                // Args are matched against the registered type's constructors. No match throws; it
                // is not reported as a null return.
                instance = Activator.CreateInstance(result, args);
            }

            // Callers must check for null; a missing registration is only traced.
            if (instance == null)
            {
                Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService(key/args).CreateInstance: Activator.CreateInstance failed!.");
            }

            return instance;
        }

        /// <summary>
        /// Creates an instance from the specified keyType parameter
        /// </summary>
        /// <param name="keyType">the service type</param>
        /// <param name="args">additional arguments</param>
        /// <returns>instance of keyType</returns>
        public object CreateInstance(Type keyType, params object[] args)
        {
            Guard.ArgumentNotNull(keyType, "keyType");

            Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService.CreateInstance(keyType/args): Called with valid parameters.");

            Type result = this.typeCatalogService.GetRegisteredType(keyType, false);

            object instance = null;

            if (result != null)
            {
                instance = Activator.CreateInstance(result, args);
            }

            if (instance == null)
            {
                Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService(keyType/args).CreateInstance: Activator.CreateInstance failed!.");
            }

            return instance;
        }

        /// <summary>
        /// Creates an instance from the key we supply. The instance will be created by Key
        /// </summary>
        /// <param name="key">the service type</param>
        /// <param name="typeArgument">the specialized type argument</param>
        /// <param name="args">additional arguments</param>
        /// <returns>Instance</returns>
        public object CreateInstance(string key, Type typeArgument, params object[] args)
        {
            Guard.ArgumentMatchesCondition(!String.IsNullOrEmpty(key), "key");

            Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService.CreateInstance<T>(key/args): Called with valid parameters.");

            Type result = this.typeCatalogService.GetRegisteredType(key, false);

            object instance = null;

            if (result != null)
            {
                // Only generic types are closed over typeArgument; non-generic types ignore it.
                // Exactly one argument is supplied, so a definition with more type parameters
                // throws.
                if (result.IsGenericType)
                {
                    result = result.MakeGenericType(typeArgument);
                }
                instance = Activator.CreateInstance(result, args);
            }

            if (instance == null)
            {
                Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService<T>(key/args).CreateInstance: Activator.CreateInstance failed!.");
            }

            return instance;
        }

        /// <summary>
        /// Creates an instance from the specified keyType parameter
        /// </summary>
        /// <param name="keyType">the service type</param>
        /// <param name="typeArgument">the specialized type argument</param>
        /// <param name="args">additional arguments</param>
        /// <returns>instance of keyType</returns>
        public object CreateInstance(Type keyType, Type typeArgument, params object[] args)
        {
            Guard.ArgumentNotNull(keyType, "keyType");

            Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService.CreateInstance<T>(keyType/args): Called with valid parameters.");

            Type result = this.typeCatalogService.GetRegisteredType(keyType, false);

            object instance = null;

            if (result != null)
            {
                // Same rule as the key overload: a single type argument, and it is used only for
                // generic registrations.
                if (result.IsGenericType)
                {
                    result = result.MakeGenericType(typeArgument);
                }
                instance = Activator.CreateInstance(result, args);
            }

            if (instance == null)
            {
                Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService<T>(keyType/args).CreateInstance: Activator.CreateInstance failed!.");
            }

            return instance;
        }

        /// <summary>
        /// Returns the Service from the specified type.
        /// </summary>
        /// <param name="parentWorkItem">WorkItem which will contain the service</param>
        /// <param name="serviceKey">the service key</param>
        /// <returns>instance of the service</returns>
        public object GetService(WorkItem parentWorkItem, string serviceKey)
        {
            Guard.ArgumentNotNull(parentWorkItem, "parentWorkItem");
            Guard.ArgumentNotNullOrEmptyString(serviceKey, "serviceKey");

            Tracer.Information(TraceCategories.Default, "ExtendedTypeCatalogService.GetService: Called with valid parameters.");

            // Each work item gets at most one instance per registered type. Later calls return the
            // one already in parentWorkItem.Services.
            Type result = this.typeCatalogService.GetRegisteredType(serviceKey);

            if (result != null)
            {
                if (parentWorkItem.Services.Contains(result))
                {
                    return parentWorkItem.Services.Get(result);
                }
                // AddNew registers the instance with the parent work item, which then holds it for
                // later calls.
                return parentWorkItem.Services.AddNew(result);
            }

            // An unregistered key gives null, not an exception.
            return null;
        }


        /// <summary>
        /// Creates an object instance from the serviceKey and injects all dependencies
        /// </summary>
        /// <param name="objectKey">the object type</param>
        /// <returns>the newly instanciated object</returns>
        public object GetObjectAndInjectDependencies(string objectKey)
        {
            Guard.ArgumentNotNullOrEmptyString(objectKey, "objectKey");

            // A fresh GUID name means the add can never collide with an existing entry under the
            // same name.
            string objName = Guid.NewGuid().ToString();

            object newObj = this.managedObjectCollection.AddNew(this.typeCatalogService.GetRegisteredType(objectKey),
                 objName);

            // The collection is emptied straight after injection, so the returned object is held
            // only by the caller.
            this.RemoveAllManagedObjectCollectionItems();

            return newObj;
        }

        /// <summary>
        /// Injects all dependencies into a non service object
        /// </summary>
        /// <param name="obj">the object which dependencies will be injected</param>
        public void InjectDependencies(object obj)
        {
            Guard.ArgumentNotNull(obj, "obj");

            this.managedObjectCollection.Add(obj);

            this.RemoveAllManagedObjectCollectionItems();
        }

        /// <summary>
        /// Method to remove all items of the ManagedObjectCollection
        /// </summary>
        private void RemoveAllManagedObjectCollectionItems()
        {
            // Values are copied first because removing entries while enumerating the same
            // collection would invalidate the enumerator. Everything it enumerates is removed, not
            // only the object just added.
            var toRemove = new List<object>();
            foreach (var item in this.managedObjectCollection)
            {
                toRemove.Add(item.Value);
            }

            foreach (object removeItem in toRemove)
            {
                this.managedObjectCollection.Remove(removeItem);
            }
            toRemove.Clear();
        }
        #endregion Methods

        #region Properties (1)

        /// <summary>
        /// Gets or sets the typecatalog service.
        /// </summary>
        /// <value>The typecatalog service.</value>
        [ServiceDependency(Type = typeof(ITypeCatalog))]
        public ITypeCatalog TypeCatalogService
        {
            get { return this.typeCatalogService; }
            set
            {
                // Null is rejected, so the field is never null once injection has run.
                Guard.ArgumentNotNull(value, "value");
                this.typeCatalogService = value;
            }
        }
        #endregion Properties
    }
}
