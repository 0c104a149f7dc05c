using System;
using System.Runtime.Serialization;

using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface {
    /// <summary>
    /// Exception which is thrown when an invalid attempt to refresh a statement was made
    /// (less resultset than defined by the target).
    /// </summary>
    [Serializable]
    public class StatementNotRefreshableException : IrwException {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public StatementNotRefreshableException() {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message, e.g. why the statement could not be refreshed.</param>
        public StatementNotRefreshableException(string message) : base(message) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="info">For serializing.</param>
        /// <param name="context">For serializing.</param>
        protected StatementNotRefreshableException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message, e.g. why the statement could not be refreshed.</param>
        /// <param name="innerException">Associated exception that needs to be wrapped by this exception.</param>
        public StatementNotRefreshableException(string message, Exception innerException) : base(message, innerException) {
        }
    }
}
