using System;
using System.Diagnostics;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// Single events of the real-time trace: texts, errors, exceptions and failed assertions.
    /// </summary>
    public static class TraceEvent
    {
        /// <summary>
        /// Traces a text.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void Trace(string text)
        {
            Write("Event", OPCode.General.Text, ObjectId.None, ObjectId.None, text, null);
        }

        /// <summary>
        /// Traces an event.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="text">The text.</param>
        /// <param name="data">Additional numbers.</param>
        public static void Trace(OPCode code, string text, params int[] data)
        {
            Write("Event", code, ObjectId.None, ObjectId.None, text, data);
        }

        /// <summary>
        /// Traces an event of an object.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="text">The text.</param>
        /// <param name="data">Additional numbers.</param>
        public static void Trace(OPCode code, ObjectId objectId, string text, params int[] data)
        {
            Write("Event", code, objectId, ObjectId.None, text, data);
        }

        /// <summary>
        /// Traces an event of an object with a parent object.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="objectId">The id of the object.</param>
        /// <param name="parentId">The id of the parent object.</param>
        /// <param name="text">The text.</param>
        /// <param name="data">Additional numbers.</param>
        public static void Trace(OPCode code, ObjectId objectId, ObjectId parentId, string text, params int[] data)
        {
            Write("Event", code, objectId, parentId, text, data);
        }

        /// <summary>
        /// Traces an exception as an error.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public static void TraceError(Exception exception)
        {
            TraceError(OPCode.General.Error, exception);
        }

        /// <summary>
        /// Traces an exception as an error of an operation.
        /// </summary>
        /// <param name="code">The operation code.</param>
        /// <param name="exception">The exception.</param>
        public static void TraceError(OPCode code, Exception exception)
        {
            Write("Error", code, ObjectId.None, ObjectId.None, exception == null ? null : exception.GetType().FullName + ": " + exception.Message, null);
        }

        /// <summary>
        /// Traces an exception in full (type, message, inner exceptions and stack).
        /// </summary>
        /// <typeparam name="T">The type of the exception.</typeparam>
        /// <param name="exception">The exception.</param>
        /// <returns>The exception, so that it can be thrown.</returns>
        public static T TraceException<T>(this T exception)
            where T : Exception
        {
            Write("Exception", OPCode.General.Exception, ObjectId.None, ObjectId.None, exception == null ? null : exception.ToString(), null);
            return exception;
        }

        /// <summary>
        /// Traces a failed assertion when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition that should hold.</param>
        /// <param name="message">What was expected.</param>
        /// <param name="data">Additional numbers.</param>
        public static void Assert(bool condition, string message, params int[] data)
        {
            if (!condition)
            {
                Write("Assert", OPCode.General.Assert, ObjectId.None, ObjectId.None, message, data);
            }
        }

        /// <summary>
        /// Traces a failed assertion of an object when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition that should hold.</param>
        /// <param name="message">What was expected.</param>
        /// <param name="objectId">The id of the object.</param>
        public static void Assert(bool condition, string message, ObjectId objectId)
        {
            if (!condition)
            {
                Write("Assert", OPCode.General.Assert, objectId, ObjectId.None, message, null);
            }
        }

        /// <summary>
        /// Traces a failed assertion of a traceable object when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition that should hold.</param>
        /// <param name="message">What was expected.</param>
        /// <param name="traceable">The traceable object.</param>
        public static void Assert(bool condition, string message, ITraceable traceable)
        {
            Assert(condition, message, traceable.GetObjectId());
        }

        /// <summary>
        /// Traces a failed assertion with a number (such as an error code) when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition that should hold.</param>
        /// <param name="data">The numbers to trace.</param>
        public static void Assert(bool condition, params int[] data)
        {
            Assert(condition, null, data);
        }

        /// <summary>
        /// Traces that the calling member, which is obsolete, was called.
        /// </summary>
        public static void Obsolete()
        {
            var method = new StackFrame(1, false).GetMethod();
            string name = method == null ? null : method.DeclaringType + "." + method.Name;
            Write("Obsolete", OPCode.General.Obsolete, ObjectId.None, ObjectId.None, name, null);
        }

        private static void Write(string kind, OPCode code, ObjectId objectId, ObjectId parentId, string text, int[] data)
        {
            RealTimeTrace.Write(kind, RealTimeTrace.CurrentDepth, code, objectId, parentId, text, data, -1);
        }
    }
}
