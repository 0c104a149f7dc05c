/*
 * Signals a data-access operation cancelled by timeout. The parameterless constructor supplies a
 * fixed message, and the others pass message, inner exception or serialization data straight to
 * IrwException.
 */
using System;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class DataAccessTimeoutException : IrwException
    {
        private const string TIMEOUT = "The operation was cancelled because of timeout";

        public DataAccessTimeoutException()
            : base(TIMEOUT) { }
        public DataAccessTimeoutException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt.
        /// </summary>
        protected DataAccessTimeoutException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        public DataAccessTimeoutException(string message)
            : base(message) { }
    }
}
