using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// How urgent the message about an exception is.
    /// </summary>
    public enum ExceptionMessagePriority
    {
        /// <summary>The message may be left out.</summary>
        Low = 0,

        /// <summary>The message is to be shown.</summary>
        High = 1,

        /// <summary>The message reports an error.</summary>
        Error = 2,
    }

    /// <summary>
    /// The base of the exceptions of the framework and the program: it may carry the id of the message
    /// that tells the user about it, and how urgent that message is.
    /// </summary>
    [Serializable]
    public class FrameworkException : Exception
    {
        private const string IdName = "FrameworkException.Id";
        private const string PriorityName = "FrameworkException.Priority";

        /// <summary>Initializes a new instance of the <see cref="FrameworkException"/> class.</summary>
        public FrameworkException()
        {
        }

        /// <summary>An exception with a text.</summary>
        /// <param name="message">The text.</param>
        public FrameworkException(string message)
            : base(message)
        {
        }

        /// <summary>An exception with a text, caused by another.</summary>
        /// <param name="message">The text.</param>
        /// <param name="innerException">The cause.</param>
        public FrameworkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>An exception with a text and priority.</summary>
        /// <param name="message">The text.</param>
        /// <param name="priority">How urgent the message is.</param>
        public FrameworkException(string message, ExceptionMessagePriority priority)
            : base(message)
        {
            this.Priority = priority;
        }

        /// <summary>An exception with a text and priority, caused by another.</summary>
        /// <param name="message">The text.</param>
        /// <param name="priority">How urgent the message is.</param>
        /// <param name="innerException">The cause.</param>
        public FrameworkException(string message, ExceptionMessagePriority priority, Exception innerException)
            : base(message, innerException)
        {
            this.Priority = priority;
        }

        /// <summary>An exception with a message id and text.</summary>
        /// <param name="id">The message id.</param>
        /// <param name="message">The text.</param>
        public FrameworkException(string id, string message)
            : base(message)
        {
            this.Id = id;
        }

        /// <summary>An exception with a message id, text and priority.</summary>
        /// <param name="id">The message id.</param>
        /// <param name="message">The text.</param>
        /// <param name="priority">How urgent the message is.</param>
        public FrameworkException(string id, string message, ExceptionMessagePriority priority)
            : base(message)
        {
            this.Id = id;
            this.Priority = priority;
        }

        /// <summary>An exception with a message id and text, caused by another.</summary>
        /// <param name="id">The message id.</param>
        /// <param name="message">The text.</param>
        /// <param name="innerException">The cause.</param>
        public FrameworkException(string id, string message, Exception innerException)
            : base(message, innerException)
        {
            this.Id = id;
        }

        /// <summary>An exception with a message id, text and priority, caused by another.</summary>
        /// <param name="id">The message id.</param>
        /// <param name="message">The text.</param>
        /// <param name="priority">How urgent the message is.</param>
        /// <param name="innerException">The cause.</param>
        public FrameworkException(string id, string message, ExceptionMessagePriority priority, Exception innerException)
            : base(message, innerException)
        {
            this.Id = id;
            this.Priority = priority;
        }

        /// <summary>An exception with a message id, caused by another whose text it takes.</summary>
        /// <param name="innerException">The cause.</param>
        /// <param name="id">The message id.</param>
        public FrameworkException(Exception innerException, string id)
            : base(innerException == null ? null : innerException.Message, innerException)
        {
            this.Id = id;
        }

        /// <summary>Deserializes the exception.</summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The context.</param>
        protected FrameworkException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.Id = info.GetString(IdName);
            this.Priority = (ExceptionMessagePriority)info.GetInt32(PriorityName);
        }

        /// <summary>Gets the id of the message that tells the user about the exception, or null.</summary>
        public string Id { get; private set; }

        /// <summary>Gets how urgent the message is.</summary>
        public ExceptionMessagePriority Priority { get; private set; }

        /// <inheritdoc/>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(IdName, this.Id);
            info.AddValue(PriorityName, (int)this.Priority);
        }
    }
}
