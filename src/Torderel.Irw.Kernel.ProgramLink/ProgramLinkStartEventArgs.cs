namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;

    /// <summary>
    /// event args for the start.
    /// </summary>
    public class ProgramLinkStartEventArgs : ProgramLinkEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkStartEventArgs" /> class.
        /// </summary>
        /// <param name="consultant">The consultant.</param>
        /// <param name="client">The client.</param>
        /// <param name="year">The year.</param>
        /// <param name="dzsWjBeg">The DZS wj beginning.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="zmsdNo">The ZMSD no.</param>
        /// <param name="clientId">The client id.</param>
        /// <param name="actionId">The action id.</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        /// <param name="compId">The calling component id.</param>
        /// <param name="dataPath">The data path.</param>
        /// <param name="executeAction">The execute action.</param>
        /// <param name="kennung">The kennung.</param>
        /// <param name="mitarbName">Name of the mitarb.</param>
        /// <param name="sqlPassword">The SQL password.</param>
        public ProgramLinkStartEventArgs(
            int consultant,
            int client,
            int year,
            int dzsWjBeg,
            string clientName,
            int zmsdNo,
            Guid clientId,
            string actionId,
            string applicationProfileKey,
            string compId,
            string dataPath,
            string executeAction,
            string kennung,
            string mitarbName,
            string sqlPassword)
            : base(compId)
        {
            // This overload does not set ClientDataTypeDescriptor, so it stays 0. StartFromConfig
            // is set by neither constructor and stays false until assigned.
            this.Consultant = consultant;
            this.Client = client;
            this.Year = year;
            // The dzsWjBeg argument is stored under the name WjBeg. No conversion happens here;
            // the number is kept exactly as passed.
            this.WjBeg = dzsWjBeg;
            this.ClientName = clientName;
            this.ZmsdNo = zmsdNo;
            this.ClientId = clientId;
            this.ActionId = actionId;
            this.ApplicationProfileKey = applicationProfileKey;
            this.DataPath = dataPath;
            this.ExecuteAction = executeAction;
            this.Kennung = kennung;
            this.MitarbName = mitarbName;
            // The password is kept in plain text on a public settable property and is readable by
            // every subscriber of the event.
            this.SqlPassword = sqlPassword;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkStartEventArgs" /> class.
        /// </summary>
        /// <param name="consultant">The consultant.</param>
        /// <param name="client">The client.</param>
        /// <param name="year">The year.</param>
        /// <param name="dzsWjBeg">The DZS wj beginning.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="zmsdNo">The ZMSD no.</param>
        /// <param name="clientId">The client id.</param>
        /// <param name="actionId">The action id.</param>
        /// <param name="applicationProfileKey">The application profile key.</param>
        /// <param name="compId">The calling component id.</param>
        /// <param name="dataPath">The data path.</param>
        /// <param name="executeAction">The execute action.</param>
        /// <param name="kennung">The kennung.</param>
        /// <param name="mitarbName">Name of the mitarb.</param>
        /// <param name="sqlPassword">The SQL password.</param>
        /// <param name="clientDataTypeDescriptor">The client data type descriptor.</param>
        public ProgramLinkStartEventArgs(
            int consultant,
            int client,
            int year,
            int dzsWjBeg,
            string clientName,
            int zmsdNo,
            Guid clientId,
            string actionId,
            string applicationProfileKey,
            string compId,
            string dataPath,
            string executeAction,
            string kennung,
            string mitarbName,
            string sqlPassword,
            short clientDataTypeDescriptor)
            : base(compId)
        {
            // Same assignments as the first overload, plus the descriptor. A field added to one
            // constructor also has to be added to the other.
            this.Consultant = consultant;
            this.Client = client;
            this.Year = year;
            this.WjBeg = dzsWjBeg;
            this.ClientName = clientName;
            this.ZmsdNo = zmsdNo;
            this.ClientId = clientId;
            this.ActionId = actionId;
            this.ApplicationProfileKey = applicationProfileKey;
            this.DataPath = dataPath;
            this.ExecuteAction = executeAction;
            this.Kennung = kennung;
            this.MitarbName = mitarbName;
            this.SqlPassword = sqlPassword;
            // The only value that differs from the shorter overload. StartFromConfig is still not
            // set here.
            this.ClientDataTypeDescriptor = clientDataTypeDescriptor;
        }

        /// <summary>
        /// Gets or sets the consultant.
        /// </summary>
        public int Consultant { get; set; }

        /// <summary>
        /// Gets or sets the client.
        /// </summary>
        public int Client { get; set; }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// Gets or sets the wj beginning.
        /// </summary>
        public int WjBeg { get; set; }

        /// <summary>
        /// Gets or sets the ZMSD no.
        /// </summary>
        public int ZmsdNo { get; set; }

        /// <summary>
        /// Gets or sets the name of the client.
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// Gets or sets the client id.
        /// </summary>
        public Guid ClientId { get; set; }

        /// <summary>
        /// Gets or sets the action id.
        /// </summary>
        public string ActionId { get; set; }

        /// <summary>
        /// Gets or sets the application profile key.
        /// </summary>
        public string ApplicationProfileKey { get; set; }

        /// <summary>
        /// Gets or sets the data path.
        /// </summary>
        public string DataPath { get; set; }

        /// <summary>
        /// Gets or sets the execute action.
        /// </summary>
        public string ExecuteAction { get; set; }

        /// <summary>
        /// Gets or sets the kennung.
        /// </summary>
        public string Kennung { get; set; }

        /// <summary>
        /// Gets or sets the name of the mitarb.
        /// </summary>
        public string MitarbName { get; set; }

        /// <summary>
        /// Gets or sets the SQL password.
        /// </summary>
        public string SqlPassword { get; set; }

        /// <summary>
        /// Gets or sets the client data type descriptor.
        /// </summary>
        public short ClientDataTypeDescriptor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [start from config].
        /// </summary>
        public bool StartFromConfig { get; set; }
    }
}
