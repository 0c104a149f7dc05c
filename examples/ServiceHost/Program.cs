using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Torderel.Framework.DirectStart;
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
    /// DynamicServiceProvider. Then registers the ProgramLink server as the server program does on "-RegServer",
    /// launches it through IrwLauncher with consultant, client, year and data path, and, where Mono has no COM to
    /// create the server, does COM's part in this process: the server the program's class factory creates, connected
    /// to a client made as IrwLauncher makes it. It prints what the server receives.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The component the launcher starts the server for (the accounting program).
        /// </summary>
        private const string ComponentId = "IRW20000";

        /// <summary>
        /// Usage: ServiceHost BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]. Run it in the folder that holds the
        /// launcher's configuration (Torderel.IrwBasis.Kernel.SimpleDirectStart.dll.config).
        /// </summary>
        private static int Main(string[] args)
        {
            int consultant, client, year;
            if (args.Length < 4 || !int.TryParse(args[0], out consultant) || !int.TryParse(args[1], out client) || !int.TryParse(args[2], out year))
            {
                Console.Error.WriteLine("Usage: ServiceHost BERATER MANDANT JAHR DATENPFAD [PROFIL [AKTION]]");
                return 2;
            }

            string dataPath = args[3];
            string profile = args.Length > 4 ? args[4] : "RWTelemodulPro";
            string action = args.Length > 5 ? args[5] : "Torderel.Irw.RWTelemodulPro.User.Welcome";

            LoadServiceProvider();
            return StartThroughProgramLink(consultant, client, year, dataPath, profile, action) ? 0 : 1;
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
            try
            {
                ServiceProviderFactory.GetObject(typeof(IServiceMain));
            }
            catch (Exception ex)
            {
                Console.WriteLine("service provider (out of process): {0}", ex.Message);
            }
        }

        private static bool StartThroughProgramLink(int consultant, int client, int year, string dataPath, string profile, string action)
        {
            // The server program's registration ("-RegServer"): its ProgID and class, and itself as the local server.
            ProgramLinkClassFactory.InitialRegistrations2(new[] { "-RegServer" });
            var section = (DirectStartSection)ConfigurationManager.GetSection("directStartConfiguration");
            foreach (DirectStartConfigurationElement server in section.DirectStartCollection)
            {
                string clsid = server.ClsidAttrib.ToString("B", CultureInfo.InvariantCulture);
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\LocalServer32"))
                {
                    Console.WriteLine("registered {0} {1}: {2}", server.ProgIdAttrib, clsid, key == null ? "(missing)" : key.GetValue(null));
                }
            }

            using (var launcher = new IrwLauncher(ComponentId, profile))
            {
                try
                {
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
                    if (!(inner is DllNotFoundException))
                    {
                        return false;
                    }
                }
            }

            // COM's part, which Mono lacks: the program registered for the class is started, its class factory creates
            // the server, and the launcher connects the client it made.
            DirectStartConfigurationElement serverInfo = section.DirectStartCollection.Cast<DirectStartConfigurationElement>().First(s => s.AppProfileAttrib == profile);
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

            return programLinkServer.IsConnected;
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
