namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;

    /// <summary>
    /// Thrown when a setup lacks a value that must be set (for example the settings key of a standard browsing).
    /// </summary>
    public class InvalidAttributeException : Exception
    {
        /// <summary>
        /// Initializes a new instance with the message.
        /// </summary>
        public InvalidAttributeException(string message)
            : base(message)
        {
        }
    }
}
