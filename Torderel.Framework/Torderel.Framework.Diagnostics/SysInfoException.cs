using System;
using System.Runtime.Serialization;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// An exception raised on purpose, so that the exception handling saves the system information as it does
    /// for a real error.
    /// </summary>
    [Serializable]
    public class SysInfoException : FrameworkException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SysInfoException"/> class.
        /// </summary>
        /// <param name="message">Why the exception was raised.</param>
        public SysInfoException(string message)
            : base(message)
        {
        }

        /// <summary>Deserializes the exception.</summary>
        /// <param name="info">The serialized data.</param>
        /// <param name="context">The context.</param>
        protected SysInfoException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
