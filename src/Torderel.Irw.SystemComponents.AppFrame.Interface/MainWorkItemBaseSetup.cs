using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel.ProgramLink;
using System;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    

    /// <summary>
    /// Contains the application instance main work item setup.
    /// </summary>
    [ConfigurationSerializable(typeof(MainWorkItemBaseSetupXml))]
    public sealed class MainWorkItemBaseSetup
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWorkItemBaseSetup"/> class.
        /// </summary>
        public MainWorkItemBaseSetup()
        {
            this.UseStartParam = false;
            this.ShowStartParam = false;
            this.ShowContextTitleInformation = true;
            this.StartArgs = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWorkItemBaseSetup"/> class.
        /// </summary>
        /// <param name="data">The object from which the instance is initialized.</param>
        public MainWorkItemBaseSetup(object data)
        {
            // Passing null throws here. Data of any other type than MainWorkItemBaseSetupXml
            // leaves every property at its default.
            Guard.ArgumentNotNull(data, "data");

            this.UseStartParam = false;
            this.ShowStartParam = false;
            this.ShowContextTitleInformation = true;
            this.StartArgs = null;
            // The parameterless constructor does not set this flag, so it keeps the bool default,
            // false, there as well.
            BugfixMdiChildMemoryLeak = false;

            MainWorkItemBaseSetupXml setup = data as MainWorkItemBaseSetupXml;
            if (setup != null)
            {
                // An empty or missing value keeps the default. A value that is not a boolean
                // string, such as "yes", makes Convert throw out of the constructor.
                if (!String.IsNullOrEmpty(setup.UseStartParam))
                {
                    this.UseStartParam = Convert.ToBoolean(setup.UseStartParam, CultureInfo.InvariantCulture);
                }

                if (!String.IsNullOrEmpty(setup.ShowStartParam))
                {
                    this.ShowStartParam = Convert.ToBoolean(setup.ShowStartParam, CultureInfo.InvariantCulture);
                }

                if (!String.IsNullOrEmpty(setup.ShowContextTitleInformation))
                {
                    this.ShowContextTitleInformation = Convert.ToBoolean(setup.ShowContextTitleInformation, CultureInfo.InvariantCulture);
                }

                if (!String.IsNullOrEmpty(setup.BugfixMdiChildMemoryLeak))
                {
                    this.BugfixMdiChildMemoryLeak = Convert.ToBoolean(setup.BugfixMdiChildMemoryLeak, CultureInfo.InvariantCulture);
                }

                // StartArgs is built only when a StartParam element exists. Empty numeric fields
                // become 0 and an empty ClientGuid becomes Guid.Empty. Example: Year "2020"
                // becomes 2020. A non-numeric value or a malformed GUID throws.
                if (setup.StartParam != null)
                {
                    int consultant = 0;
                    if (!string.IsNullOrEmpty(setup.StartParam.Consultant)) consultant = Convert.ToInt32(setup.StartParam.Consultant, CultureInfo.InvariantCulture);

                    int client = 0;
                    if (!string.IsNullOrEmpty(setup.StartParam.Client)) client = Convert.ToInt32(setup.StartParam.Client, CultureInfo.InvariantCulture);

                    int year = 0;
                    if (!string.IsNullOrEmpty(setup.StartParam.Year)) year = Convert.ToInt32(setup.StartParam.Year, CultureInfo.InvariantCulture);

                    int wJBeg = 0;
                    if (!string.IsNullOrEmpty(setup.StartParam.WJBeg)) wJBeg = Convert.ToInt32(setup.StartParam.WJBeg, CultureInfo.InvariantCulture);

                    int zmsd = 0;
                    if (!string.IsNullOrEmpty(setup.StartParam.Zmsd)) zmsd = Convert.ToInt32(setup.StartParam.Zmsd, CultureInfo.InvariantCulture);

                    Guid clientGuid = Guid.Empty;
                    if (!string.IsNullOrEmpty(setup.StartParam.ClientGuid)) clientGuid = new Guid(setup.StartParam.ClientGuid);

                    this.StartArgs = new ProgramLinkStartEventArgs(consultant, client, year, wJBeg, setup.StartParam.ClientName, zmsd, clientGuid, setup.StartParam.ActionId, setup.StartParam.ApplicationProfileKey, String.Empty, setup.StartParam.Datapath, setup.StartParam.ExecuteAction, String.Empty, String.Empty, String.Empty);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the start parameters should be used - start parameter have to be provided 
        /// with the constructor.
        /// </summary>
        /// <value><c>true</c> if use start params; otherwisse, <c>false</c>.</value>
        public bool UseStartParam
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether a dialog is shown to the user, when the system started with provided start 
        /// paramets. If ShowStartParame is false the analysed start parameters are aplied without any dialog.
        /// </summary>
        /// <value><c>true</c> if show start params; otherwise, <c>false</c>.</value>
        public bool ShowStartParam
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show context title information.
        /// </summary>
        /// <value>
        /// <c>true</c> if show context title information; otherwise, <c>false</c>.
        /// </value>
        public bool ShowContextTitleInformation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the start arguments
        /// </summary>
        /// <value>The start arguments</value>
        public ProgramLinkStartEventArgs StartArgs
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the system should bugfix a memory leak in all create MDI-Childs and won't use the object pool for the Frames
        /// </summary>
        public bool BugfixMdiChildMemoryLeak
        {
            get;
            private set;
        }
        #endregion
    }
}
