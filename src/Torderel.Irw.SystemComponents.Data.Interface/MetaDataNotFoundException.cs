/*
 * Signals that requested metadata could not be found. The parameterless constructor passes no
 * message, and the others forward message, inner exception or serialization data to IrwException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MetaData")]
    public class MetaDataNotFoundException : IrwException
    {
        public MetaDataNotFoundException()
            : base() { }
        public MetaDataNotFoundException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt.
        /// </summary>
        protected MetaDataNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        public MetaDataNotFoundException(string message)
            : base(message) { }
    }
}
