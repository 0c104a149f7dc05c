namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Constants for service key to be used.
    /// </summary>
    public class ServiceKeyConstants
    {
        /// <summary>
        /// Service key for accessing workflow services
        /// </summary>
        public const string WorkflowService = "WorkflowLocal";
    }
}
