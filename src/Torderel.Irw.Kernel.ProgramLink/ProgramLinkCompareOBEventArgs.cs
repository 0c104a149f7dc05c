namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;

    /// <summary>
    /// event args for GetOB action.
    /// </summary>
    public class ProgramLinkCompareOBEventArgs : ProgramLinkStartEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkCompareOBEventArgs" /> class.
        /// </summary>
        /// <param name="consultant">The consultant.</param>
        /// <param name="client">The client.</param>
        /// <param name="year">The year.</param>
        /// <param name="dzsWjBeg">The DZS wj beginning.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="zmsdNo">The ZMSD no.</param>
        /// <param name="clientId">The client id.</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        /// <param name="compId">The calling component id.</param>
        /// <param name="dataPath">The data path.</param>
        /// <param name="kennung">The kennung.</param>
        /// <param name="mitarbName">Name of the mitarb.</param>
        /// <param name="sqlPassword">The SQL password.</param>
        public ProgramLinkCompareOBEventArgs(
            int consultant,
            int client,
            int year,
            int dzsWjBeg,
            string clientName,
            int zmsdNo,
            Guid clientId,
            string applicationProfileKey,
            string compId,
            string dataPath,
            string kennung,
            string mitarbName,
            string sqlPassword)
            : base(consultant, client, year, dzsWjBeg, clientName, zmsdNo, clientId, String.Empty, applicationProfileKey, compId, dataPath, String.Empty, kennung, mitarbName, sqlPassword)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is equal.
        /// </summary>
        public bool IsEqual { get; set; }
    }
}
