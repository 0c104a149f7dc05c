/*
 * Signals that a smart list is absent from the type catalog. The parameterless constructor passes
 * no message, and the others forward to IrwException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "MetaData")]
    public class SmartListNotInTypeCatalogException : IrwException
    {
        public SmartListNotInTypeCatalogException()
            : base() { }
        public SmartListNotInTypeCatalogException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt.
        /// </summary>
        protected SmartListNotInTypeCatalogException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        public SmartListNotInTypeCatalogException(string message)
            : base(message) { }
    }
}
