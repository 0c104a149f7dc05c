namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Event args for program link actions.
    /// </summary>
    public class ProgramLinkActionEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// the action.
        /// </summary>
        private readonly ProgramLinkAction action;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkActionEventArgs" /> class.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="compId">The component id.</param>
        public ProgramLinkActionEventArgs(ProgramLinkAction action, string compId)
            : base(compId)
        {
            // The action is fixed at construction. Only Iconic stays writable, so a handler can
            // report the state back.
            this.action = action;
        }

        /// <summary>
        /// The action type.
        /// </summary>
        public enum ProgramLinkAction
        {
            /// <summary>
            /// show window action
            /// </summary>
            Show,

            /// <summary>
            /// hide window action
            /// </summary>
            Hide,

            /// <summary>
            /// close window action
            /// </summary>
            Close,

            /// <summary>
            /// is iconic action
            /// </summary>
            IsIconic
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public ProgramLinkAction Action
        {
            // For IsIconic the answer is expected in Iconic. The other actions leave it at false.
            get { return this.action; }
        }

        /// <summary>
        /// Gets or sets the iconic.
        /// </summary>
        public bool Iconic { get; set; }
    }
}
