namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// How a work item ended. Results up to <see cref="Exception"/> count as "ran"; the later ones
    /// as "broken off".
    /// </summary>
    public enum WorkItemResult
    {
        /// <summary>Still running: the caller goes on with it (the value of <see cref="Continue"/>).</summary>
        Active,

        /// <summary>Ended successfully.</summary>
        Succeeded,

        /// <summary>Ended successfully.</summary>
        Ok,

        /// <summary>Ended; the caller goes on with the next step: a print that went on is still active.</summary>
        Continue = Active,

        /// <summary>Ended; the caller runs the step again.</summary>
        Repeat = Ok + 1,

        /// <summary>Ended; the caller runs the step again.</summary>
        Wiederhole,

        /// <summary>Ended without success.</summary>
        Failed,

        /// <summary>Ended by an error.</summary>
        Exception,

        /// <summary>The XPath navigator handed in gave no valid result.</summary>
        InvalidXPathNaviResult,

        /// <summary>Broken off by the program.</summary>
        Break,

        /// <summary>Cancelled by the user.</summary>
        Cancel,

        /// <summary>Cancelled by the user.</summary>
        Canceled,

        /// <summary>Cancelled by the user.</summary>
        Cancelled,

        /// <summary>Aborted.</summary>
        Aborted
    }
}
