namespace Torderel.Irw.Workflow.Management
{
    /// <summary>
    /// This enumeration represents the available commands that can be received by a control operation.
    /// </summary>
    public enum Command
    {
        /// <summary>
        /// Cancel a workflow.
        /// </summary>
        Cancel,

        /// <summary>
        /// Pause a workflow.
        /// </summary>
        Pause,

        /// <summary>
        /// Continue a workflow.
        /// </summary>
        Continue,

        /// <summary>
        /// Restart a workflow.
        /// </summary>
        Restart
    }
}
