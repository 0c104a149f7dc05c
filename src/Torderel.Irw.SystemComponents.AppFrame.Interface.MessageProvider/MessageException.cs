namespace Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Thrown when a message provider is configured wrongly or cannot read its messages; it hides
    /// the data access errors from the callers.
    /// </summary>
    [Serializable]
    public class MessageException : Exception
    {
        /// <summary>Initializes a new instance with the message.</summary>
        public MessageException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance with the message and the error it wraps.</summary>
        public MessageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance from serialized data.</summary>
        protected MessageException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
