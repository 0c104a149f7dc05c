using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Torderel.Framework.EventModel;
using Torderel.Irw.Kernel;
using DvDiStrtLib;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Class to connect to a Programlink server
    /// </summary>
    public class LinkedProgram
    {
        private ProgramLinkClient client;
        /// <summary>
        /// Defaults sent in CreateConnection unless the caller overrides them.
        /// </summary>
        private string componentId = "IRW20000";
        private Guid clsid;
        private string logicalName = "Integriertes Kanzlei-Rechnungswesen";
        private string progid;
        private DvDiStrtLib.IDvDiStrtServer server;
        private string version = "1.0A";

        public LinkedProgram(IClientHandler clientHandler)
        {
            Client = new ProgramLinkClient(clientHandler);   
        }

        public LinkedProgram(IDataProvider dataProvider)
            : this(dataProvider, (EventHandler)null)
        {
        }

        public LinkedProgram(IDataProvider dataProvider, EventHandler serverClosed)
        {
            Client = new ProgramLinkClient(dataProvider, serverClosed);
        }

        public LinkedProgram(IDataProvider dataProvider, IInformClientHandler informClientHandler)
        {
            Client = new ProgramLinkClient(dataProvider, informClientHandler);
        }

        public ProgramLinkClient Client
        {
            get { return client; }
            set { client = value; }
        }

        public DvDiStrtLib.IDvDiStrtServer Server
        {
            get { return server; }
            set { server = value; }
        }

        public Guid Clsid
        {
            get { return clsid; }
            set { clsid = value; }
        }

        public string Progid
        {
            get { return progid; }
            set
            {
                // Setting Progid also resolves and overwrites Clsid; an unknown progid clears
                // progid and throws, and clsid may already have changed.
                if (0 > NativeMethods.CLSIDFromProgID(value, out clsid))
                {
                    progid = string.Empty;
                    throw new IrwException("unknown progid");
                }
                progid = value;
            }
        }

        public int AppId { get; set; }

        public string ComponentId
        {
            get { return componentId; }
            set { componentId = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        public string LogicalName
        {
            get { return logicalName; }
            set { logicalName = value; }
        }

        /// <summary>
        /// Forces the removal of the server object.
        /// </summary>
        /// <param name="sendCloseServer">sends close request to server if true</param>
        /// <remarks>
        /// This method exists for backwards compatibility. Newer applications 
        /// should use <see cref="ReleaseObjects(bool,bool)"/> which has an additional parameter
        /// to force the removal
        /// </remarks>
        public void ReleaseObjects(bool sendCloseServer)
        {
            ReleaseObjects(sendCloseServer, false);
        }

        /// <summary>
        /// Forces the removal of the server object.
        /// </summary>
        /// <param name="sendCloseServer">sends close request to server if true</param>
        /// <param name="forceDie">Releases server reference until reference count equals 0</param>
        public void ReleaseObjects(bool sendCloseServer, bool forceDie)
        {
            try
            {
                if (sendCloseServer)
                    CtrlServer(91);

                ReleaseServer(forceDie);
                Client = null;
            }
            catch (Exception e)
            {
                Debug.Write(e.Message);
            }
        }

        private void ReleaseServer(bool forceDie)
        {
            if (Server != null)
            {
                // With forceDie the RCW is released until its count reaches 0, cutting off every
                // other holder of that wrapper too.
                int count = Marshal.ReleaseComObject(Server);
                while (forceDie && count > 0)
                    count = Marshal.ReleaseComObject(Server);

                Server = null;
            }
        }

        /// <summary>
        /// Creates the connection to a server
        /// </summary>
        /// <remarks>
        /// Do not let propagate any exceptions from this method to governments control flow. 
        /// The framework uses this method in a spawned thread which MUST NOT throw any unhandled exceptions
        /// </remarks>
        public virtual void CreateConnection()
        {
            // The server is created lazily on first use from Clsid; later calls reuse the existing
            // instance.
            if (Server == null)
            {
                // Create instance of remote server from CLSID
                CreateServer(Clsid);
            }
            // Create connection
            Server.CreateConnection(client, AppId, ComponentId, Version, LogicalName);
        }

        /// <summary>
        /// Creates a Server instance for given Clsid using Type.GetTypeFromCLSID to locate registered type
        /// </summary>
        /// <param name="clsId">Clsid of the component</param>
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        private void CreateServer(Guid clsId)
        {
            // First try to find registered type for requested Clsid.
            // This requires that the Clsid is registered with correct DLL path.
            Exception initialException = null;
            Type serverType;
            try
            {
                // Throws when the clsid is not registered; the exception is wrapped in
                // IrwException below.
                serverType = Type.GetTypeFromCLSID(clsId, true);
            }
            catch (Exception e)
            {
                initialException = e;
                serverType = null;
            }
            // No COM (Mono): a class object offered in this process creates the server.
            Server = ProgramLinkClassFactory.CreateInProcess(clsId);
            if (Server != null)
            {
                return;
            }
            if (serverType == null)
            {
                throw new IrwException("ServerType not found (is it registered?)", initialException);
            }

            // If a type was found, we can pass that type to Activator to instantiate the server.
            try
            {
                // Off Windows there is no COM to create the class (Mono's attempt ends the process).
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    throw new PlatformNotSupportedException("COM");
                }
                Server = (DvDiStrtLib.IDvDiStrtServer) Activator.CreateInstance(serverType);
            }
            catch (Exception e)
            {
                initialException = e;
            }
            // Any failure releases a half-created server before throwing, so Server is null
            // afterwards.
            if (Server == null || initialException != null)
            {
                ReleaseServer(true);
                throw new IrwException("CreateInstance for desired server failed", initialException);
            }
        }

        /// <summary>
        /// Calls the CtrlServer function of the corresponding component
        /// </summary>
        /// <param name="functionId"> Function Id. specifies the function which should be called</param>
        /// <returns> Value retruned from server</returns>
        public virtual short CtrlServer(int functionId)
        {
            // Throws NullReferenceException if no connection was created.
            return Server.CtrlServer(functionId);
        }

        /// <summary>
        /// Runs on a background thread for every server-closed notification; only the handler this
        /// client owns triggers release.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.Application.ProgramLinkServerClosed/Notified",
            Torderel.Framework.EventModel.ThreadOption.Background)]
        public virtual void OnServerClosed(object sender, EventArgs e)
        {
            // only close this connection if the current client instance caused that event.
            ProgramLinkClient currentClient = client;
            if (currentClient != null && sender == currentClient.ClientHandler)
            {
                ReleaseObjects(false);
            }
        }
    }
}
