using System;
using System.Collections;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.PlugInModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.PlugIn
{
    /// <summary>
    /// Implements the interface <see cref="Torderel.Irw.SystemComponents.AppFrame.Interface.ISpecificImplementationManager"/>.
    /// </summary>
    [Torderel.Framework.PlugInModel.Service(typeof(ISpecificImplementationManager), AddOnDemand = true)]
    public sealed class SpecificImplementationManager : ISpecificImplementationManager
    {
        /// <summary>
        /// The key is a SpecificImplementationIdentifier, so equality depends on how that type
        /// compares; values may be null.
        /// </summary>
        private readonly System.Collections.Hashtable instances = new Hashtable();
        private readonly object lockObject = new object();

        #region ISpecificImplementationManager implementation

        /// <summary>
        /// Registers a instance of a specific interface pack under the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier under which the instance is registered.</param>
        /// <param name="instance">The specific instance which should be registered.</param>
        /// <exception cref="IrwException">Duplicate key</exception>
        public void RegisterInstance(SpecificImplementationIdentifier identifier, object instance)
        {
            bool lockTaken = false;

            try
            {
                // The lock is taken before the argument checks, so a failed check still goes
                // through the finally block and releases it.
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                Guard.ArgumentNotNull(identifier, "identifier");
                
                if (instances.ContainsKey(identifier))
                {
                    // Registering under an existing key always throws; call UnregisterInstance
                    // first to replace an instance.
                    throw new IrwException("SpecificImplementationManager: Duplicate Key.");
                }

                instances.Add(identifier, instance);
                
                TraceEvent.Trace(TracingOpcodes.Register,
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                "{0}, {1}, {2}",
                                identifier.ComponentName,
                                identifier.SpecificInterfaceType.FullName,
                                instance == null ? "(null)" : instance.ToString()));
            }
            catch (Exception ex)
            {
                // Every failure is traced and then rethrown to the caller, including the
                // duplicate-key case.
                TraceEvent.TraceError(ex);
                throw;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }

        /// <summary>
        /// Unregisters the instance registered under the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier identifying an instance in the internal lookup table.</param>
        public void UnregisterInstance(SpecificImplementationIdentifier identifier)
        {
            bool lockTaken = false;

            try
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                Guard.ArgumentNotNull(identifier, "identifier");

                // Unregistering an unknown identifier does nothing and raises no error.
                if (instances.ContainsKey(identifier))
                {
                    instances.Remove(identifier);

                    TraceEvent.Trace(TracingOpcodes.Unregister,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                    "{0}, {1}",
                                    identifier.ComponentName,
                                    identifier.SpecificInterfaceType.FullName));
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceError(ex);
                throw;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }
        }

        /// <summary>
        /// Gets the instance registered under the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier identifying an instance in the internal lookup table.</param>
        /// <returns>The instance registered under the specified identifier.</returns>
        /// <exception cref="IrwException">Registered instance not found</exception>
        public object GetInstance(SpecificImplementationIdentifier identifier)
        {
            object implementation = null;

            bool lockTaken = false;

            try
            {
                System.Threading.Monitor.Enter(lockObject, ref lockTaken);

                Guard.ArgumentNotNull(identifier, "identifier");

                // A missing key throws, while a key registered with null returns null; callers
                // must handle both.
                if (instances.ContainsKey(identifier) == false)
                {
                    TraceEvent.Trace(TracingOpcodes.GetInstance,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                    "{0}, {1}",
                                    identifier.ComponentName,
                                    identifier.SpecificInterfaceType.FullName));
                    
                    throw new IrwException("SpecificImplementationManager: No instance registered under the specified identifier.");
                }

                implementation = instances[identifier];
                if (implementation==null)
                {
                    string childTypeName = "(null)";
                    TraceEvent.Trace(TracingOpcodes.GetInstance,
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                    "{0}, {1}, {2}",
                                    identifier.ComponentName,
                                    identifier.SpecificInterfaceType.FullName,
                                    childTypeName));
                }
            }
            catch (Exception ex)
            {
                TraceEvent.TraceError(ex);
                throw;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(lockObject);
                }
            }

            return implementation;
        }

        /// <summary>
        /// Returns whether an instance of a specific interface pack is already registered or not.
        /// </summary>
        /// <param name="identifier">The identifier we are looking for.</param>
        /// <returns>
        /// True, if instance is already registered, else false.
        /// </returns>
        public bool ExistsInstance(SpecificImplementationIdentifier identifier)
        {
            // A null identifier is not checked here, so Hashtable throws ArgumentNullException.
            lock (lockObject)
            {
                if (instances.ContainsKey(identifier))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the first instance of the specified type.
        /// </summary>
        /// <param name="type">The requested type.</param>
        /// <returns>The requested object instance.</returns>
        private object GetFirstInstance(Type type)
        {
            object ret = null;

            foreach (SpecificImplementationIdentifier identifier in instances.Keys)
            {
                if (string.Compare(identifier.SpecificInterfaceType.FullName, type.FullName, StringComparison.Ordinal) == 0)
                {
                    ret = instances[identifier];
                    break;
                }
            }

            return ret;
        }
        #endregion
    }
}
