using System;
using System.Runtime.Serialization;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface {
    /// <summary>
    /// Exception which is thrown when no unique temporary table name could be created.
    /// </summary>
    [Serializable]
    public class TemporaryNameNotUniqueException : IrwException {
        /// <summary>
        /// Message used by the parameterless constructor, so a bare throw still explains that no
        /// unique temporary table name could be produced. The other constructors replace it with
        /// the caller's message.
        /// </summary>
        private const string DEFAULT = "Unable to create an unique temporary table name";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TemporaryNameNotUniqueException() : base(DEFAULT) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Associated exception message.</param>
        public TemporaryNameNotUniqueException(string message) : base(message) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">For serializing.</param>
        /// <param name="context">For serializing.</param>
        protected TemporaryNameNotUniqueException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Associated exception message.</param>
        /// <param name="innerException">Associated exception that needs to be wrapped by this exception.</param>
        public TemporaryNameNotUniqueException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
