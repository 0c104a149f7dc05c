namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;

    /// <summary>
    /// event args for change state request.
    /// </summary>
    public class ProgramLinkChangeStateRequestEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// the request type.
        /// </summary>
        private readonly ChangeStateRequestType changeStateRequestType;

        /// <summary>
        /// the client guid.
        /// </summary>
        private readonly Guid clientGuid;

        /// <summary>
        /// the request id.
        /// </summary>
        private readonly string requestId;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkChangeStateRequestEventArgs" /> class.
        /// </summary>
        /// <param name="clientGuid">The client GUID.</param>
        /// <param name="changeStateRequestType">Type of the change state request.</param>
        /// <param name="requestId">The request id.</param>
        /// <param name="compId">The component id.</param>
        public ProgramLinkChangeStateRequestEventArgs(Guid clientGuid, ChangeStateRequestType changeStateRequestType, string requestId, string compId)
            : base(compId)
        {
            // All three values are readonly. A subscriber can read the request but cannot change
            // it through these arguments.
            this.clientGuid = clientGuid;
            this.requestId = requestId;
            this.changeStateRequestType = changeStateRequestType;
        }

        /// <summary>
        /// Gets the client GUID.
        /// </summary>
        public Guid ClientGuid
        {
            get { return this.clientGuid; }
        }

        /// <summary>
        /// Gets the request id.
        /// </summary>
        public string RequestId
        {
            get { return this.requestId; }
        }

        /// <summary>
        /// Gets the type of the change state request.
        /// </summary>
        public ChangeStateRequestType ChangeStateRequestType
        {
            get { return this.changeStateRequestType; }
        }
    }
}
