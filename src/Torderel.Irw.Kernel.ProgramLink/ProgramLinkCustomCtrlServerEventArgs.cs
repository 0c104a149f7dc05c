namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Event args for custom control action.
    /// </summary>
    public class ProgramLinkCustomCtrlServerEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// the function id.
        /// </summary>
        private readonly int functionId;

        /// <summary>
        /// The return val.
        /// </summary>
        private short retVal;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkCustomCtrlServerEventArgs" /> class.
        /// </summary>
        /// <param name="functionId">The function id.</param>
        /// <param name="compId">The component id.</param>
        public ProgramLinkCustomCtrlServerEventArgs(int functionId, string compId)
            : base(compId)
        {
            // The function id is fixed. RetVal is the only value a subscriber writes back, and it
            // defaults to 0 when no subscriber sets it.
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
        /// Gets or sets the retVal.
        /// </summary>
        public short RetVal
        {
            get { return this.retVal; }
            set { this.retVal = value; }
        }
    }
}
