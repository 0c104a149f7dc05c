using System;
using System.Configuration;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// This class contains all logic to RPC register a ProgramLinkServer.
    /// The framework handles all COM-based stuff, even marshalling from managed to unmanaged domain.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("AF4CEE8D-D994-405d-B3A6-38C843437B90")]
    public class ProgramLinkClassFactory : IClassFactory
    {
        /// <summary>
        /// Cookie returned by CoRegisterClassObject; RevokeMe needs it to withdraw exactly this
        /// registration.
        /// </summary>
        private int registerId;
        private static Dictionary<Guid, ProgramLinkClassFactory> theProgramLinkClassFactories;
        private static ProgramLinkClassFactory theProgramLinkClassFactory;
        private static StartMode theStartMode;
        private readonly DirectStartConfigurationElement serverInfo;
        private ClassifierRot classifierRot;
        private static DirectStartSection directStartSection;

        private ProgramLinkClassFactory(DirectStartConfigurationElement serverInfo)
        {
            this.serverInfo = serverInfo;
        }

        internal static ClassifierRot ClassifierRot
        {
            get
            {
                return theProgramLinkClassFactory != null ? theProgramLinkClassFactory.classifierRot : null;
            }
        }

        /// <summary>
        /// The factory.
        /// </summary>
        public static ProgramLinkClassFactory TheProgramLinkClassFactory
        {
            get { return theProgramLinkClassFactory; }
        }

        /// <summary>
        /// Tells how to start this app.
        /// </summary>
        public static StartMode TheStartMode
        {
            get { return theStartMode; }
        }

        /// <summary>
        /// Creates an instance of "ProgramLinkServer".
        /// </summary>
        /// <param name="pUnkn">IntPtr which is managed by the framework - see ComInterop</param>
        /// <param name="riid">a reference to an interface id.
        /// marshaling from the C++ - Windows domain is transparent for the application domain.</param>
        /// <param name="ppv">out parameter of the created instance.</param>
        public int CreateInstance(IntPtr pUnkn, ref Guid riid, out IntPtr ppv)
        {
            // The server is obtained before the interface check so that both the IUnknown path and
            // the QueryInterface path hand out the same instance.
            ProgramLinkServer server = ProgramLinkServer.GetProgramLinkServer(null, true, ServerInfo);
            Guid iid_IUnknown = new Guid ("00000000-0000-0000-C000-000000000046");
            int hRC = 0;

            // IUnknown is answered directly, so hRC stays 0 and the registration block below
            // always runs for it.
            if (riid.Equals(iid_IUnknown))
            {
                ppv = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(server);
            }
            else
            {
                IntPtr pUnknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(server);
                hRC = System.Runtime.InteropServices.Marshal.QueryInterface(pUnknown, ref riid, out ppv);
                System.Runtime.InteropServices.Marshal.Release(pUnknown);
            }

            // Nonnegative HRESULTs are success codes, so S_FALSE-style results also complete the
            // registration.
            if (hRC >= 0)
            {
                classifierRot = new ClassifierRot(this.ServerInfo);
                // The first successful creation fixes which configured server this process serves;
                // the map is discarded afterwards, so a second CreateInstance on any factory would
                // fail here with a null dictionary.
                if (!theProgramLinkClassFactories.TryGetValue (ServerInfo.ClsidAttrib, out theProgramLinkClassFactory))
                {
                    throw new InvalidOperationException ("InvalidServer: " + ServerInfo.ProgIdAttrib);
                }
                // The chosen factory is removed before revoking the rest so that its own class
                // object stays registered with COM.
                theProgramLinkClassFactories.Remove (ServerInfo.ClsidAttrib);
                foreach (KeyValuePair<Guid, ProgramLinkClassFactory> factory in theProgramLinkClassFactories.Where (factory => factory.Value != null))
                {
                    factory.Value.RevokeMe ();
                }
                theProgramLinkClassFactories = null;
                // The running-object-table entry is registered only after the other factories are
                // revoked, leaving one server visible.
                classifierRot.Register();
                server.RaiseServerCreated ();
            }

            return hRC;
        }

        /// <summary>
        /// Locks the server; nothing to do here.
        /// </summary>
        public int LockServer(bool b)
        {
            return 0;
        }

        /// <summary>
        /// Called from "Start" after framework has called main with start args.
        /// </summary>
        /// <param name="args">args from commandline.<br/>
        /// If != null -> Search for command token that tells what to do.
        ///               and return</param>
        /// <returns><c>true</c> if the application should be started.</returns>
        [ComVisible(false)]
        public static bool InitialRegistrations(string[] args)
        {
            // The mode is stored statically so TheStartMode reports it for the rest of the process
            // lifetime.
            theStartMode = InitialRegistrations2(args);
            return StartApp(theStartMode);
        }

        /// <summary>
        /// Called from "Start" after framework has called main with start args.
        /// </summary>
        /// <param name="args">args from commandline.<br/>
        /// If != null -> Search for command token that tells what to do.
        ///               and return</param>
        /// <returns>tells how to start this application.</returns>
        [ComVisible(false)]
        public static StartMode InitialRegistrations2(string[] args)
        {
            StartMode startMode = StartMode.RunApp;
            if (args != null)
            {
                // Arguments are upper-cased with the invariant culture, so "-regserver" and
                // "/RegServer" match the same case.
                foreach (string arg in args.Select(
                            arg => arg.ToUpper(CultureInfo.InvariantCulture)))
                {
                    // Every argument is examined and the last recognized one sets the mode, while
                    // each register or unregister token runs its registry work immediately, even
                    // if a later token changes the mode.
                    switch (arg)
                    {
                    case "REGSERVER":
                    case "-REGSERVER":
                    case "/REGSERVER":
                        startMode = StartMode.Register;
                            RegisterServers(true);
                        break;
                    case "UNREGSERVER":
                    case "-UNREGSERVER":
                    case "/UNREGSERVER":
                        startMode = StartMode.Unregister;
                            RegisterServers(false);
                        break;
                    case "EMBEDDING":
                    case "-EMBEDDING":
                    case "/EMBEDDING":
                    case "AUTOMATION":
                    case "-AUTOMATION":
                    case "/AUTOMATION":
                        startMode = StartMode.RunEmbedded;
                        break;
                    }
                }
            }
            // Class objects are registered only when COM started the process for embedding or
            // automation; a plain start runs the app without offering a class factory.
            if (StartApp(startMode) && startMode == StartMode.RunEmbedded)
            {
                Register();
            }
            return startMode;
        }

        private static void RegisterServers(bool register)
        {
            foreach (DirectStartConfigurationElement serverInfo in DirectStarts)
            {
                string clsid = serverInfo.ClsidAttrib.ToString("D", CultureInfo.InvariantCulture);
                string progIdAlt = serverInfo.ProgIdAltAttrib;
                // When the alternative ProgID equals the main one it is dropped, so only one
                // registry entry is written.
                if (progIdAlt == serverInfo.ProgIdAttrib)
                {
                    progIdAlt = null;    // Avoid listing it in the registry twice.
                }
                if (register)
                {
                    ProgramLinkServer.RegisterServer(serverInfo.ProgIdAttrib, clsid, progIdAlt);
                }
                else
                {
                    ProgramLinkServer.UnregisterServer(serverInfo.ProgIdAttrib, clsid, progIdAlt);
                }
            }
        }

        private static bool StartApp(StartMode mode)
        {
            return mode == StartMode.RunEmbedded || mode == StartMode.RunApp;
        }

        [ComVisible(false)]
        private static void Register()
        {
            // Calling Register again replaces the map contents but does not revoke class objects
            // registered earlier.
            if (theProgramLinkClassFactories == null)
            {
                theProgramLinkClassFactories = new Dictionary<Guid, ProgramLinkClassFactory>();
            }
            else
            {
                theProgramLinkClassFactories.Clear();
            }
            foreach (DirectStartConfigurationElement serverInfo in DirectStarts)
            {
                ProgramLinkClassFactory classFactory = new ProgramLinkClassFactory (serverInfo);
                classFactory.RegisterClassObject ();
                // Add throws on a duplicate CLSID in the configuration, after that element's class
                // object is already registered.
                theProgramLinkClassFactories.Add (serverInfo.ClsidAttrib, classFactory);
            }
        }

        /// <summary>
        /// Creates the server of a class object this process offers (where there is no COM to create it), or
        /// returns null when the process offers none for the class.
        /// </summary>
        internal static ProgramLinkServer CreateInProcess(Guid clsid)
        {
            ProgramLinkClassFactory factory;
            IntPtr unknown;
            Guid iidUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            if (theProgramLinkClassFactories == null || !theProgramLinkClassFactories.TryGetValue(clsid, out factory)
                || factory.CreateInstance(IntPtr.Zero, ref iidUnknown, out unknown) < 0)
            {
                return null;
            }
            var server = (ProgramLinkServer)Marshal.GetObjectForIUnknown(unknown);
            Marshal.Release(unknown);
            return server;
        }

        private static DirectStartCollection DirectStarts
        {
            get
            {
                // The section is read once and cached; a missing "directStartConfiguration"
                // section gives null and the next line throws.
                if (directStartSection == null)
                {
                  directStartSection =
                    (DirectStartSection)ConfigurationManager.GetSection("directStartConfiguration");
                }
                return directStartSection.DirectStartCollection;
            }
        }

        /// <summary>
        /// Returns all information we need to create a new instance.
        /// This info is defined in config file.
        /// </summary>
        public DirectStartConfigurationElement ServerInfo
        {
            get
            {
                return this.serverInfo;
            }
        }

        /// <summary>
        /// Revoke vs. Unregister:
        ///
        /// Unregister means: Unregistration of a ClassFactory and is independent from current state of references to ProgramLinkServer.
        /// This method makes the ProgramLinkServer unavaliable for creation - but - if there are references they are still alive.
        /// </summary>
        [ComVisible(false)]
        public static void Revoke()
        {
            // Clearing the selected factory first makes ClassifierRot return null even if revoking
            // below fails.
            ProgramLinkClassFactory chosenFactory = theProgramLinkClassFactory;
            theProgramLinkClassFactory = null;
            if (chosenFactory != null)
            {
                chosenFactory.RevokeMe();
            }
            if (theProgramLinkClassFactories != null)
            {
                foreach (ProgramLinkClassFactory factory in theProgramLinkClassFactories.Values)
                {
                    factory.RevokeMe();
                }
                theProgramLinkClassFactories = null;
            }
        }

        /// <summary>
        /// Register the ClassObject for this ClassFactory - ProxyStub handling is handled by COM interop for different execution contexts.
        /// </summary>
        internal void RegisterClassObject()
        {
            Guid cls = this.ServerInfo.ClsidAttrib;
            // Flag value 4 is passed as registration flags with context 0, exactly as given;
            // changing either alters how COM may reuse this class object.
            int hResult;
            try
            {
                hResult = NativeMethods.CoRegisterClassObject(
                    ref cls, this, 4,
                    0, out registerId);
            }
            catch (DllNotFoundException)
            {
                // No COM (Mono): the class object is offered in this process only.
                hResult = 0;
            }
            // A failed registration throws, so Register stops part way and earlier factories stay
            // registered.
            if (hResult != 0)
            {
                Marshal.ThrowExceptionForHR (hResult);
            }
        }

        private void RevokeMe()
        {
            // Only the chosen factory owns a running-object-table entry; the others skip this
            // step.
            if (classifierRot != null)
            {
              this.classifierRot.Revoke();
              classifierRot = null;
            }

            int hResult = NativeMethods.CoRevokeClassObject (registerId); //ignore hResult , because we are in the process of revocation
        }

        /// <summary>
        /// See COM+ RegisterClassObject for a description of a start mode.
        /// </summary>
        public enum StartMode
        {
            /// <summary>
            /// Service should run executable.
            /// </summary>
            RunApp = 0,

            /// <summary>
            /// runs executable in context of some client (embedding/automation).
            /// </summary>
            RunEmbedded = 1,

            /// <summary>
            ///  registers executable
            /// </summary>
            Register = 2,

            /// <summary>
            /// unregisters executable
            /// </summary>
            Unregister = 3
        }
    }
}
