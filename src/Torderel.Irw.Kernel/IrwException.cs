using System;
using System.Runtime.Serialization;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// An error of the program's kernel. It may carry the id of the message that tells the user
    /// about it, and how urgent that message is.
    /// </summary>
    [Serializable]
    public class IrwException : FrameworkException
    {
        /// <summary>An error without a text of its own.</summary>
        public IrwException()
        {
        }

        /// <summary>An error with a text.</summary>
        public IrwException(string message)
            : base(message)
        {
        }

        /// <summary>An error with a text, caused by another.</summary>
        public IrwException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>An error with a message id and text.</summary>
        public IrwException(string messageId, string message)
            : this(messageId, message, (Exception)null)
        {
        }

        /// <summary>An error with a message id, text and priority.</summary>
        public IrwException(string messageId, string message, ExceptionMessagePriority priority)
            : this(messageId, message, priority, null)
        {
        }

        /// <summary>An error with a message id and text, caused by another.</summary>
        public IrwException(string messageId, string message, Exception innerException)
            : base(message, innerException)
        {
            this.MessageId = messageId;
        }

        /// <summary>An error with a message id, text and priority, caused by another.</summary>
        public IrwException(string messageId, string message, ExceptionMessagePriority priority, Exception innerException)
            : base(message, innerException)
        {
            this.MessageId = messageId;
            this.Priority = priority;
        }

        /// <summary>Deserializes the error.</summary>
        protected IrwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>Id of the message that tells the user about the error, or null.</summary>
        public string MessageId { get; private set; }

        /// <summary>How urgent the message is.</summary>
        public ExceptionMessagePriority Priority { get; private set; }
    }

    /// <summary>Reading data from the database failed.</summary>
    [Serializable]
    public class ReadDataIrwException : IrwException
    {
        /// <summary>Reading failed with the given text, caused by another error.</summary>
        public ReadDataIrwException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Reading through a stored procedure failed.</summary>
        /// <param name="message">The text.</param>
        /// <param name="innerException">The cause.</param>
        /// <param name="storedProcedure">Whether a stored procedure was run.</param>
        public ReadDataIrwException(string message, Exception innerException, bool storedProcedure)
            : base(message, innerException)
        {
            this.StoredProcedure = storedProcedure;
        }

        /// <summary>Deserializes the error.</summary>
        protected ReadDataIrwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>Whether a stored procedure was run.</summary>
        public bool StoredProcedure { get; private set; }
    }

    /// <summary>Writing data to the database failed.</summary>
    [Serializable]
    public class UpdateDataIrwException : IrwException
    {
        /// <summary>Writing failed with the given text, caused by another error.</summary>
        public UpdateDataIrwException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected UpdateDataIrwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>An update statement failed on the server.</summary>
    [Serializable]
    public class UpdateIrwException : IrwException
    {
        /// <summary>The update failed with the given text, caused by another error.</summary>
        public UpdateIrwException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected UpdateIrwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    /// <summary>A connection to the database could not be opened.</summary>
    [Serializable]
    public class ConnectionIrwException : IrwException
    {
        /// <summary>Opening failed with the given text, caused by another error.</summary>
        public ConnectionIrwException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>No connection could be had at all, with the given text.</summary>
        /// <param name="message">The text.</param>
        /// <param name="connectionNotDetermined">True when no connection was found or made for the database
        /// (rather than one that failed to open).</param>
        public ConnectionIrwException(string message, bool connectionNotDetermined)
            : base(message)
        {
            this.ConnectionNotDetermined = connectionNotDetermined;
        }

        /// <summary>Deserializes the error.</summary>
        protected ConnectionIrwException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>Whether no connection was found or made for the database, rather than one failed to open.</summary>
        public bool ConnectionNotDetermined { get; private set; }
    }
    /// <summary>A permit to work on shared data could not be had (someone else holds it).</summary>
    [Serializable]
    public class AccessPermitException : IrwException
    {
        /// <summary>The permit was refused with the given text, caused by another error.</summary>
        public AccessPermitException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>The message that tells the user who holds the data, or null.</summary>
        public IMessageObject MessageObject { get; set; }

        /// <summary>Deserializes the error.</summary>
        protected AccessPermitException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    /// <summary>An asynchronous database operation was cancelled.</summary>
    [Serializable]
    public class AsyncCancelledException : IrwException
    {
        /// <summary>The operation was cancelled, with the given text.</summary>
        public AsyncCancelledException(string message)
            : base(message)
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected AsyncCancelledException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>An asynchronous database operation did not end in time.</summary>
    [Serializable]
    public class AsyncTimeoutException : IrwException
    {
        /// <summary>The operation timed out.</summary>
        public AsyncTimeoutException()
            : base("The asynchronous operation timed out.")
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected AsyncTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>An asynchronous database operation failed.</summary>
    [Serializable]
    public class AsyncOperationException : IrwException
    {
        /// <summary>The operation failed with the text and error code (kept as HResult), caused by another error.</summary>
        public AsyncOperationException(string message, int errorCode, Exception innerException)
            : base(message, innerException)
        {
            this.HResult = errorCode;
        }

        /// <summary>Deserializes the error.</summary>
        protected AsyncOperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
