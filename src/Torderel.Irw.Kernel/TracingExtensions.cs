using System;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Writes named values into a trace scope; the layers above add overloads for their own types.
    /// </summary>
    public static class TracingExtensions
    {
        /// <summary>
        /// Writes "name = value" (a null name as "&lt;null&gt;", a null value as "null") as an extra trace line of the scope.
        /// </summary>
        /// <param name="tracer">The scope.</param>
        /// <param name="propertyName">The name of the value.</param>
        /// <param name="value">The value.</param>
        public static void TraceValue(this TraceScope tracer, string propertyName, object value)
        {
            tracer.ExtraTrace(string.Format(
                CultureInfo.InvariantCulture,
                "{0} = {1}",
                propertyName ?? "<null>",
                value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture)));
        }
    }
}
