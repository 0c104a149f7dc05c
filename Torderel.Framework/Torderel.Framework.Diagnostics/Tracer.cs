using System;
using System.Diagnostics;
using System.Globalization;
using Torderel.Framework.Diagnostics.Exceptions;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// Writes category based trace messages through <see cref="System.Diagnostics.Trace"/>. Each line carries
    /// its level and category, so a listener can filter by either.
    /// </summary>
    public static class Tracer
    {
        private static volatile bool enabled = true;

        /// <summary>
        /// Gets or sets whether trace messages are written (see <see cref="ITraceManager.TracingEnabled"/>).
        /// </summary>
        internal static bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Traces an informational message.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Information(string category, string format, params object[] args)
        {
            Write(TraceEventType.Information, category, Format(format, args));
        }

        /// <summary>
        /// Traces an exception as information.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        public static void Information(string category, Exception exception)
        {
            Write(TraceEventType.Information, category, Describe(exception));
        }

        /// <summary>
        /// Traces a verbose message.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Verbose(string category, string format, params object[] args)
        {
            Write(TraceEventType.Verbose, category, Format(format, args));
        }

        /// <summary>
        /// Traces a warning.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Warning(string category, string format, params object[] args)
        {
            Write(TraceEventType.Warning, category, Format(format, args));
        }

        /// <summary>
        /// Traces an exception as a warning.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        public static void Warning(string category, Exception exception)
        {
            Write(TraceEventType.Warning, category, Describe(exception));
        }

        /// <summary>
        /// Traces an error message.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Error(string category, string format, params object[] args)
        {
            Write(TraceEventType.Error, category, Format(format, args));
        }

        /// <summary>
        /// Traces an exception as an error.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        public static void Error(string category, Exception exception)
        {
            Write(TraceEventType.Error, category, Describe(exception));
        }

        /// <summary>
        /// Traces an exception as an error, preceded by a message.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Error(string category, Exception exception, string format, params object[] args)
        {
            Write(TraceEventType.Error, category, Format(format, args) + System.Environment.NewLine + Describe(exception));
        }

        /// <summary>
        /// Traces an exception, with its inner exceptions and stack traces, as an error.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        public static void ErrorException(string category, Exception exception)
        {
            Write(TraceEventType.Error, category, exception == null ? string.Empty : exception.ToString());
        }

        /// <summary>
        /// Traces a critical message.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="format">The message, a composite format string when <paramref name="args"/> are given.</param>
        /// <param name="args">The values of the format.</param>
        public static void Critical(string category, string format, params object[] args)
        {
            Write(TraceEventType.Critical, category, Format(format, args));
        }

        /// <summary>
        /// Traces an exception as critical.
        /// </summary>
        /// <param name="category">The trace category.</param>
        /// <param name="exception">The exception.</param>
        public static void Critical(string category, Exception exception)
        {
            Write(TraceEventType.Critical, category, Describe(exception));
        }

        /// <summary>
        /// Traces the exception of <paramref name="information"/> in full, whatever level the trace is set to,
        /// and hands it to the real-time trace so that it is kept with the recorded events.
        /// </summary>
        /// <param name="information">The exception and what caused it to be reported.</param>
        public static void ForceDefaultExceptionTraceAndSend(ExceptionTraceAndSendInformation information)
        {
            if (information == null || information.Exception == null)
            {
                return;
            }

            string text = string.Format(
                CultureInfo.InvariantCulture,
                "{0}: {1}",
                information.Trigger,
                information.Exception);
            Write(TraceEventType.Critical, TraceCategories.Default, text);
            RealTimeTracing.TraceEvent.TraceException(information.Exception);
        }

        /// <summary>
        /// Writes one line: time, level, thread, category and text.
        /// </summary>
        private static void Write(TraceEventType level, string category, string text)
        {
            if (!enabled)
            {
                return;
            }

            string line = string.Format(
                CultureInfo.InvariantCulture,
                "{0:HH:mm:ss.fff} [{1}] ({2}) {3}",
                DateTime.Now,
                level,
                System.Threading.Thread.CurrentThread.ManagedThreadId,
                text);
            Trace.WriteLine(line, category ?? TraceCategories.Default);
        }

        private static string Format(string format, object[] args)
        {
            if (format == null)
            {
                return string.Empty;
            }

            if (args == null || args.Length == 0)
            {
                return format;
            }

            try
            {
                return string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a, CultureInfo.InvariantCulture)));
            }
        }

        private static string Describe(Exception exception)
        {
            if (exception == null)
            {
                return string.Empty;
            }

            return exception.GetType().FullName + ": " + exception.Message + System.Environment.NewLine + exception.StackTrace;
        }
    }
}
