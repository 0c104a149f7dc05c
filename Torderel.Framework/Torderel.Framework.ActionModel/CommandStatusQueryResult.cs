namespace Torderel.Framework.ActionModel
{
    /// <summary>
    /// The status of a command: whether it can be executed, is visible, checked, locked or denied.
    /// The [ActionStatus] methods fill it in when the action manager queries an action.
    /// </summary>
    public class CommandStatusQueryResult
    {
        /// <summary>
        /// Initializes a new instance: visible and executable.
        /// </summary>
        public CommandStatusQueryResult()
        {
            this.Executable = true;
            this.Visible = true;
        }

        /// <summary>
        /// Initializes a new instance for a command: visible and executable.
        /// </summary>
        /// <param name="commandName">The action key of the command.</param>
        public CommandStatusQueryResult(string commandName)
            : this()
        {
            this.CommandName = commandName;
        }

        /// <summary>Gets or sets the action key of the command.</summary>
        public string CommandName { get; set; }

        /// <summary>Gets the action key of the command (the same as <see cref="CommandName"/>).</summary>
        public string ActionKey
        {
            get { return this.CommandName; }
        }

        /// <summary>Gets or sets whether the command can be executed.</summary>
        public bool Executable { get; set; }

        /// <summary>Gets or sets whether the command is shown.</summary>
        public bool Visible { get; set; }

        /// <summary>Gets or sets whether the command is shown checked.</summary>
        public bool IsChecked { get; set; }

        /// <summary>Gets or sets whether the command is locked.</summary>
        public bool Locked { get; set; }

        /// <summary>Gets or sets whether the user may not run the command.</summary>
        public bool AccessDenied { get; set; }

        /// <summary>Gets or sets whether the command is running.</summary>
        public bool Running { get; set; }

        /// <summary>Gets or sets the object whose status method filled in this result.</summary>
        public object Target { get; set; }

        /// <summary>Makes the command visible and executable.</summary>
        public void SetActive()
        {
            this.Visible = true;
            this.Executable = true;
        }

        /// <summary>Makes the command visible but not executable.</summary>
        public void SetInactive()
        {
            this.Visible = true;
            this.Executable = false;
        }

        /// <summary>Hides the command and makes it not executable.</summary>
        public void SetInvisible()
        {
            this.Visible = false;
            this.Executable = false;
        }

        /// <summary>Copies the status fields of another result into this one.</summary>
        /// <param name="other">The result to copy.</param>
        internal void CopyFrom(CommandStatusQueryResult other)
        {
            this.Executable = other.Executable;
            this.Visible = other.Visible;
            this.IsChecked = other.IsChecked;
            this.Locked = other.Locked;
            this.AccessDenied = other.AccessDenied;
            this.Running = other.Running;
        }
    }

    /// <summary>
    /// The status an action source shows while no action status answers for its action.
    /// </summary>
    public class CommandStatusQueryResultDefaults : CommandStatusQueryResult
    {
    }
}
