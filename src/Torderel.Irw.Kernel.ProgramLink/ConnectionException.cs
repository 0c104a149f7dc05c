/*
 * Exception type for connection failures, built on FrameworkException, with the usual message and
 * inner-exception constructors, one taking an id, and the protected constructor that deserializing
 * a [Serializable] exception needs.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.Kernel.ProgramLink
{
    [Serializable]
    public class ConnectionException : FrameworkException
    {
        public ConnectionException(string message) : base(message) { }
        public ConnectionException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Argument order differs from the other overloads: the inner exception comes first, then
        /// an id that is handed to the base.
        /// </summary>
        public ConnectionException(Exception innerException, string id) : base(innerException, id) { }
        protected ConnectionException(SerializationInfo si, StreamingContext sc) : base(si, sc) { }
        public ConnectionException() { }
    }
}
