using System;
using System.Runtime.Serialization;

using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Description: Represents errors during UseCase execution and access.
    /// Category: Exceptions
    /// </summary>
    [Serializable]
    public class UseCaseLauncherException : FrameworkException
    {
        /// <summary> Constructor for deserialization. </summary>
        protected UseCaseLauncherException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string message, ExceptionMessagePriority priority)
            : base(message, priority)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string message, ExceptionMessagePriority priority, Exception innerException)
            : base(message, priority, innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string id, string message)
            : base(id, message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string id, string message, ExceptionMessagePriority priority)
            : base(id, message, priority)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string id, string message, Exception innerException)
            : base(id, message, innerException)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public UseCaseLauncherException(string id, string message, ExceptionMessagePriority priority, Exception innerException)
            : base(id, message, priority, innerException)
        {
        }
    }
}
