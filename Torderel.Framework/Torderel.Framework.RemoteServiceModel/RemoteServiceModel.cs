using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Framework.RemoteServiceModel
{
    /// <summary>
    /// Marks a class as the implementation of a remote service under a configuration name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class RemoteServiceAttribute : Attribute
    {
        /// <summary>Initializes a new instance.</summary>
        public RemoteServiceAttribute(Type serviceType, string configurationName)
        {
            this.ServiceType = serviceType;
            this.ConfigurationName = configurationName;
        }

        /// <summary>Gets the service (interface) implemented.</summary>
        public Type ServiceType { get; private set; }

        /// <summary>Gets the configuration name the service is asked for by.</summary>
        public string ConfigurationName { get; private set; }
    }

    /// <summary>
    /// Thrown when a remote service cannot be reached; the caller may drop the proxy and ask again.
    /// </summary>
    [Serializable]
    public class RemoteServiceCommunicationException : Exception
    {
        /// <summary>Initializes a new instance.</summary>
        public RemoteServiceCommunicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Ends the process that hosts the services.
    /// </summary>
    public interface IHostApplicationClosingService
    {
        /// <summary>Closes the hosting process.</summary>
        void CloseHostingProcess();
    }

    /// <summary>
    /// The remote services of a work item, by service type and configuration name. The hosts of
    /// the services run in this process: a service is the class marked with a matching
    /// <see cref="RemoteServiceAttribute"/>, built in the work item at its first use.
    /// </summary>
    public class RemoteServiceCollection
    {
        private readonly WorkItem owner;
        private readonly Dictionary<string, object> proxies = new Dictionary<string, object>();

        /// <summary>Initializes a new instance for the work item.</summary>
        public RemoteServiceCollection(WorkItem owner)
        {
            Guard.ArgumentNotNull(owner, "owner");
            this.owner = owner;
        }

        /// <summary>
        /// Returns the service of the type configured under the name (the placeholder and
        /// replacements address a remote host and do not apply in-process).
        /// </summary>
        /// <returns>The service; null when none is found and <paramref name="ensureExists"/> is false.</returns>
        public object Get(Type serviceType, string configurationName, string placeholder, IDictionary<string, string> replacements, bool ensureExists)
        {
            Guard.ArgumentNotNull(serviceType, "serviceType");
            string key = Key(serviceType, configurationName);
            lock (this.proxies)
            {
                object proxy;
                if (this.proxies.TryGetValue(key, out proxy))
                {
                    return proxy;
                }

                Type implementation = FindImplementation(serviceType, configurationName);
                if (implementation == null)
                {
                    if (ensureExists)
                    {
                        throw new RemoteServiceCommunicationException(
                            "No remote service " + serviceType.FullName + " is configured as '" + configurationName + "'.", null);
                    }

                    return null;
                }

                proxy = this.owner.Items.AddNew(implementation);
                this.proxies.Add(key, proxy);
                return proxy;
            }
        }

        /// <summary>
        /// Drops the service of the type configured under the name; the next Get builds it again.
        /// </summary>
        public void Remove<TService>(string configurationName)
        {
            object proxy;
            lock (this.proxies)
            {
                string key = Key(typeof(TService), configurationName);
                if (!this.proxies.TryGetValue(key, out proxy))
                {
                    return;
                }

                this.proxies.Remove(key);
            }

            this.owner.Items.Remove(proxy);
            var disposable = proxy as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        private static string Key(Type serviceType, string configurationName)
        {
            return serviceType.FullName + "|" + configurationName;
        }

        private static Type FindImplementation(Type serviceType, string configurationName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }

                Type match = types.FirstOrDefault(t => t.IsClass && !t.IsAbstract &&
                    t.GetCustomAttributes(typeof(RemoteServiceAttribute), false).Cast<RemoteServiceAttribute>()
                        .Any(a => a.ServiceType == serviceType && a.ConfigurationName == configurationName));
                if (match != null)
                {
                    return match;
                }
            }

            return null;
        }
    }
}
