using System;

namespace Torderel.Framework.Diagnostics.Exceptions
{
    /// <summary>
    /// What caused exception information to be traced and sent.
    /// </summary>
    public enum TriggerForSendingExceptionInformation
    {
        /// <summary>
        /// An exception occurred in the program.
        /// </summary>
        ExceptionOccured,
    }

    /// <summary>
    /// An exception to trace and send, and what caused it to be reported.
    /// </summary>
    public class ExceptionTraceAndSendInformation
    {
        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Gets or sets what caused the exception to be reported.
        /// </summary>
        public TriggerForSendingExceptionInformation Trigger { get; set; }
    }
}
