using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// Switches the trace output of <see cref="Tracer"/> on and off and attaches named trace listeners to it.
    /// </summary>
    public interface ITraceManager
    {
        /// <summary>
        /// Gets or sets whether the tracer writes its messages.
        /// </summary>
        bool TracingEnabled { get; set; }

        /// <summary>
        /// Creates a listener of <paramref name="listenerType"/> under <paramref name="name"/> and attaches it to the trace.
        /// </summary>
        /// <param name="name">The name of the listener; <see cref="RemoveTraceListener"/> finds it by this name.</param>
        /// <param name="listenerType">A <see cref="TraceListener"/> type with a public parameterless constructor.</param>
        /// <param name="formatterName">The name of the formatter of the lines (kept in the listener's attributes).</param>
        /// <param name="configurationSettings">Settings copied to the listener's attributes.</param>
        /// <returns>The attached listener.</returns>
        TraceListener AddNewTraceListener(string name, Type listenerType, string formatterName, IDictionary<string, object> configurationSettings);

        /// <summary>
        /// Detaches the listener with the name; nothing happens when there is none.
        /// </summary>
        /// <param name="name">The name given to <see cref="AddNewTraceListener"/>.</param>
        void RemoveTraceListener(string name);
    }
}
