namespace Torderel.Framework.Diagnostics.RealTimeTracing
{
    /// <summary>
    /// The severity of a message, written by name into a message object's Severity text (the
    /// message listeners compare that text without regard to case).
    /// </summary>
    public enum MessageSeverity
    {
        /// <summary>
        /// An error.
        /// </summary>
        Error,

        /// <summary>
        /// The same severity under the upper-case name some callers use.
        /// </summary>
        ERROR = Error
    }
}
