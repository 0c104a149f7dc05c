/*
 * Signals that primary key information is missing. Each constructor forwards its arguments
 * unchanged to IrwException.
 */
using System;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class PrimaryKeyInformationMissingException : IrwException
    {
        public PrimaryKeyInformationMissingException()
            : base() { }
        public PrimaryKeyInformationMissingException(string message)
            : base(message) { }
        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt.
        /// </summary>
        protected PrimaryKeyInformationMissingException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        public PrimaryKeyInformationMissingException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
