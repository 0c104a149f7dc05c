/*
 * Signals a transaction aborted by a deadlock and can carry the number of that transaction. The
 * internal constructors only set the message and leave TransactionNumber at 0. Each public
 * constructor chains to one of them and then stores the given number.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class DeadlockException : IrwException
    {
        private const string HINT = "The transaction is aborted.";

        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        internal DeadlockException() : base(HINT) { }

        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        internal DeadlockException(string message, Exception innerException) : base(message, innerException) { }

        protected DeadlockException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
        internal DeadlockException(string message) : base(message) { }

        /// <summary>
        /// The setter is private, so the value can only come from a public constructor and stays 0
        /// otherwise.
        /// </summary>
        public int TransactionNumber { get; private set; }

        public DeadlockException(string message, Exception innerException, int transactionNumber) : this(message, innerException)
        {
            TransactionNumber = transactionNumber;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the message is the fixed HINT text.
        /// </summary>
        public DeadlockException(int transactionNumber) : this()
        {
            TransactionNumber = transactionNumber;
        }

        public DeadlockException(string message, int transactionNumber) : this(message)
        {
            TransactionNumber = transactionNumber;
        }
    }
}
