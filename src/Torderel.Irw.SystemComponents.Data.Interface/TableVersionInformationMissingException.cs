using System;
using System.Runtime.Serialization;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface {
    /// <summary>
    /// Exception which is thrown when an invalid attempt is made to retrieve a version column from a table
    /// (table is not enabled for versioning or missing required run time information).
    /// </summary>
    [Serializable]
    public class TableVersionInformationMissingException : IrwException {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TableVersionInformationMissingException() {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Associated exception message.</param>
        public TableVersionInformationMissingException(string message) : base(message) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">For serializing.</param>
        /// <param name="context">For serializing.</param>
        protected TableVersionInformationMissingException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Associated exception message.</param>
        /// <param name="innerException">Associated exception that needs to be wrapped by this exception.</param>
        public TableVersionInformationMissingException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
