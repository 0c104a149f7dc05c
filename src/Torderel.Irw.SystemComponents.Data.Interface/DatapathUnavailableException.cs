using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Thrown when no valid data path is found for the database of a metadata service.
    /// </summary>
    [Serializable]
    public class DatapathUnavailableException : IrwException
    {
        /// <summary>
        /// Initializes a new instance with the id of the message and its text.
        /// </summary>
        /// <param name="messageId">The id of the message (e.g. "Torderel.Irw.Basis.44049").</param>
        /// <param name="message">The text.</param>
        public DatapathUnavailableException(string messageId, string message)
            : base(message)
        {
            this.MessageId = messageId;
        }

        /// <summary>Gets the id of the message.</summary>
        public string MessageId { get; private set; }
    }
}
