using System;

namespace Torderel.Framework.Events.Messages
{
    /// <summary>
    /// The data of an event about a message: the link the user followed and the message.
    /// </summary>
    /// <typeparam name="T">The type of the data.</typeparam>
    public class MessageEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public MessageEventArgs(object linkId, T data)
        {
            this.LinkId = linkId;
            this.Data = data;
        }

        /// <summary>Gets the id of the link.</summary>
        public object LinkId { get; private set; }

        /// <summary>Gets the data (the message).</summary>
        public T Data { get; private set; }
    }
}
