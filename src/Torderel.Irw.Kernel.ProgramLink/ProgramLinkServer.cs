namespace Torderel.Irw.Kernel.ProgramLink
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.Kernel.DirectStart;
    using DvDiStrtLib;

    /// <summary>
    /// A COM object
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ProgramLinkServer : IDvDiStrtServer
    {
        #region Constants

        /// <summary>
        /// The clsid
        /// </summary>
        protected const string Clsid = "CLSID";

        /// <summary>
        /// The creation pre fix
        /// </summary>
        protected const string CreationPreFix = "Created for:";

        /// <summary>
        /// The local server32
        /// </summary>
        protected const string LocalServer32 = "LocalServer32";

        /// <summary>
        /// The prog id
        /// </summary>
        protected const string ProgId = "ProgId";

        #endregion

        #region Static Fields

        /// <summary>
        /// The last created server.
        /// </summary>
        private static ProgramLinkServer lastCreatedServer = null;

        #endregion

        #region Fields

        /// <summary>
        /// The start parameters.
        /// </summary>
        private readonly Dictionary<int, object> startParameters = new Dictionary<int, object>();

        /// <summary>
        /// The action id.
        /// </summary>
        private string actionId;

        /// <summary>
        /// The application profile key.
        /// </summary>
        private string applicationProfileKey = "IRW";

        /// <summary>
        /// The client.
        /// </summary>
        private int client;

        /// <summary>
        /// The client comp id from start.
        /// </summary>
        private string clientCompId;

        /// <summary>
        /// The client guid.
        /// </summary>
        private Guid clientGuid;

        /// <summary>
        /// The client name from start.
        /// </summary>
        private string clientName;

        /// <summary>
        /// The client window handle from start.
        /// </summary>
        private int clientWindowHandle;

        /// <summary>
        /// The consultant.
        /// </summary>
        private int consultant;

        /// <summary>
        /// The data path.
        /// </summary>
        private string dataPath;

        /// <summary>
        /// The datapath guid.
        /// </summary>
        private string datapathGuid;

        /// <summary>
        /// The DVDI Structure Client.
        /// </summary>
        private IDvDiStrtClient dvdiStrClient;

        /// <summary>
        /// The fiscal year.
        /// </summary>
        private int dzsWjBeg;

        /// <summary>
        /// The execute action.
        /// </summary>
        private string executeAction;

        /// <summary>
        /// The kennung.
        /// </summary>
        private string kennung;

        /// <summary>
        /// The mandanten id.
        /// </summary>
        private int mandantenId = -1;

        /// <summary>
        /// The mitarb name.
        /// </summary>
        private string mitarbName;

        /// <summary>
        /// The sql password.
        /// </summary>
        private string sqlPassword;

        /// <summary>
        /// The client data type descriptor.
        /// </summary>
        private short clientDataTypeDescriptor;

        /// <summary>
        /// The subcomponent ID.
        /// </summary>
        private string subComponentId;

        /// <summary>
        /// The year.
        /// </summary>
        private short year;

        /// <summary>
        /// The Zmsd Number.
        /// </summary>
        private int zmsdNumber;

        /// <summary>
        /// The server info.
        /// </summary>
        private DirectStartConfigurationElement serverInfo;

        #endregion

        #region Static Methods

        /// <summary>
        /// Key for.
        /// </summary>
        /// <param name="compID">The comp id.</param>
        /// <param name="nameSpace">The namespace.</param>
        /// <returns>The server key.</returns>
        private static string KeyFor(string compID, string nameSpace)
        {
            return compID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ServerInfo
        /// </summary>
        public DirectStartConfigurationElement ServerInfo
        {
            get
            {
                return serverInfo;
            }

            set
            {
                serverInfo = value;
            }
        }

        /// <summary>
        /// Gets or sets the client comp id.
        /// </summary>
        public string ClientCompId
        {
            get
            {
                return clientCompId;
            }

            set
            {
                clientCompId = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get
            {
                return this.dvdiStrClient != null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a connection to a program link server exists.
        /// </summary>
        /// <value>
        /// A value indicating whether a connection to a program link server exists.
        /// </value>
        public static bool ConnectionExists
        {
            get
            {
                return LastCreatedServer != null && LastCreatedServer.IsConnected;
            }
        }

        /// <summary>
        /// Gets the start parameters.
        /// </summary>
        /// <value>The start parameters.</value>
        public Dictionary<int, object> StartParameters
        {
            get
            {
                return startParameters;
            }
        }

        /// <summary>
        /// Gets the connection to the client.
        /// </summary>
        public IDvDiStrtClient DvDiStrtClient
        {
            get
            {
                return this.dvdiStrClient;
            }
        }

        /// <summary>
        /// Gets or sets the application profile.
        /// </summary>
        /// <value>
        /// The application profile.
        /// </value>
        protected string ApplicationProfileKey
        {
            get
            {
                return applicationProfileKey;
            }

            set
            {
                applicationProfileKey = value;
            }
        }

        /// <summary>
        /// Gets or sets the last created server.
        /// </summary>
        /// <value>
        /// The last created server.
        /// </value>
        protected static ProgramLinkServer LastCreatedServer
        {
            get
            {
                return lastCreatedServer;
            }

            set
            {
                lastCreatedServer = value;
            }
        }

        /// <summary>
        /// Gets or sets the action id.
        /// </summary>
        /// <value>
        /// The action id.
        /// </value>
        protected string ActionId
        {
            get
            {
                return actionId;
            }

            set
            {
                actionId = value;
            }
        }

        /// <summary>
        /// Gets or sets the client.
        /// </summary>
        /// <value>
        /// The client.
        /// </value>
        protected int Client
        {
            get
            {
                return client;
            }

            set
            {
                client = value;
            }
        }

        /// <summary>
        /// Gets or sets the client guid.
        /// </summary>
        /// <value>
        /// The client guid.
        /// </value>
        protected Guid ClientGuid
        {
            get
            {
                return clientGuid;
            }

            set
            {
                clientGuid = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the client.
        /// </summary>
        /// <value>
        /// The name of the client.
        /// </value>
        protected string ClientName
        {
            get
            {
                return clientName;
            }

            set
            {
                clientName = value;
            }
        }

        /// <summary>
        /// Gets or sets the client window handle.
        /// </summary>
        /// <value>
        /// The client window handle.
        /// </value>
        protected int ClientWindowHandle
        {
            get
            {
                return clientWindowHandle;
            }

            set
            {
                clientWindowHandle = value;
            }
        }

        /// <summary>
        /// Gets or sets the consultant.
        /// </summary>
        /// <value>
        /// The consultant.
        /// </value>
        protected int Consultant
        {
            get
            {
                return consultant;
            }

            set
            {
                consultant = value;
            }
        }

        /// <summary>
        /// Gets or sets the data path.
        /// </summary>
        /// <value>
        /// The data path.
        /// </value>
        protected string DataPath
        {
            get
            {
                return dataPath;
            }

            set
            {
                dataPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the datapath guid.
        /// </summary>
        /// <value>
        /// The datapath guid.
        /// </value>
        protected string DatapathGuid
        {
            get
            {
                return datapathGuid;
            }

            set
            {
                datapathGuid = value;
            }
        }

        /// <summary>
        /// Gets or sets the DVDI structure client.
        /// </summary>
        /// <value>
        /// The DVDI structure client.
        /// </value>
        protected IDvDiStrtClient DvdiStrClient
        {
            get
            {
                return dvdiStrClient;
            }

            set
            {
                dvdiStrClient = value;
            }
        }

        /// <summary>
        /// Gets or sets the dzsWJBeg/fiscal year start.
        /// </summary>
        /// <value>
        /// The fiscale year start.
        /// </value>
        protected int DzsWjBeg
        {
            get
            {
                return dzsWjBeg;
            }

            set
            {
                dzsWjBeg = value;
            }
        }

        /// <summary>
        /// Gets or sets the execute action.
        /// </summary>
        /// <value>
        /// The execute action.
        /// </value>
        protected string ExecuteAction
        {
            get
            {
                return executeAction;
            }

            set
            {
                executeAction = value;
            }
        }

        /// <summary>
        /// Gets or sets the kennung (user code).
        /// </summary>
        /// <value>
        /// The kennung (user code).
        /// </value>
        protected string Kennung
        {
            get
            {
                return this.kennung;
            }

            set
            {
                this.kennung = value;
            }
        }

        /// <summary>
        /// Gets or sets the employee name.
        /// </summary>
        /// <value>
        /// The employee name.
        /// </value>
        protected string MitarbName
        {
            get
            {
                return this.mitarbName;
            }

            set
            {
                this.mitarbName = value;
            }
        }

        /// <summary>
        /// Gets or sets the SQL password.
        /// </summary>
        /// <value>
        /// The SQL password.
        /// </value>
        protected string SqlPassword
        {
            get
            {
                return sqlPassword;
            }

            set
            {
                sqlPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets the id of the active component
        /// </summary>
        protected string SubComponentId
        {
            get
            {
                return this.subComponentId;
            }

            set
            {
                this.subComponentId = value;
            }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>
        /// The year.
        /// </value>
        protected short Year
        {
            get
            {
                return year;
            }

            set
            {
                year = value;
            }
        }

        /// <summary>
        /// Gets or sets the zmsd number.
        /// </summary>
        /// <value>
        /// The zmsd number.
        /// </value>
        protected int ZmsdNumber
        {
            get
            {
                return this.zmsdNumber;
            }

            set
            {
                this.zmsdNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the mandanten id.
        /// </summary>
        /// <value>
        /// The mandanten id.
        /// </value>
        public int MandantenId
        {
            get
            {
                return mandantenId;
            }

            set
            {
                mandantenId = value;
            }
        }

        /// <summary>
        /// Gets or sets the client data type descriptor.
        /// </summary>
        /// <value>
        /// The client data type descriptor.
        /// </value>
        public short ClientDataTypeDescriptor
        {
            get
            {
                return clientDataTypeDescriptor;
            }

            set
            {
                clientDataTypeDescriptor = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [server created].
        /// </summary>
        public static event EventHandler ServerCreated;

        /// <summary>
        /// Occurs when [connection created].
        /// </summary>
        public static event EventHandler ConnectionCreated;

        /// <summary>
        /// Raises the server created.
        /// </summary>
        internal void RaiseServerCreated()
        {
            if (ServerCreated != null)
            {
                ServerCreated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the connection created.
        /// </summary>
        internal void RaiseConnectionCreated()
        {
            if (ConnectionCreated != null)
            {
                ConnectionCreated(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// The the program link servers.
        /// </summary>
        private static readonly Dictionary<string, ProgramLinkServer> TheProgramLinkServers =
            new Dictionary<string, ProgramLinkServer>();

        /// <summary>
        /// Specials the connection exists.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <returns>The special existing connectio value.</returns>
        public static bool SpecialConnectionExists(string compId)
        {
            // The comparison uses the field value, so a server still prefixed with "Created for:"
            // never matches a bare id.
            return TheProgramLinkServers.Any(
                server => server.Value.clientCompId == compId && server.Value.IsConnected);
        }

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <returns>The program link server.</returns>
        public static ProgramLinkServer GetServer(string compId)
        {
            ProgramLinkServer server = null;
            try
            {
                if (ProgramLinkClassFactory.TheProgramLinkClassFactory != null)
                {
                    string key = KeyFor(compId, ProgramLinkClassFactory.TheProgramLinkClassFactory.ServerInfo.ProgIdAttrib);
                    // An unknown key returns null through the caught exception rather than
                    // throwing. If no class factory exists, the result is null as well.
                    server = TheProgramLinkServers[key];
                }
            }
            catch (KeyNotFoundException)
            {
            }

            return server;
        }

        /// <summary>
        /// Gets the server.
        /// </summary>
        /// <param name="mdtId">The mandantenId.</param>
        /// <param name="dataPath">The data path.</param>
        /// <param name="auftragsNr">The auftragsNr (paramterId 23).</param>
        /// <returns>The program link server.</returns>
        internal static ProgramLinkServer GetServer(int mdtId, string dataPath, int auftragsNr)
        {
            foreach (KeyValuePair<string, ProgramLinkServer> server in TheProgramLinkServers)
            {
                object value;
                // Only servers that collected parameter 23 can match. The cast assumes the value
                // was stored as an int by CollectParametersEO.
                if (server.Value.startParameters.TryGetValue(23, out value) && value != null)
                {
                    int number = (int)value;
                    if (auftragsNr == number && mdtId == server.Value.MandantenId
                        && dataPath == server.Value.DataPath)
                    {
                        return server.Value;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the start parameters.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <returns>Start Parameter Dictionary</returns>
        public static Dictionary<int, object> GetStartParameters(string compId)
        {
            ProgramLinkServer server = GetServer(compId);
            if (server != null)
            {
                return server.StartParameters;
            }

            return null;
        }

        /// <summary>
        /// Gets the START parameters from the server EO or K0005000
        /// </summary>
        /// <returns>The START parameters from EO</returns>
        public static Dictionary<int, object> GetEOStartParameters()
        {
            // The K0005000 connection takes precedence, and I0000001 is used only when that one is
            // absent.
            return GetStartParameters("K0005000") ?? GetStartParameters("I0000001");
        }

        /// <summary>
        /// Gets the variable from START.
        /// </summary>
        /// <param name="parameterKey">The parameter key.</param>
        /// <returns>The variable value.</returns>
        public static object GetEOStartParamter(int parameterKey)
        {
            Dictionary<int, object> eoParameters = GetEOStartParameters();
            if (eoParameters != null)
            {
                object value;
                if (eoParameters.TryGetValue(parameterKey, out value) == true)
                {
                    return value;
                }
            }

            return null;
        }

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgramLinkServer"/> class.
        /// </summary>
        /// <param name="serverInfo">The server info.</param>
        protected ProgramLinkServer(DirectStartConfigurationElement serverInfo)
        {
            Guard.ArgumentNotNull(serverInfo, "serverInfo");

            // The newest instance becomes the target of ConnectionExists,
            // GetStartProgramLinkEventArgs and BroadcastStartOfLastConnectedClient, even before it
            // is connected.
            LastCreatedServer = this;

            this.serverInfo = serverInfo;
            if (!string.IsNullOrEmpty(serverInfo.AppProfileAttrib))
            {
                ApplicationInstance.Profile = serverInfo.AppProfileAttrib;
                // The chained assignment sets both ApplicationProfileKey and the startParameters
                // entry to the configured profile.
                this.StartParameters[IrwClassifierDefinitions.ApplicationProfile] =
                    ApplicationProfileKey = serverInfo.AppProfileAttrib;
            }

            // Every instance subscribes and never unsubscribes, so each one created still receives
            // the shutdown event and disconnects itself.
            ApplicationInstance.ShutdownExecuting += ApplicationInstanceShutdownExecuting;
        }

        /// <summary>
        /// The application instance shutdown executing
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The EventArgs</param>
        protected virtual void ApplicationInstanceShutdownExecuting(object sender, EventArgs e)
        {
            this.DisconnectProgrammLink(true, true);
        }
        #endregion

        /// <summary>
        /// Gets the program link server.
        /// </summary>
        /// <param name="clCompId">The comp id.</param>
        /// <param name="createNewIfNotExists">if set to <c>true</c> [create new if not exists].</param>
        /// <param name="serverInfo">The server info.</param>
        /// <returns>the program link server.</returns>
        public static ProgramLinkServer GetProgramLinkServer(string clCompId, bool createNewIfNotExists, DirectStartConfigurationElement serverInfo)
        {
            Guard.ArgumentNotNull(serverInfo, "serverInfo");
            ProgramLinkServer server;
            if (string.IsNullOrEmpty(clCompId))
            {
                // Without a component id, the server is not put in the table. CreateConnection
                // registers it later under the id the client reports.
                server = new ProgramLinkServer(serverInfo);
            }
            else
            {
                string key = KeyFor(clCompId, serverInfo.ProgIdAttrib);
                if (!TheProgramLinkServers.TryGetValue(key, out server))
                {
                    if (createNewIfNotExists)
                    {
                        // A new server is not in the table until CreateConnection succeeds, so a
                        // second call with the same id before that creates another instance.
                        server = new ProgramLinkServer(serverInfo) { ClientCompId = CreationPreFix + clCompId };
                    }
                }
            }

            return server;
        }

        /// <summary>
        /// Called when [connection established].
        /// </summary>
        /// <param name="pIDisp">The p I disp.</param>
        /// <param name="lAppID">The l app ID.</param>
        /// <param name="bstrKompID">The bstr komp ID.</param>
        /// <param name="bstrVersion">The bstr version.</param>
        /// <param name="bstrLogName">Name of the bstr log.</param>
        public void CreateConnection(
            object pIDisp, int lAppID, string bstrKompID, string bstrVersion, string bstrLogName)
        {
            // An empty clientCompId means the server was built without an id, so any component may
            // connect to it.
            if (!string.IsNullOrEmpty(this.clientCompId))
            {
                // The prefix is stripped only for the comparison. For example, "Created
                // for:K0005000" is expected to match a client reporting "K0005000". A mismatch
                // throws before any state changes, so the table and the client reference stay as
                // they were.
                string expectedCompId = this.clientCompId.StartsWith(CreationPreFix, StringComparison.OrdinalIgnoreCase)
                                            ? this.clientCompId.Substring(CreationPreFix.Length)
                                            : this.clientCompId;
                if (expectedCompId != bstrKompID)
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture, "Not matching ComponentID's: Received = {0} but expected = {1}", bstrKompID, this.clientCompId);
                    throw new ConnectionException(message);
                }
            }

            // A server made by GetProgramLinkServer holds "Created for:" plus the id, so it never
            // equals bstrKompID. It is therefore renamed to the bare id and put in the table here.
            // A server that already holds the bare id was registered before and is not added
            // twice.
            if (bstrKompID != this.clientCompId)
            {
                this.clientCompId = bstrKompID;

                // Registers under the bare component id, because KeyFor ignores the namespace. A
                // second connection with an id that is already a key makes Dictionary.Add throw
                // ArgumentException, so each component id may be connected to only one server at a
                // time.
                TheProgramLinkServers.Add(KeyFor(bstrKompID, this.ServerInfo.ProgIdAttrib), this);
            }

            if (!string.IsNullOrEmpty(this.ServerInfo.StartDerivatComponentAttrib))
            {
                ApplicationInstance.DerivatComponentId = this.ServerInfo.StartDerivatComponentAttrib;
            }

            // If pIDisp does not implement IDvDiStrtClient, this gives null, and GetAllFromClient
            // then fails its null guard.
            var dataProvider = pIDisp as IDvDiStrtClient;
            this.dvdiStrClient = dataProvider;
            // The client reference is stored before the data is read, so IsConnected is true even
            // when GetOBfromClient reports a non-interactive start. In that case no parameters are
            // collected and no start is broadcast.
            if (this.GetOBfromClient(dataProvider, bstrKompID))
            {
                // Order matters here. The component-specific parameters must be in startParameters
                // before ConnectionCreated handlers and the start broadcast read them.
                this.CollectParameters(bstrKompID);
                this.RaiseConnectionCreated();
                this.BroadcastStart();
            }
        }

        /// <summary>
        /// Function to control COM-Server by Client
        /// </summary>
        /// <param name="lFunctionID">the function ID</param>
        /// <returns>Execution status of the server</returns>
        public virtual short CtrlServer(int lFunctionID)
        {
            // The return value is 1 unless a handler reports failure. Only 95, 101 and 102 and the
            // custom handlers can change it.
            short ret = 1;
            switch (lFunctionID)
            {
                case 91:
                case 92:
                    ProgramLinkActionHandler.TheProgramLinkActionHandler.HandleStandardAction(
                        lFunctionID, this.ClientCompId);
                    break;

                case 96:
                    // For 96, the client reference is released without InformClient(1), and the
                    // server is removed from the table before the action handler runs.
                    this.DisconnectProgrammLink(false, true);
                    ProgramLinkActionHandler.TheProgramLinkActionHandler.HandleStandardAction(
                        lFunctionID, this.ClientCompId);
                    break;

                case 95:
                    ret = ProgramLinkActionHandler.TheProgramLinkActionHandler.HandleStandardAction(
                        lFunctionID, this.ClientCompId) ? (short)1 : (short)0;
                    break;
                case 101:
                    if (!ChangeStateRequest(ChangeStateRequestType.SwitchTo))
                    {
                        ret = 0;
                    }

                    break;

                case 102:
                    if (!ChangeStateRequest(ChangeStateRequestType.DoAction))
                    {
                        ret = 0;
                    }

                    break;

                default:
                    ret = ProgramLinkActionHandler.TheProgramLinkActionHandler.RaiseCustomCtrlServerEvent(
                        lFunctionID, this.ClientCompId);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Gets the next object.
        /// </summary>
        /// <param name="lObjectID">The l object ID.</param>
        /// <returns>The next Object.</returns>
        public virtual object GetNextObject(int lObjectID)
        {
            switch (lObjectID)
            {
                // Object id 777 is answered here, and every other id goes to the action handler.
                case 777:
                    return ProgramLinkClassFactory.ClassifierRot;

                default:
                    return ProgramLinkActionHandler.TheProgramLinkActionHandler.RaiseProgramLinkGetNextObjectEvent(
                        lObjectID, this.ClientCompId);
            }
        }

        /// <summary>
        /// Changes the state request.
        /// </summary>
        /// <param name="changeStateRequestType">Type of the change state request.</param>
        /// <returns>Indicates whether the GetOBBSTR for ActionID returned 1</returns>
        private bool ChangeStateRequest(ChangeStateRequestType changeStateRequestType)
        {
            string actionIdString;
            // Id 44 is read as a Guid string here, the same id used for ClientGuid at connect
            // time. A non-Guid string throws. If id 69 fails, an empty string is passed instead of
            // leaving a stale value.
            if (1 == this.dvdiStrClient.GetOBBSTR(44, out actionIdString))
            {
                Guid actionId = new Guid(actionIdString);
                if (1 != this.dvdiStrClient.GetOBBSTR(69, out actionIdString))
                {
                    actionIdString = string.Empty;
                }

                // This returns true once the broadcast is made. If id 44 cannot be read,
                // CtrlServer reports 0 for requests 101 and 102.
                ProgramLinkActionHandler.TheProgramLinkActionHandler.BroadcastChangeStateRequest(actionId, changeStateRequestType, actionIdString, this.ClientCompId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The broadcast start.
        /// </summary>
        public virtual void BroadcastStart()
        {
            ProgramLinkActionHandler handler = ProgramLinkActionHandler.TheProgramLinkActionHandler;
            handler.BroadcastStart(
                this.consultant,
                this.client,
                this.year,
                this.dzsWjBeg,
                this.clientName,
                this.zmsdNumber,
                this.clientGuid,
                this.actionId,
                this.ApplicationProfileKey,
                this.ClientCompId,
                this.dataPath,
                this.executeAction,
                this.kennung,
                this.mitarbName,
                this.sqlPassword,
                this.clientDataTypeDescriptor);
        }

        /// <summary>
        /// Gets the start program link event args.
        /// </summary>
        /// <returns>event args</returns>
        public static ProgramLinkStartEventArgs GetStartProgramLinkEventArgs()
        {
            if (LastCreatedServer != null && LastCreatedServer.IsConnected)
            {
                var prg = new ProgramLinkStartEventArgs(LastCreatedServer.consultant,
                                                                                                     LastCreatedServer.client,
                                                                                                     LastCreatedServer.year,
                                                                                                     LastCreatedServer.dzsWjBeg,
                                                                                                     LastCreatedServer.clientName,
                                                                                                     LastCreatedServer.zmsdNumber,
                                                                                                     LastCreatedServer.clientGuid,
                                                                                                     LastCreatedServer.actionId,
                                                                                                     LastCreatedServer.ApplicationProfileKey,
                                                                                                     LastCreatedServer.ClientCompId,
                                                                                                     LastCreatedServer.dataPath,
                                                                                                     LastCreatedServer.executeAction,
                                                                                                     LastCreatedServer.kennung,
                                                                                                     LastCreatedServer.mitarbName,
                                                                                                     LastCreatedServer.sqlPassword,
                                                                                                     LastCreatedServer.clientDataTypeDescriptor);
                return prg;
            }
            return null;
        }

        /// <summary>
        /// The broadcast start of last connected client.
        /// coll client only for startparameters. Events are ignored by delegatemethod.
        /// </summary>
        public static void BroadcastStartOfLastConnectedClient()
        {
            if (LastCreatedServer != null && LastCreatedServer.IsConnected)
            {
                ProgramLinkActionHandler handler = ProgramLinkActionHandler.TheProgramLinkActionHandler;
                handler.BroadcastStart(
                    LastCreatedServer.consultant,
                    LastCreatedServer.client,
                    LastCreatedServer.year,
                    LastCreatedServer.dzsWjBeg,
                    LastCreatedServer.clientName,
                    LastCreatedServer.zmsdNumber,
                    LastCreatedServer.clientGuid,
                    LastCreatedServer.actionId,
                    LastCreatedServer.ApplicationProfileKey,
                    LastCreatedServer.ClientCompId,
                    LastCreatedServer.dataPath,
                    LastCreatedServer.executeAction,
                    LastCreatedServer.kennung,
                    LastCreatedServer.mitarbName,
                    LastCreatedServer.sqlPassword,
                    LastCreatedServer.clientDataTypeDescriptor);
            }
        }

        /// <summary>
        /// Disconnects the programm link.
        /// </summary>
        /// <param name="sendServerClosed">if set to <c>true</c> [send server closed].</param>
        /// <param name="removeFromList">if set to <c>true</c> [remove from list].</param>
        private void DisconnectProgrammLink(bool sendServerClosed, bool removeFromList)
        {
            if (this.dvdiStrClient != null)
            {
                if (sendServerClosed)
                {
                    try
                    {
                        // If notifying the client fails, the reference is dropped without
                        // ReleaseComObject. Only a reference that is still reachable gets
                        // released.
                        this.dvdiStrClient.InformClient(1);
                    }
                    catch
                    {
                        this.dvdiStrClient = null;
                    }
                }

                // This release also runs when sendServerClosed is false, so both paths release a
                // live client.
                if (this.dvdiStrClient != null)
                {
                    if (Marshal.IsComObject(this.dvdiStrClient))
                    {
                        Marshal.ReleaseComObject(this.dvdiStrClient);
                    }
                    this.dvdiStrClient = null;
                }
            }

            // When sendServerClosed is false, the shutdown of the client is already executed,
            // and the releasing of he client reference is useless,
            // so don't try it to prevent COM call exceptions;
            if (removeFromList && !string.IsNullOrEmpty(this.clientCompId))
            {
                // Removal uses the same key as registration. A key that is already gone is
                // ignored.
                string key = KeyFor(this.clientCompId, this.ServerInfo.ProgIdAttrib);
                if (TheProgramLinkServers.ContainsKey(key))
                {
                    TheProgramLinkServers.Remove(key);
                }
            }
        }

        /// <summary>
        /// Disconnects all.
        /// </summary>
        public static void DisconnectAll()
        {
            if (TheProgramLinkServers != null && TheProgramLinkServers.Count > 0)
            {
                // The values are copied first, so disconnecting cannot change the dictionary while
                // it is being enumerated. The table is cleared once, after all clients are
                // informed.
                var values = new ProgramLinkServer[TheProgramLinkServers.Count];
                TheProgramLinkServers.Values.CopyTo(values, 0);
                foreach (ProgramLinkServer server in values)
                {
                    server.DisconnectProgrammLink(true, false);
                }

                TheProgramLinkServers.Clear();
            }
        }

        /// <summary>
        /// Informs all clients.
        /// </summary>
        /// <param name="function">The function.</param>
        public static void InformAllClients(int function)
        {
            // Unlike InformClient(compId, …), this does not filter out disconnected servers. The
            // instance method skips those whose client reference is null.
            foreach (KeyValuePair<string, ProgramLinkServer> server in TheProgramLinkServers)
            {
                server.Value.InformClient(function);
            }
        }

        /// <summary>
        /// Informs the client.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <param name="function">The function.</param>
        public static void InformClient(string compId, int function)
        {
            foreach (KeyValuePair<string, ProgramLinkServer> server in TheProgramLinkServers.Where(
                server => server.Value.clientCompId == compId && server.Value.IsConnected))
            {
                server.Value.InformClient(function);
            }
        }

        /// <summary>
        /// Sets the client open bank.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <param name="constId">The const id.</param>
        /// <param name="value">The value.</param>
        public static void SetClientOBLONG(string compId, int constId, int value)
        {
            foreach (KeyValuePair<string, ProgramLinkServer> server in TheProgramLinkServers)
            {
                if (server.Value.clientCompId == compId && server.Value.IsConnected)
                {
                    try
                    {
                        short errorCode = 0;
                        // A failure for one client is logged and the loop continues with the
                        // others.
                        server.Value.dvdiStrClient.SetOBLONG(constId, value, ref errorCode);
                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, ex);
                    }
                }
            }
        }

        /// <summary>
        /// The get client window handle.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <returns>client window handle.</returns>
        public static int GetClientWindowHandle(string compId)
        {
            // This returns 0 when no connected server matches the component id.
            return TheProgramLinkServers.Where(server => server.Value.clientCompId == compId && server.Value.IsConnected).Select(
                    server => server.Value.clientWindowHandle).FirstOrDefault();
        }

        /// <summary>
        /// Informs the client.
        /// </summary>
        /// <param name="function">The function.</param>
        public void InformClient(int function)
        {
            if (this.dvdiStrClient != null)
            {
                this.dvdiStrClient.InformClient(function);
            }
        }

        /// <summary>
        /// Gets all from client.
        /// </summary>
        /// <param name="strtClient">The STRT client.</param>
        public void GetAllFromClient(IDvDiStrtClient strtClient)
        {
            Guard.ArgumentNotNull(strtClient, "strtClient");

            // Clears the values from any earlier connection. A value the client does not deliver
            // then falls back to its default rather than a stale one. For example, mandantenId
            // falls back to -1 and strings to empty.
            this.ResetConnectArgMembers();

            // The out argument overwrites the field even when the call fails. Only a successful,
            // non-empty result is copied into startParameters.
            short result = strtClient.GetSystemDataBSTR(11, out this.kennung);
            if (1 == result && !string.IsNullOrEmpty(this.kennung))
            {
                this.startParameters[11] = /* NOINSPECTION NativeTypeMethodCall*/this.kennung;
            }

            result = strtClient.GetSystemDataBSTR(12, out this.mitarbName);
            if (1 == result && !string.IsNullOrEmpty(this.mitarbName))
            {
                this.startParameters[12] = /* NOINSPECTION NativeTypeMethodCall*/this.mitarbName;
            }

            result = strtClient.GetSystemDataBSTR(14, out this.sqlPassword);
            if (1 == result && !string.IsNullOrEmpty(this.sqlPassword))
            {
                this.startParameters[14] = /* NOINSPECTION NativeTypeMethodCall*/this.sqlPassword;
            }

            string appProfile;
            // The profile falls back to the configured default or the constructor value when the
            // client gives none. ApplicationInstance.Profile is always set from the result, and so
            // is startParameters under key 45.
            result = strtClient.GetOBBSTR((int) IrwClassifierDefinitions.ApplicationProfile, out appProfile);
            if (1 == result && !string.IsNullOrEmpty(appProfile))
            {
                this.ApplicationProfileKey = appProfile;
            }

            ApplicationInstance.Profile = this.ApplicationProfileKey;

            this.startParameters[(int)IrwClassifierDefinitions.ApplicationProfile] = /* NOINSPECTION NativeTypeMethodCall*/this.ApplicationProfileKey;

            result = strtClient.GetOBBSTR(69, out this.actionId);
            if (result == 1)
            {
                this.startParameters[69] = /* NOINSPECTION NativeTypeMethodCall*/this.actionId;
            }

            result = strtClient.GetOBLONG(33, out this.zmsdNumber);
            if (result == 1)
            {
                this.startParameters[33] = /* NOINSPECTION NativeTypeMethodCall*/this.zmsdNumber;
            }

            string guidString;
            // new Guid throws FormatException on a malformed string, and that aborts the rest of
            // the read. It also aborts CreateConnection.
            result = strtClient.GetOBBSTR((int)IrwClassifierDefinitions.ClientGuid, out guidString);
            if (1 == result)
            {
                this.clientGuid = new Guid(guidString);
                this.startParameters[(int)IrwClassifierDefinitions.ClientGuid] = /* NOINSPECTION NativeTypeMethodCall*/this.clientGuid;
            }

            result = strtClient.GetOBLONG(38, out this.consultant);
            if (result == 1)
            {
                this.startParameters[38] = /* NOINSPECTION NativeTypeMethodCall*/this.consultant;
            }

            result = strtClient.GetOBLONG(27, out this.client);
            if (result == 1)
            {
                this.startParameters[27] = /* NOINSPECTION NativeTypeMethodCall*/this.client;
            }

            result = strtClient.GetOBSHORT(22, out this.year);
            if (result == 1)
            {
                this.startParameters[22] = /* NOINSPECTION NativeTypeMethodCall*/this.year;
            }

            result = strtClient.GetOBBSTR(28, out this.clientName);
            if (result == 1)
            {
                this.startParameters[28] = /* NOINSPECTION NativeTypeMethodCall*/this.clientName;
            }

            result = strtClient.GetOBBSTR(56, out this.dataPath);
            if (result == 1)
            {
                this.startParameters[56] = /* NOINSPECTION NativeTypeMethodCall*/this.dataPath;
            }

            result = strtClient.GetOBLONG(47, out this.clientWindowHandle);
            if (result == 1)
            {
                this.startParameters[47] = /* NOINSPECTION NativeTypeMethodCall*/this.clientWindowHandle;
            }

            result = strtClient.GetOBBSTR(66, out this.executeAction);
            if (result == 1)
            {
                this.startParameters[66] = /* NOINSPECTION NativeTypeMethodCall*/this.executeAction;
            }

            // Stored under 67 only when positive, so a zero or negative fiscal-year start leaves
            // any earlier entry in place.
            this.dzsWjBeg = ProgramLinkClient.GetWjBegFromClient(strtClient);
            if (this.dzsWjBeg > 0)
            {
                this.startParameters[67] = /* NOINSPECTION NativeTypeMethodCall*/this.dzsWjBeg;
            }

            result = strtClient.GetOBBSTR(57, out this.subComponentId);
            if (result == 1)
            {
                this.startParameters[57] = /* NOINSPECTION NativeTypeMethodCall*/this.subComponentId;
            }

            // The keys of startParameters are the client's own data ids, such as 56 for the data
            // path and 30 for mandantenId. Readers must use the same numbers.
            result = strtClient.GetOBBSTR(72, out this.datapathGuid);
            if (result == 1)
            {
                this.startParameters[72] = this.DatapathGuid;
            }

            result = strtClient.GetOBLONG(30, out this.mandantenId);
            if (result == 1)
            {
                this.startParameters[30] = this.MandantenId;
            }

            result = strtClient.GetOBSHORT(79, out this.clientDataTypeDescriptor);
            if (result == 1)
            {
                this.startParameters[79] = /*NOINSPECTION NativeTypeMethodCall*/this.ClientDataTypeDescriptor;
            }

            // Values 76 to 80 go only into startParameters and have no field of their own.
            int lang;
            result = strtClient.GetOBLONG(76, out lang);
            if (result == 1)
            {
                this.startParameters[76] = lang;
            }

            int mandantennr;
            result = strtClient.GetOBLONG(77, out mandantennr);
            if (result == 1)
            {
                this.startParameters[77] = mandantennr;
            }

            int drucker;
            result = strtClient.GetOBLONG(78, out drucker);
            if (result == 1)
            {
                this.startParameters[78] = drucker;
            }

            string benutzergruppe;
            result = strtClient.GetOBBSTR(80, out benutzergruppe);
            if (result == 1)
            {
                this.startParameters[80] = benutzergruppe;
            }
        }

        /// <summary>
        /// Gets the OBf rom client.
        /// </summary>
        /// <param name="strtClient">The STRT client.</param>
        /// <param name="bstrKompId">The bstr komp id.</param>
        /// <returns>
        /// true, if start was called interactively
        /// </returns>
        /// <exception cref="ArgumentException">If given COM parameter bstrKompId is null or empty string.</exception>
        protected virtual bool GetOBfromClient(IDvDiStrtClient strtClient, string bstrKompId)
        {
            Guard.ArgumentNotNullOrEmptyString(bstrKompId, "bstrKompID");

            // GetAllFromClient resets these members again, so the reset here adds nothing beyond
            // what that call does.
            this.ResetConnectArgMembers();
            this.GetAllFromClient(strtClient);
            bool startedFromClient;
            // K0005000 always counts as an interactive start, whatever data the client supplied.
            if (bstrKompId.Equals("K0005000"))
            {
                startedFromClient = true;
            }
            else
            {
                // The && binds tighter than ||. A start counts as interactive if zmsdNumber is
                // positive, or if both client and consultant are positive. For example, client 5
                // with consultant 0 and zmsd 0 counts as non-interactive.
                startedFromClient = this.zmsdNumber > 0 || this.client > 0 && this.consultant > 0;
            }

            return startedFromClient;
        }

        /// <summary>
        /// Collects the parameters.
        /// </summary>
        /// <param name="bstrKompId">The bstr komp id.</param>
        private void CollectParameters(string bstrKompId)
        {
            switch (bstrKompId)
            {
                case "I0000001":
                case "K0005000":
                    this.CollectParametersEO();
                    break;
            }
        }

        /// <summary>
        /// Collects the parameters EO.
        /// </summary>
        private void CollectParametersEO()
        {
            // These extra values exist only for components I0000001 and K0005000. GetServer(mdtId,
            // dataPath, auftragsNr) relies on key 23 being an int stored here.
            short shortValue;
            short result = this.dvdiStrClient.GetOBSHORT(25, out shortValue);
            if (result == 1)
            {
                this.startParameters[25] = shortValue;
            }

            int intValue;
            result = this.dvdiStrClient.GetOBLONG(23, out intValue);
            if (result == 1)
            {
                this.startParameters[23] = intValue;
            }

            string stringValue;
            result = this.dvdiStrClient.GetOBBSTR(74, out stringValue);
            if (result == 1)
            {
                this.startParameters[74] = stringValue;
            }
        }

        /// <summary>
        /// Gets the com info.
        /// </summary>
        /// <param name="progid">The progid.</param>
        /// <param name="clsid">The clsid.</param>
        private static void GetComInfo(out string progid, out string clsid)
        {
            Type classType = typeof(ProgramLinkServer);
            // Type.GUID gives the braces-free form, so braces are added to fit the registry CLSID
            // format.
            clsid = "{" + classType.GUID + "}";
            var attrib = classType.GetCustomAttributes(typeof(ProgIdAttribute), true);
            if (attrib.Length > 0 && attrib[0] is ProgIdAttribute)
            {
                progid = ((ProgIdAttribute)attrib[0]).Value;
            }
            else
            {
                // this should never happen because progid is REQUIRED for default registration
                progid = null;
            }
        }

        /// <summary>
        /// Registers and stores the server.
        /// </summary>
        /// <param name="progid">The progid.</param>
        /// <param name="clsid">The clsid.</param>
        /// <param name="progidAlt">The prog id alt.</param>
		[ComVisible(false)]
        public static void RegisterServer(string progid, string clsid, string progidAlt)
        {
            // Both progid and clsid are taken from this class's attributes only when no clsid is
            // supplied.
            if (string.IsNullOrEmpty(clsid))
            {
                GetComInfo(out progid, out clsid);
            }

            DirectStart.RegHelper.RegisterServer(progid, clsid, progidAlt);
        }

        /// <summary>
        /// Unregisters the server.
        /// </summary>
        /// <param name="progid">The progid.</param>
        /// <param name="clsid">The clsid.</param>
        /// <param name="progidAlt">The prog id alt.</param>
		[ComVisible(false)]
        public static void UnregisterServer(string progid, string clsid, string progidAlt)
        {
            if (string.IsNullOrEmpty(clsid))
            {
                GetComInfo(out progid, out clsid);
            }

            DirectStart.RegHelper.UnregisterServer(progid, clsid, progidAlt);
        }

        /// <summary>
        /// Resets all client data members.
        /// </summary>
        private void ResetConnectArgMembers()
        {
            this.consultant = 0;
            this.client = 0;
            this.year = 0;
            this.zmsdNumber = 0;
            this.mandantenId = -1;
            this.clientName = string.Empty;
            this.clientGuid = Guid.Empty;
            this.actionId = string.Empty;
            this.dataPath = string.Empty;
            this.executeAction = string.Empty;
            this.dzsWjBeg = 0;
            this.kennung = string.Empty;
            this.mitarbName = string.Empty;
            this.sqlPassword = string.Empty;
            this.datapathGuid = string.Empty;

            // A configured default overrides the current profile key before the client's own value
            // is read. Without a setting, the previous key stays.
            string appProfile = ConfigurationManager.AppSettings["serverDefaultApplicationProfileKey"];
            if (!string.IsNullOrEmpty(appProfile))
            {
                this.ApplicationProfileKey = appProfile;
            }
        }
    }

    /// <summary>
    /// Trace Categories for the Kernel.ProgramLink
    /// </summary>
    internal class TraceCategories
    {
        /// <summary>
        /// The default output.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
