using System;
using System.Collections;
using System.Collections.Generic;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.Collections
{
    /// <summary>
    /// The services of a work item. A lookup that finds nothing here goes on to the parent work
    /// item's services, up to the root. A service added "on demand" is built at its first lookup.
    /// </summary>
    public class ServiceCollection : IEnumerable<KeyValuePair<Type, object>>
    {
        private readonly WorkItem owner;
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Type> onDemand = new Dictionary<Type, Type>();
        private readonly HashSet<object> built = new HashSet<object>();

        /// <summary>
        /// Creates the services of <paramref name="owner"/>.
        /// </summary>
        public ServiceCollection(WorkItem owner)
        {
            this.owner = owner;
        }

        #region Add

        /// <summary>Registers an existing object as the service <typeparamref name="TService"/>.</summary>
        public void Add<TService>(TService serviceInstance)
        {
            this.Add(typeof(TService), serviceInstance);
        }

        /// <summary>
        /// Registers an existing object as the service <paramref name="serviceType"/>; the object is
        /// built up (dependencies and events) in the owning work item.
        /// </summary>
        public void Add(Type serviceType, object serviceInstance)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            if (serviceInstance == null)
            {
                throw new ArgumentNullException("serviceInstance");
            }

            this.ThrowIfRegistered(serviceType);
            lock (this.services)
            {
                this.services[serviceType] = serviceInstance;
            }

            this.owner.Builder.BuildUp(this.owner, serviceInstance.GetType(), serviceInstance, null, false);
        }

        /// <summary>Builds a <typeparamref name="TService"/> and registers it under its own type.</summary>
        public TService AddNew<TService>()
        {
            return (TService)this.AddNew(typeof(TService), typeof(TService));
        }

        /// <summary>Builds a <typeparamref name="TService"/> and registers it as <typeparamref name="TRegisterAs"/>.</summary>
        public TService AddNew<TService, TRegisterAs>()
            where TService : TRegisterAs
        {
            return (TService)this.AddNew(typeof(TService), typeof(TRegisterAs));
        }

        /// <summary>Builds an object of <paramref name="serviceType"/> and registers it under that type.</summary>
        public object AddNew(Type serviceType)
        {
            return this.AddNew(serviceType, serviceType);
        }

        /// <summary>Builds an object of <paramref name="serviceType"/> and registers it as <paramref name="registerAs"/>.</summary>
        public object AddNew(Type serviceType, Type registerAs)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            if (registerAs == null)
            {
                throw new ArgumentNullException("registerAs");
            }

            this.ThrowIfRegistered(registerAs);
            object service = this.owner.Builder.BuildUp(this.owner, serviceType, null, null, false);
            lock (this.services)
            {
                this.services[registerAs] = service;
                this.built.Add(service);
            }

            return service;
        }

        /// <summary>
        /// Registers <paramref name="serviceType"/> as <paramref name="registerAs"/>; the object is
        /// built the first time the service is asked for.
        /// </summary>
        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            this.ThrowIfRegistered(registerAs ?? serviceType);
            lock (this.services)
            {
                this.onDemand[registerAs ?? serviceType] = serviceType;
            }
        }

        /// <summary>
        /// Registers an object for <paramref name="serviceType"/> in this work item only and
        /// returns the key that <see cref="UnregisterDependency"/> takes.
        /// </summary>
        public DependencyResolutionLocatorKey RegisterDependency(Type serviceType, object serviceInstance)
        {
            lock (this.services)
            {
                this.services[serviceType] = serviceInstance;
            }

            return new DependencyResolutionLocatorKey(serviceType, null);
        }

        /// <summary>Removes what <see cref="RegisterDependency"/> registered.</summary>
        public void UnregisterDependency(DependencyResolutionLocatorKey key)
        {
            if (key != null)
            {
                lock (this.services)
                {
                    this.services.Remove(key.Type);
                }
            }
        }

        #endregion

        #region Get

        /// <summary>Gets the service, or null when it is not registered.</summary>
        public TService Get<TService>()
        {
            return (TService)this.Get(typeof(TService), false);
        }

        /// <summary>Gets the service; when <paramref name="ensureExists"/> is true a missing service throws.</summary>
        public TService Get<TService>(bool ensureExists)
        {
            return (TService)this.Get(typeof(TService), ensureExists);
        }

        /// <summary>Gets the service, or null when it is not registered.</summary>
        public object Get(Type serviceType)
        {
            return this.Get(serviceType, false);
        }

        /// <summary>
        /// Gets the service from this work item or the nearest parent that has it. A work item
        /// type asked for is answered by the nearest work item of that type. When
        /// <paramref name="ensureExists"/> is true a missing service throws
        /// <see cref="ServiceMissingException"/>.
        /// </summary>
        public object Get(Type serviceType, bool ensureExists)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            for (WorkItem workItem = this.owner; workItem != null; workItem = workItem.Parent)
            {
                object service;
                if (workItem.Services.TryGetLocal(serviceType, out service))
                {
                    return service;
                }

                if (typeof(WorkItem).IsAssignableFrom(serviceType) && serviceType.IsInstanceOfType(workItem))
                {
                    return workItem;
                }
            }

            if (ensureExists)
            {
                throw new ServiceMissingException(serviceType);
            }

            return null;
        }

        /// <summary>Tells whether the service is registered here or in a parent work item.</summary>
        public bool Contains(Type serviceType)
        {
            for (WorkItem workItem = this.owner; workItem != null; workItem = workItem.Parent)
            {
                if (workItem.Services.ContainsLocal(serviceType))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Tells whether the service is registered in this work item itself.</summary>
        public bool ContainsLocal(Type serviceType)
        {
            lock (this.services)
            {
                return this.services.ContainsKey(serviceType) || this.onDemand.ContainsKey(serviceType);
            }
        }

        #endregion

        #region Remove

        /// <summary>Removes the service from this work item.</summary>
        public void Remove<TService>()
        {
            this.Remove(typeof(TService));
        }

        /// <summary>
        /// Removes the service from this work item and tears it down, unless it is still registered
        /// under another type.
        /// </summary>
        public void Remove(Type serviceType)
        {
            object service;
            lock (this.services)
            {
                this.onDemand.Remove(serviceType);
                if (!this.services.TryGetValue(serviceType, out service))
                {
                    return;
                }

                this.services.Remove(serviceType);
                if (this.services.ContainsValue(service))
                {
                    return;
                }
            }

            this.owner.Builder.TearDown(this.owner, service);
        }

        #endregion

        /// <summary>Enumerates the services registered in this work item itself, by the type they are registered as.</summary>
        public IEnumerator<KeyValuePair<Type, object>> GetEnumerator()
        {
            lock (this.services)
            {
                return new List<KeyValuePair<Type, object>>(this.services).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        internal bool TryGetLocal(Type serviceType, out object service)
        {
            Type onDemandType;
            lock (this.services)
            {
                if (this.services.TryGetValue(serviceType, out service))
                {
                    return true;
                }

                if (!this.onDemand.TryGetValue(serviceType, out onDemandType))
                {
                    return false;
                }

                this.onDemand.Remove(serviceType);
            }

            try
            {
                service = this.AddNew(onDemandType, serviceType);
            }
            catch
            {
                // A build that fails keeps the registration, so a later lookup tries again.
                lock (this.services)
                {
                    this.onDemand[serviceType] = onDemandType;
                }

                throw;
            }

            return true;
        }

        /// <summary>Tears down all services of this work item (when it terminates); those it built are disposed.</summary>
        internal void Clear()
        {
            List<object> all;
            lock (this.services)
            {
                all = new List<object>(this.services.Values);
                this.services.Clear();
                this.onDemand.Clear();
            }

            foreach (object service in new HashSet<object>(all))
            {
                if (!(service is WorkItem))
                {
                    this.owner.Builder.TearDown(this.owner, service);
                    if (this.built.Remove(service))
                    {
                        (service as IDisposable)?.Dispose();
                    }
                }
            }
        }

        private void ThrowIfRegistered(Type serviceType)
        {
            if (this.ContainsLocal(serviceType))
            {
                throw new ArgumentException(string.Format("A service of type {0} is already registered.", serviceType));
            }
        }
    }
}
