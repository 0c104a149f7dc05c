using System;

namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// Tracing through the <see cref="TraceObject"/> of an <see cref="ITraceable"/>. A null traceable is
    /// traced as no object.
    /// </summary>
    public static class Traceable
    {
        /// <summary>
        /// Gives the object id of a traceable object.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <returns>Its id, or <see cref="ObjectId.None"/>.</returns>
        public static ObjectId GetObjectId(this ITraceable self)
        {
            TraceObject traceObject = self == null ? null : self.TraceObject;
            return traceObject == null ? ObjectId.None : traceObject.ObjectId;
        }

        /// <summary>
        /// Gives the time since the trace object of a traceable object was created.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <returns>The time in microseconds; 0 for null.</returns>
        public static long GetLifetime(this ITraceable self)
        {
            TraceObject traceObject = self == null ? null : self.TraceObject;
            return traceObject == null ? 0 : traceObject.Lifetime;
        }

        /// <summary>
        /// Records an error for the object and traces the exception.
        /// </summary>
        /// <typeparam name="T">The type of the exception.</typeparam>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>The exception, so that it can be thrown.</returns>
        public static T Error<T>(ITraceable self, T exception)
            where T : Exception
        {
            TraceObject traceObject = self == null ? null : self.TraceObject;
            if (traceObject != null)
            {
                traceObject.SetError();
            }

            RealTimeTrace.Write(
                "Exception",
                RealTimeTrace.CurrentDepth,
                traceObject == null ? OPCode.General.Exception : traceObject.OPCode,
                GetObjectId(self),
                ObjectId.None,
                exception == null ? null : exception.ToString(),
                null,
                -1);
            return exception;
        }

        /// <summary>
        /// Records an error for the object and traces the exception, as <c>this.Error(exception)</c>.
        /// (<see cref="Error{T}(ITraceable, T)"/> stays a plain method, because a <c>using static</c> of this
        /// class makes no extension method callable as <c>Error(this, exception)</c>.)
        /// </summary>
        /// <typeparam name="TSelf">The type of the traceable object.</typeparam>
        /// <typeparam name="T">The type of the exception.</typeparam>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>The exception, so that it can be thrown.</returns>
        public static T Error<TSelf, T>(this TSelf self, T exception)
            where TSelf : ITraceable
            where T : Exception
        {
            return Error((ITraceable)self, exception);
        }

        /// <summary>
        /// Records an error for the object and traces the reason.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="reason">Why the object failed.</param>
        public static void Error(this ITraceable self, string reason)
        {
            TraceObject traceObject = self == null ? null : self.TraceObject;
            if (traceObject != null)
            {
                traceObject.SetError();
            }

            RealTimeTrace.Write(
                "Error",
                RealTimeTrace.CurrentDepth,
                traceObject == null ? OPCode.General.Error : traceObject.OPCode,
                GetObjectId(self),
                ObjectId.None,
                reason,
                null,
                -1);
        }

        /// <summary>
        /// Traces an event of the object.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="code">The operation code.</param>
        /// <param name="text">The text.</param>
        /// <param name="data">Additional numbers.</param>
        public static void TraceEvent(this ITraceable self, OPCode code, string text, params int[] data)
        {
            RealTimeTrace.Write("Event", RealTimeTrace.CurrentDepth, code, GetObjectId(self), ObjectId.None, text, data, -1);
        }

        /// <summary>
        /// Opens a simple scope on the object.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="code">The operation code.</param>
        /// <param name="text">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        /// <returns>The scope; dispose it to close it.</returns>
        public static SimpleTraceScope SimpleScope(this ITraceable self, OPCode code, string text = null, params int[] data)
        {
            return new SimpleTraceScope(code, GetObjectId(self), text, data);
        }

        /// <summary>
        /// Opens a nested scope on the object.
        /// </summary>
        /// <param name="self">The traceable object, or null.</param>
        /// <param name="code">The operation code.</param>
        /// <param name="text">The text of the scope.</param>
        /// <param name="data">Additional numbers.</param>
        /// <returns>The scope; dispose it to close it.</returns>
        public static global::Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope TraceScope(this ITraceable self, OPCode code, string text, params int[] data)
        {
            return new global::Torderel.Framework.Diagnostics.RealTimeTracing.TraceScope(code, GetObjectId(self), text, data);
        }

        /// <summary>
        /// Creates and opens the trace object of a child of <paramref name="parent"/>.
        /// </summary>
        /// <param name="parent">The traceable parent, or null.</param>
        /// <param name="code">The operation code of the child.</param>
        /// <param name="title">The title of the child.</param>
        /// <param name="data">Additional numbers.</param>
        /// <returns>The opened trace object of the child.</returns>
        public static TraceObject CreateChild(ITraceable parent, OPCode code, string title, params int[] data)
        {
            var child = new TraceObject(code, ObjectId.New(), GetObjectId(parent), title, 0, data);
            child.Open();
            return child;
        }
    }
}
