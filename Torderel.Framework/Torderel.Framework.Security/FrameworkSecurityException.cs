using System;

namespace Torderel.Framework.Security
{
    /// <summary>
    /// Thrown when the user may not run the application or a part of it; the start ends silently.
    /// </summary>
    [Serializable]
    public class FrameworkSecurityException : Exception
    {
        /// <summary>Initializes a new instance with the message.</summary>
        public FrameworkSecurityException(string message)
            : base(message)
        {
        }
    }
}
