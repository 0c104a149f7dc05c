/*
 * Creates named trace listeners by reflection and registers each one twice: in a name-keyed table,
 * and in the global Trace.Listeners collection, where it receives what Tracer writes. Adding under
 * a name already in use first removes the older listener from both places. Removal by name also
 * undoes both entries together, under the same lock. TracingEnabled only forwards to the static
 * Tracer.Enabled flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// The trace manager: the listeners it adds go to <see cref="Trace.Listeners"/>, where the lines of
    /// <see cref="Tracer"/> are written.
    /// </summary>
    public class TraceManager : ITraceManager
    {
        private readonly Dictionary<string, TraceListener> listeners = new Dictionary<string, TraceListener>();

        /// <inheritdoc />
        public bool TracingEnabled
        {
            get { return Tracer.Enabled; }
            set { Tracer.Enabled = value; }
        }

        /// <inheritdoc />
        public TraceListener AddNewTraceListener(string name, Type listenerType, string formatterName, IDictionary<string, object> configurationSettings)
        {
            Guard.ArgumentNotNullOrEmptyString(name, "name");
            Guard.ArgumentNotNull(listenerType, "listenerType");
            if (!typeof(TraceListener).IsAssignableFrom(listenerType))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "{0} is no trace listener.", listenerType.FullName), "listenerType");
            }

            // The listener type needs a public parameterless constructor; Activator.CreateInstance
            // throws otherwise.
            var listener = (TraceListener)Activator.CreateInstance(listenerType);
            listener.Name = name;
            if (!string.IsNullOrEmpty(formatterName))
            {
                listener.Attributes["formatter"] = formatterName;
            }

            if (configurationSettings != null)
            {
                foreach (KeyValuePair<string, object> setting in configurationSettings)
                {
                    // Settings are stored as invariant-culture strings after the formatter name,
                    // so a "formatter" key here overrides formatterName; a null value becomes an
                    // empty string.
                    listener.Attributes[setting.Key] = Convert.ToString(setting.Value, CultureInfo.InvariantCulture);
                }
            }

            lock (this.listeners)
            {
                // The old listener with this name leaves Trace.Listeners before the new one joins;
                // the lock inside RemoveTraceListener is simply re-entered by this thread.
                this.RemoveTraceListener(name);
                this.listeners.Add(name, listener);
                Trace.Listeners.Add(listener);
            }

            return listener;
        }

        /// <inheritdoc />
        public void RemoveTraceListener(string name)
        {
            lock (this.listeners)
            {
                TraceListener listener;
                // A null or unknown name does nothing.
                if (name != null && this.listeners.TryGetValue(name, out listener))
                {
                    this.listeners.Remove(name);
                    Trace.Listeners.Remove(listener);
                }
            }
        }
    }
}
