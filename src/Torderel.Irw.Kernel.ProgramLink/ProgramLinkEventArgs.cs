namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;

    /// <summary>
    /// event args.
    /// </summary>
    public class ProgramLinkEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor. Other code cannot change it later, and null is accepted
        /// without a check.
        /// </summary>
        private readonly string compId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkEventArgs" /> class.
        /// </summary>
        /// <param name="compId">Component ID of the sender.</param>
        public ProgramLinkEventArgs(string compId)
        {
            this.compId = compId;
        }

        /// <summary>
        /// Gets the component ID.
        /// </summary>
        public string CompId
        {
            get { return this.compId; }
        }
    }
}
