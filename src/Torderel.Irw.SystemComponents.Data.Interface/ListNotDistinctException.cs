/*
 * Signals that a source holds rows with duplicate primary keys. The parameterless constructor uses
 * the DEFAULT message, and the others forward to IrwException.
 */
using System;
using System.Runtime.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class ListNotDistinctException : IrwException
    {
        private const string DEFAULT = "The source contains duplicate rows (with respect to the primary key)";

        public ListNotDistinctException()
            : base(DEFAULT) { }
        public ListNotDistinctException(string message, Exception innerException)
            : base(message, innerException) { }
        /// <summary>
        /// Called by the runtime when a serialized instance is rebuilt.
        /// </summary>
        protected ListNotDistinctException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        public ListNotDistinctException(string message)
            : base(message) { }
    }
}
