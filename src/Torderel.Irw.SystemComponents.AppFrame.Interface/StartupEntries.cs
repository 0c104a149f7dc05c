namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// A work item an application profile starts after the shell is shown, in profile order.
    /// </summary>
    public class StartupWorkItem
    {
        public StartupWorkItem(string workItemKey, string progressText, string derivate)
        {
            this.WorkItemKey = workItemKey;
            this.ProgressText = progressText;
            this.Derivate = derivate;
        }

        /// <summary>Gets the key the work item manager finds the work item by.</summary>
        public string WorkItemKey { get; private set; }

        /// <summary>Gets the text shown while the work item starts; empty for none.</summary>
        public string ProgressText { get; private set; }

        /// <summary>Gets the derivates (separated by ';') the entry is for; empty for all.</summary>
        public string Derivate { get; private set; }

        /// <summary>Gets or sets the plug-in loaded before the work item starts; empty for none.</summary>
        public string ComponentPlugInRef { get; set; }
    }

    /// <summary>
    /// An action an application profile executes once its startup work items run.
    /// </summary>
    public class StartupAction
    {
        public StartupAction(string actionKey, string derivate)
        {
            this.ActionKey = actionKey;
            this.Derivate = derivate;
        }

        /// <summary>Gets the key of the action.</summary>
        public string ActionKey { get; private set; }

        /// <summary>Gets the derivates (separated by ';') the entry is for; empty for all.</summary>
        public string Derivate { get; private set; }

        /// <summary>
        /// Gets or sets the start info a program-link server must report for the action to run;
        /// empty when the action always runs.
        /// </summary>
        public string ServerStartInfo { get; set; }
    }
}
