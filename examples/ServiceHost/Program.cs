using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Torderel.Framework.DirectStart;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel.DirectStart;
using Torderel.Irw.Kernel.ProgramLink;
using Torderel.Irw.Kernel.SimpleDirectStart;
using Torderel.Irw.SystemComponents.ServiceProvider.Interface;
using DirectStartConfigurationElement = Torderel.Irw.Kernel.ProgramLink.DirectStartConfigurationElement;
using DirectStartSection = Torderel.Irw.Kernel.ProgramLink.DirectStartSection;

namespace ServiceHost
{
    /// <summary>
    /// Does the callers' part of the service provider loader, DynamicServiceProvider and the ProgramLink start, which
    /// no caller in the program does: registers the in-process service provider client (this program) by its ProgID
    /// in the registry and loads it through the loader; it serves the program's services from a
    /// DynamicServiceProvider. Then registers the ProgramLink server by starting itself as the server program with
    /// "-RegServer", launches it through IrwLauncher with consultant, client, year and data path, and, where Mono has
    /// no COM to create the server, does COM's part: starts the registered server program with "-Embedding" and the
    /// client's data, which connects the server its class factory creates to a client made as IrwLauncher makes it.
    /// It prints what the server receives.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The component the launcher starts the server for (the accounting program).
        /// </summary>
        private const string ComponentId = "IRW20000";

        /// <summary>
        /// Usage: ServiceHost BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]. Run it in the folder that holds the
        /// launcher's configuration (Torderel.IrwBasis.Kernel.SimpleDirectStart.dll.config). As the server program:
        /// ServiceHost -RegServer|-UnregServer, or -Embedding|-Automation and the client's data.
        /// </summary>
        private static int Main(string[] args)
        {
            bool serverProgram = args.Length > 0 && new[] { "REGSERVER", "UNREGSERVER", "EMBEDDING", "AUTOMATION" }.Contains(args[0].TrimStart('-', '/').ToUpperInvariant());
            int first = serverProgram ? 1 : 0;
            int consultant = 0, client = 0, year = 0;
            if (serverProgram && args.Length == 1)
            {
                return RunServerProgram(args, 0, 0, 0, null, null, null);
            }

            if (args.Length < first + 4 || !int.TryParse(args[first], out consultant) || !int.TryParse(args[first + 1], out client) || !int.TryParse(args[first + 2], out year))
            {
                Console.Error.WriteLine("Usage: ServiceHost BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]");
                Console.Error.WriteLine("       ServiceHost -RegServer|-UnregServer");
                Console.Error.WriteLine("       ServiceHost -Embedding|-Automation BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]");
                return 2;
            }

            string dataPath = args[first + 3];
            string profile = args.Length > first + 4 ? args[first + 4] : "RWTelemodulPro";
            string action = args.Length > first + 5 ? args[first + 5] : "Torderel.Irw.RWTelemodulPro.User.Welcome";
            if (serverProgram)
            {
                return RunServerProgram(args, consultant, client, year, dataPath, profile, action);
            }

            LoadServiceProvider();
            if (!StartThroughProgramLink(consultant, client, year, dataPath, profile, action))
            {
                return 1;
            }

            return StartLinkedProgram(consultant, client, year, dataPath, profile, args.Length > 6 ? args[6] : null) ? 0 : 1;
        }

        /// <summary>
        /// The client program's direct start of another program: the kernel's linked program service (from the
        /// service provider), given the target (by default the server class of the profile) and the start values as a
        /// classifier, starts it through the direct-start client manager, whose linked program connects to the server
        /// through a ProgramLink client. COM's part: the server program's class object is offered in this process.
        /// </summary>
        private static bool StartLinkedProgram(int consultant, int client, int year, string dataPath, string profile, string target)
        {
            var section = (DirectStartSection)ConfigurationManager.GetSection("directStartConfiguration");
            ProgramLinkClassFactory.InitialRegistrations2(new[] { "-Embedding" });
            ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkStart += (sender, e) => Console.WriteLine(
                "linked program: ProgramLinkStart: Berater {0}, Mandant {1}, Jahr {2}, Datenpfad {3}, Profil {4}, Komponente {5}",
                e.Data.Consultant, e.Data.Client, e.Data.Year, e.Data.DataPath, e.Data.ApplicationProfileKey, e.Data.CompId);
            ServiceProviderFactoryInProc2.Start();
            try
            {
                var service = (ILinkedProgramService)ServiceProviderFactoryInProc2.GetObject(typeof(ILinkedProgramService));
                service.TargetId = target ?? section.DirectStartCollection.Cast<DirectStartConfigurationElement>()
                    .First(s => s.AppProfileAttrib == profile).ClsidAttrib.ToString("B", CultureInfo.InvariantCulture);
                var dataProvider = new Torderel.Irw.Kernel.DirectStart.DataProvider();
                dataProvider["38"] = consultant;
                dataProvider["27"] = client;
                dataProvider["22"] = (short)year;
                dataProvider["56"] = dataPath;
                dataProvider[ProgramLinkConstants.ApplicationProfile.ToString(CultureInfo.InvariantCulture)] = profile;

                // The service's CreateConnection is not on its interface (the service class is the kernel's own).
                service.GetType().GetMethod("CreateConnection").Invoke(service, new object[] { dataProvider, null });
                Console.WriteLine("linked program {0}: connected", service.TargetId);
                AttachToRunningProgram(consultant, client, year, dataPath, profile);
                StartWithLegacyProvider(section.DirectStartCollection.Cast<DirectStartConfigurationElement>().First(s => s.AppProfileAttrib == profile).ClsidAttrib, consultant, client, year, dataPath);
                return true;
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Console.WriteLine("linked program {0}: {1}: {2}", target, ex.InnerException.GetType().Name, ex.InnerException.Message);
                return false;
            }
            finally
            {
                ServiceProviderFactoryInProc2.Stop();
            }
        }

        /// <summary>
        /// A client program that hands its data to the linked program through the legacy provider (OBDataProvider):
        /// the program's server reads them from the client (start broadcast) and hands the client its window handle
        /// (id 48), which the provider passes on. A client number of 0 the provider does not hand over, so the server
        /// takes the start as not made by a client and broadcasts none.
        /// </summary>
        private static void StartWithLegacyProvider(Guid classId, int consultant, int client, int year, string dataPath)
        {
            int starts = 0;
            ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkStart += (sender, e) => starts++;
            foreach (int mandant in new[] { client, 0 })
            {
                ProgramLinkClassFactory.InitialRegistrations2(new[] { "-Embedding" });
#pragma warning disable 618
                var provider = new OBDataProvider { BeraterNummer = consultant, MandantenNummer = mandant, Jahr = (short)year, Datapath = dataPath };
#pragma warning restore 618
                provider.RaiseNewOBValueSet += (sender, e) => Console.WriteLine("OBDataProvider (Mandant {0}): value {1} = {2}", mandant, e.Identifier, e.Data);
                var program = new LinkedProgram(provider, (sender, e) => Console.WriteLine("OBDataProvider (Mandant {0}): server closed", mandant));
                program.Clsid = classId;
                int before = starts;
                program.CreateConnection();
                Console.WriteLine("OBDataProvider (Mandant {0}): connected, start {1}", mandant, starts > before);
                ProgramLinkBroadcastStart.SetClientOBLONG(program.ComponentId, 48, 8000);
                ProgramLinkServer.DisconnectAll();
            }
        }

        /// <summary>
        /// IrwLauncher attaches to the program now running (its classifier in the running object table, which this
        /// process holds where there is no COM) when the program takes the client's data (CompareOB, answered by the
        /// server program: its client and year); the A variant attaches only, by a client id the program does not take
        /// (refused). The launcher hands out the server object; then the server program ends.
        /// </summary>
        private static void AttachToRunningProgram(int consultant, int client, int year, string dataPath, string profile)
        {
            ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkCompareOB += (sender, e) =>
            {
                e.Data.IsEqual = e.Data.Client == client && e.Data.Year == year;
                Console.WriteLine("ProgramLinkCompareOB: Mandant {0}, Jahr {1}: {2}", e.Data.Client, e.Data.Year, e.Data.IsEqual);
            };
            using (var launcher = new IrwLauncher(ComponentId, profile))
            {
                Console.WriteLine("IrwLauncher.ConnectToAppA (MdtId {0}) = {1}", client, launcher.ConnectToAppA(client, year, dataPath));
                Console.WriteLine("IrwLauncher.ConnectToApp = {0}", launcher.ConnectToApp(consultant, client, year, dataPath));
                IntPtr server = launcher.GetServerObject();
                Console.WriteLine("IrwLauncher.GetServerObject: {0}", server == IntPtr.Zero ? "(none)" : Marshal.GetObjectForIUnknown(server).GetType().Name);
                if (server != IntPtr.Zero)
                {
                    Marshal.Release(server);
                }

                // That server program ends.
                ProgramLinkServer.DisconnectAll();
            }

            // A new server program offers its class object (COM starts one per server), and the launcher starts it for
            // the client by its id; the server tells the launcher when it closes.
            ProgramLinkClassFactory.InitialRegistrations2(new[] { "-Embedding" });
            using (var launcher = new IrwLauncher(ComponentId, profile))
            {
                launcher.ServerClosed += (sender, e) => Console.WriteLine("IrwLauncher.ServerClosed");
                Console.WriteLine("IrwLauncher.LaunchApp (MdtId {0}) = {1}", client, launcher.LaunchApp(client, year, dataPath, "Torderel.Irw.RWTelemodulPro.User.Open"));
                IntPtr unknown = launcher.GetServerObject();
                var started = (ProgramLinkServer)Marshal.GetObjectForIUnknown(unknown);
                Marshal.Release(unknown);
                Console.WriteLine("started: {0}", string.Join(", ", started.StartParameters.OrderBy(p => p.Key).Select(p => p.Key.ToString(CultureInfo.InvariantCulture) + "=" + p.Value)));

                // The server program ends: its servers tell their clients.
                ProgramLinkServer.DisconnectAll();
            }
        }

        /// <summary>
        /// The ProgramLink server program, as the installer (-RegServer, -UnregServer) or COM (-Embedding,
        /// -Automation) starts it: its launcher's class factory registrations, then the kernel's
        /// LaunchedAsServerWorkItem, whose start acts on the switch. Started as server, it does COM's part: the
        /// server its class factory creates, connected to a client made as IrwLauncher makes it from the client's
        /// data (which COM would hand over).
        /// </summary>
        private static int RunServerProgram(string[] args, int consultant, int client, int year, string dataPath, string profile, string action)
        {
            ProgramLinkClassFactory.InitialRegistrations(args.Take(1).ToArray());
            WorkItem root = new WorkItem();
            root.InitializeRootWorkItem(new Builder());
            root.Services.AddNew<DirectStartServerManager, IDirectStartServerManager>();
            LaunchedAsServerWorkItem workItem = root.WorkItems.AddNew<LaunchedAsServerWorkItem>(DirectStartConstants.LaunchedAsServerWorkItem);
            try
            {
                workItem.Run();
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine("server program {0}: {1}", args[0], ex.Message);
                return 1;
            }

            Console.WriteLine("server program {0}: {1}", args[0], workItem.LaunchMode);
            var section = (DirectStartSection)ConfigurationManager.GetSection("directStartConfiguration");
            if (workItem.LaunchMode == LaunchMode.RunForRegister)
            {
                foreach (DirectStartConfigurationElement server in section.DirectStartCollection)
                {
                    string clsid = server.ClsidAttrib.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
                    using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\LocalServer32"))
                    using (RegistryKey alternative = Registry.ClassesRoot.OpenSubKey(@"Torderel.Irw.Kernel.ProgramLinkServer\CurVer"))
                    {
                        Console.WriteLine("registered {0} {1}: {2}, {3}", server.ProgIdAttrib, clsid,
                            key == null ? "(missing)" : key.GetValue(null), alternative == null ? "(missing)" : alternative.GetValue(null));
                    }
                }

                return 0;
            }

            if (dataPath == null)
            {
                Console.Error.WriteLine("Usage: ServiceHost -Embedding|-Automation BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]");
                return 2;
            }

            DirectStartConfigurationElement serverInfo = section.DirectStartCollection.Cast<DirectStartConfigurationElement>().FirstOrDefault(s => s.AppProfileAttrib == profile);
            if (serverInfo == null)
            {
                Console.WriteLine("server program: no server class for the profile {0}", profile);
                return 1;
            }

            ProgramLinkActionHandler.TheProgramLinkActionHandler.ProgramLinkStart += (sender, e) => Console.WriteLine(
                "ProgramLinkStart: Berater {0}, Mandant {1}, Jahr {2}, Datenpfad {3}, Aktion {4}, Profil {5}, Komponente {6}",
                e.Data.Consultant, e.Data.Client, e.Data.Year, e.Data.DataPath, e.Data.ActionId, e.Data.ApplicationProfileKey, e.Data.CompId);
            ProgramLinkServer programLinkServer = ProgramLinkServer.GetProgramLinkServer(null, true, serverInfo);
            var simpleClient = new SimpleClient(consultant, client, year, dataPath) { ActionId = action };
            short defined = ProgramLinkConstants.Undefined;
            simpleClient.SetOBBSTR(ProgramLinkConstants.ApplicationProfile, profile, ref defined);
            programLinkServer.CreateConnection(simpleClient, 0, ComponentId, string.Empty, string.Empty);
            Console.WriteLine("connected {0}: {1}", programLinkServer.IsConnected, string.Join(", ",
                programLinkServer.StartParameters.OrderBy(p => p.Key).Select(p => p.Key.ToString(CultureInfo.InvariantCulture) + "=" + p.Value)));
            if (programLinkServer.IsConnected)
            {
                ControlServer(programLinkServer, simpleClient);
            }

            return programLinkServer.IsConnected ? 0 : 1;
        }

        /// <summary>
        /// Starts a program as COM or the installer would (under this process's runtime) and passes its output on.
        /// </summary>
        private static int StartProgram(string path, string arguments)
        {
            var info = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName, "\"" + path + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process program = Process.Start(info))
            {
                Console.Write(program.StandardOutput.ReadToEnd());
                program.WaitForExit();
                return program.ExitCode;
            }
        }

        /// <summary>
        /// The installer's part (the client's ProgID, class and location in the registry), then the loader's caller.
        /// </summary>
        private static void LoadServiceProvider()
        {
            string classId = "{" + typeof(Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc.ClientFactory).GUID.ToString().ToUpperInvariant() + "}";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\" + Constant.ClientNameInProc + @"\CLSID"))
            {
                key.SetValue(string.Empty, classId);
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID\" + classId + @"\InprocServer32"))
            {
                key.SetValue("CodeBase", new Uri(typeof(Program).Assembly.Location).AbsoluteUri);
            }

            Console.WriteLine("registered {0}: {1}", Constant.ClientNameInProc, classId);
            ServiceProviderFactoryInProc2.Start();
            var manager = (IDirectStartServerManager)ServiceProviderFactoryInProc2.GetObject(typeof(IDirectStartServerManager));
            foreach (var handler in manager.DirectStartHandlers)
            {
                Console.WriteLine("service provider: direct start server {0}: {1} {2}", handler.Key, handler.Value.Parameters["serverProgId"], handler.Value.Parameters["serverClassId"]);
            }

            ServiceProviderFactoryInProc2.Stop();

            // The maker's other clients (stand-ins): the out-of-process one and the Xcut one, by their ProgIDs.
            Register(Constant.ClientNameOutProc, typeof(Torderel.Irw.SystemComponents.ServiceProvider.Client.ClientFactory));
            Register(Constant.ClientNameXcut, typeof(Torderel.Irw.SystemComponents.ServiceProvider.ClientXcut.ClientFactory));
            PrintDirectStartServers("out of process", (IDirectStartServerManager)ServiceProviderFactory.GetObject(typeof(IDirectStartServerManager)));
            PrintDirectStartServers("Xcut", (IDirectStartServerManager)ServiceProviderFactoryXcut.GetObject(typeof(IDirectStartServerManager)));
            PrintDirectStartServers("Xcut local", (IDirectStartServerManager)ServiceProviderFactoryXcutLocal.GetObject(typeof(IDirectStartServerManager)));
        }

        /// <summary>
        /// The installer's part for a service provider client: its ProgID, class and location.
        /// </summary>
        private static void Register(string progId, Type factory)
        {
            string classId = "{" + factory.GUID.ToString().ToUpperInvariant() + "}";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\" + progId + @"\CLSID"))
            {
                key.SetValue(string.Empty, classId);
            }

            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\CLSID\" + classId + @"\InprocServer32"))
            {
                key.SetValue("CodeBase", new Uri(factory.Assembly.Location).AbsoluteUri);
            }
        }

        private static void PrintDirectStartServers(string client, IDirectStartServerManager manager)
        {
            foreach (var handler in manager.DirectStartHandlers)
            {
                Console.WriteLine("service provider ({0}): direct start server {1}: {2}", client, handler.Key, handler.Value.Parameters["serverProgId"]);
            }
        }

        private static bool StartThroughProgramLink(int consultant, int client, int year, string dataPath, string profile, string action)
        {
            // The installer's part: the server program registers itself ("-RegServer").
            string self = typeof(Program).Assembly.Location;
            if (StartProgram(self, "-RegServer") != 0)
            {
                return false;
            }

            var section = (DirectStartSection)ConfigurationManager.GetSection("directStartConfiguration");
            using (var launcher = new IrwLauncher(ComponentId, profile))
            {
                try
                {
                    // A program of the client already running (in the running object table) would be attached to.
                    Console.WriteLine("IrwLauncher.ConnectToAppA = {0}", launcher.ConnectToAppA(client, year, dataPath));
                    Console.WriteLine("IrwLauncher.LaunchApp = {0}", launcher.LaunchApp(consultant, client, year, dataPath, action));
                    return true;
                }
                catch (Exception ex)
                {
                    Exception inner = ex;
                    while (inner.InnerException != null)
                    {
                        inner = inner.InnerException;
                    }

                    Console.WriteLine("IrwLauncher.LaunchApp: {0}: {1}{2}", ex.GetType().Name, ex.Message, inner == ex ? string.Empty : " (" + inner.Message + ")");
                    if (!(inner is PlatformNotSupportedException))
                    {
                        return false;
                    }
                }
            }

            // COM's part, which Mono lacks: the program registered for the class is started with "-Embedding"; where
            // COM would hand it the client, the client's data go on its command line.
            DirectStartConfigurationElement serverInfo = section.DirectStartCollection.Cast<DirectStartConfigurationElement>().First(s => s.AppProfileAttrib == profile);
            string clsid = serverInfo.ClsidAttrib.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\LocalServer32"))
            {
                return StartProgram((string)key.GetValue(null), string.Format(CultureInfo.InvariantCulture, "-Embedding {0} {1} {2} \"{3}\" {4} {5}",
                    consultant, client, year, dataPath, profile, action)) == 0;
            }
        }

        /// <summary>
        /// The client's calls to the connected server (CtrlServer, GetNextObject) and the server program's answers
        /// through the ProgramLink action handler's events: the iconic question, a function of the program's own, the
        /// next object of a type, and a request to switch to an action, which needs the action's id from the client
        /// (refused before the client holds it).
        /// </summary>
        private static void ControlServer(ProgramLinkServer server, SimpleClient simpleClient)
        {
            ProgramLinkActionHandler handler = ProgramLinkActionHandler.TheProgramLinkActionHandler;
            handler.ProgramLinkAction += (sender, e) =>
            {
                Console.WriteLine("ProgramLinkAction: {0} ({1})", e.Data.Action, e.Data.CompId);
                e.Data.Iconic = false;
            };
            handler.ProgramLinkCustomCtrlServer += (sender, e) =>
            {
                Console.WriteLine("ProgramLinkCustomCtrlServer: {0} ({1})", e.Data.FunctionId, e.Data.CompId);
                e.Data.RetVal = (short)(e.Data.FunctionId == 150 ? 1 : 0);
            };
            handler.ProgramLinkGetNextObject += (sender, e) =>
            {
                Console.WriteLine("ProgramLinkGetNextObject: {0} ({1})", e.Data.ObjectId, e.Data.CompId);
                e.Data.RetVal = e.Data.ObjectId == 5 ? "Buchungsbeleg 1" : null;
            };
            handler.ProgramLinkChangeStateRequest += (sender, e) => Console.WriteLine(
                "ProgramLinkChangeStateRequest: {0} {1} {2} ({3})", e.Data.ChangeStateRequestType, e.Data.ClientGuid, e.Data.RequestId, e.Data.CompId);

            Console.WriteLine("CtrlServer(95) = {0}", server.CtrlServer(95));
            Console.WriteLine("CtrlServer(150) = {0}", server.CtrlServer(150));
            Console.WriteLine("CtrlServer(151) = {0}", server.CtrlServer(151));
            Console.WriteLine("GetNextObject(5) = {0}", server.GetNextObject(5) ?? "(none)");
            Console.WriteLine("CtrlServer(101) = {0}", server.CtrlServer(101));
            short defined = ProgramLinkConstants.Undefined;
            simpleClient.SetOBBSTR(44, Guid.NewGuid().ToString("B"), ref defined);
            simpleClient.SetOBBSTR(69, "Torderel.Irw.RWTelemodulPro.User.Open", ref defined);
            Console.WriteLine("CtrlServer(101) = {0}", server.CtrlServer(101));
            Console.WriteLine("CtrlServer(102) = {0}", server.CtrlServer(102));
        }
    }
}

namespace Torderel.Irw.SystemComponents.ServiceProvider.ClientInProc
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using Torderel.Irw.SystemComponents.ServiceProvider;
    using Torderel.Irw.SystemComponents.ServiceProvider.Interface;

    /// <summary>
    /// The in-process service provider client, as installed: the loader finds it through its ProgID. It serves the
    /// program's services in the calling process from a <see cref="DynamicServiceProvider"/> with the kernel's direct
    /// start plug-in, its assemblies searched in the client's folder.
    /// </summary>
    [Guid("5B1C8D7E-2F4A-4E36-9C1B-7A2D6E0F3B84")]
    public class ClientFactory : IServiceProviderFactory2
    {
        private IDynamicServiceProvider provider;

        /// <inheritdoc/>
        public string ClientLocation { get; set; }

        /// <inheritdoc/>
        public object GetObject(Type type)
        {
            this.Start();
            return typeof(IDynamicServiceProvider).GetMethod("Get").MakeGenericMethod(type).Invoke(this.provider, null);
        }

        /// <inheritdoc/>
        public void Start()
        {
            this.Start(null);
        }

        /// <inheritdoc/>
        public void Start(object rootWorkItem)
        {
            if (this.provider == null)
            {
                this.provider = DynamicServiceProvider.CreateInstance(Path.GetDirectoryName(this.ClientLocation), null, "Torderel.Irw.Kernel.DirectStart", null);
                this.provider.Start();
            }
        }

        /// <inheritdoc/>
        public void Stop()
        {
            if (this.provider != null)
            {
                this.provider.Stop();
                this.provider = null;
            }
        }
    }
}
