namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Both ids start as empty strings instead of null.
    /// </summary>
    internal class ActionInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActionInfo"/> class.
        /// </summary>
        public ActionInfo()
        {
            this.IamId = string.Empty;
            this.LicenseId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the iam id.
        /// </summary>
        /// <value>The iam id.</value>
        public string IamId { get; set; }
        
        /// <summary>
        /// Gets or sets the license id.
        /// </summary>
        /// <value>The license id.</value>
        public string LicenseId { get; set; }
    }
}
