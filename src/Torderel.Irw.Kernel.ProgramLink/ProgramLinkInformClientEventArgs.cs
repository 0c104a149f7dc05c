namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Event args for inform client action.
    /// </summary>
    public class ProgramLinkInformClientEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// Function id.
        /// </summary>
        private readonly int functionId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkInformClientEventArgs" /> class.
        /// </summary>
        /// <param name="functionId">Function id.</param>
        /// <param name="compId">The component id.</param>
        public ProgramLinkInformClientEventArgs(int functionId, string compId)
            : base(compId)
        {
            // compId is passed in by the caller here. The other constructor uses the fixed text
            // "Unknown" when no component id is available.
            this.functionId = functionId;
        }

        /// <summary>
        /// Gets the function id.
        /// </summary>
        public int FunctionId
        {
            get { return this.functionId; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkInformClientEventArgs" /> class with Unkown as component id.
        /// </summary>
        /// <param name="functionId">The function id.</param>
        public ProgramLinkInformClientEventArgs(int functionId)
            : base("Unknown")
        {
            // The component id is always the literal "Unknown", so subscribers cannot tell which
            // sender this came from.
            this.functionId = functionId;
        }
    }
}
