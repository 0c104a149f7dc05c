/*
 * Raised by StatementCloneHelper when alias renaming is on and an item that can only be cloned
 * through ICloneable is not a string. The constructors pass their arguments to Exception
 * unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Unbeautifyable")]
    public class UnbeautifyableException
        : Exception
    {
        public UnbeautifyableException()
        {
            // EMPTY
        }

        public UnbeautifyableException(string message)
            : base(message)
        {
            // EMPTY
        }

        public UnbeautifyableException(string message, Exception innerException)
            : base(message, innerException)
        {
            // EMPTY
        }

        /// <summary>
        /// Lets the serialization runtime rebuild the exception, matching the Serializable
        /// attribute.
        /// </summary>
        protected UnbeautifyableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // EMPTY
        }
    }
}
