using System;
using System.Runtime.Serialization;

namespace Torderel.Irw.Kernel.Exceptions
{
    /// <summary>
    /// An object was used before the part it works on was created.
    /// </summary>
    [Serializable]
    public class NotCreatedException : InvalidOperationException
    {
        /// <summary>The object was used before it was created.</summary>
        public NotCreatedException()
            : base("The object was used before it was created.")
        {
        }

        /// <summary>Deserializes the error.</summary>
        protected NotCreatedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
