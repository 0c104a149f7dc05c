namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Enumeration for representing a script status.
    /// </summary>
    public enum Status 
    {
        /// <summary>
        /// Status is not known.
        /// </summary>
        Unknown,

        /// <summary>
        /// Success.
        /// </summary>
        Success,

        /// <summary>
        /// Information.
        /// </summary>
        Information,

        /// <summary>
        /// Warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Error.
        /// </summary>
        Error,

        /// <summary>
        /// Fail.
        /// </summary>
        Fail,

        /// <summary>
        /// Question.
        /// </summary>
        Question,

        /// <summary>
        /// Canceled.
        /// </summary>
        Canceled,
    }
}
