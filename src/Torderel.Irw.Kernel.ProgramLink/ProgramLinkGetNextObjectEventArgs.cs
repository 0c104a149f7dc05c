namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// event args for GetNextObject action.
    /// </summary>
    public class ProgramLinkGetNextObjectEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// the objectId.
        /// </summary>
        private readonly int objectId;

        /// <summary>
        /// the retVal.
        /// </summary>
        private object retVal;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkGetNextObjectEventArgs" /> class.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <param name="compId">The component id.</param>
        public ProgramLinkGetNextObjectEventArgs(int objectId, string compId)
            : base(compId)
        {
            // The object id is fixed. RetVal stays null unless a subscriber supplies the object to
            // return.
            this.objectId = objectId;
        }

        /// <summary>
        /// Gets the object id.
        /// </summary>
        public int ObjectId
        {
            get { return this.objectId; }
        }

        /// <summary>
        /// Gets or sets the retVal.
        /// </summary>
        public object RetVal
        {
            get { return this.retVal; }
            set { this.retVal = value; }
        }
    }
}
