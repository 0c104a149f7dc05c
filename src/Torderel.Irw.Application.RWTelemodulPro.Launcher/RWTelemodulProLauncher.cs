using System;
using System.IO;
using System.Windows.Forms;
using Torderel.Framework.Messages;
using Torderel.Framework.PlugInModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
    /// <summary>
    /// The start of RWTelemodulPro: the AppFrame launcher with the program's application profile,
    /// its own start modes (<see cref="TeleModulClassFactory"/>) and the host's request to close
    /// (<see cref="Events.CloseApp"/>).
    /// </summary>
    public class RWTelemodulProLauncher : ApplicationLauncherBase
    {
        /// <summary>
        /// The application profile the shell is built from unless "-AP:" names another.
        /// </summary>
        public const string ProfileKey = "RWTelemodulPro";

        /// <summary>
        /// The file of the program's messages (Torderel.Irw.RWTelemodulPro.MessageConstants), beside the program.
        /// </summary>
        private const string MessagesFile = "Konfig/RWTelemodulPro.Messages.xml";

        /// <summary>
        /// The plug-in of the Telemodul's business components: its environment service
        /// (ITmEnvironmentService, the ISpecificEnvironmentService the AppFrame asks for) and the
        /// services of the welcome screen.
        /// </summary>
        private const string BusinessComponentsPlugIn = "Torderel.Irw.BusinessComponents";

        /// <summary>
        /// The framework's plug-ins of the user interface: their [Service] classes (action, smart part,
        /// workspace, command bar, message, presentation, resource data, skinning, tool window and
        /// validation managers) are what the shell is built with.
        /// </summary>
        private static readonly string[] UserInterfacePlugIns =
        {
            "Torderel.Framework.ResourceDataModel",
            "Torderel.Framework.Messages",
            "Torderel.Framework.Validation",
            "Torderel.Framework.ActionModel",
            "Torderel.Framework.PresentationModel"
        };

        /// <summary>
        /// The plug-ins of the data layer: the connection manager and SQL admin, and the data access and
        /// statement services the Telemodul's administration of cases works through in database mode.
        /// </summary>
        private static readonly string[] DataPlugIns =
        {
            "Torderel.Framework.Data",
            "Torderel.Irw.SystemComponents.Data"
        };

        [STAThread]
        private static void Main(string[] args)
        {
            ApplicationMain(args, new RWTelemodulProLauncher());
        }

        /// <summary>
        /// The program's profile is the default; the base reads "-AP:", "-D:" and "-S".
        /// </summary>
        protected override void OnAnalyseCommandLineArgs(string[] args)
        {
            ApplicationInstance.Profile = ProfileKey;
            base.OnAnalyseCommandLineArgs(args);
        }

        /// <summary>
        /// The framework's user interface services are registered before the AppFrame's plug-in,
        /// whose services are built with them.
        /// </summary>
        protected override void AddRequiredIrwBasisServices()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            foreach (string plugIn in UserInterfacePlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            base.AddRequiredIrwBasisServices();
        }

        /// <summary>
        /// The program's own services (and the data layer's they use) are registered before the
        /// application's, so that the AppFrame finds the Telemodul's environment service when it builds the shell.
        /// </summary>
        protected override void OnRegisterSpecificServicesOfApplicationInstance()
        {
            IPlugInManager plugInManager = this.RootWorkItem.Services.Get<IPlugInManager>();
            foreach (string plugIn in DataPlugIns)
            {
                plugInManager.LoadPlugIn(plugIn);
            }

            plugInManager.LoadPlugIn(BusinessComponentsPlugIn);
        }

        /// <summary>
        /// The program is started through its own COM starter, not through the kernel's program
        /// link: the start mode and the (un)registration come from <see cref="TeleModulClassFactory"/>.
        /// </summary>
        protected override bool OnProgramLinkInitialRegistrations(string[] args)
        {
            return TeleModulClassFactory.InitialRegistrations(args);
        }

        /// <summary>
        /// The host's close request is honoured from the start on, and the program's messages are
        /// known before the shell is built.
        /// </summary>
        protected override void OnApplicationStart()
        {
            Events.CloseApp += this.OnCloseApp;
            Events.IsAppStarted = false;
            IMessageManager messageManager = this.RootWorkItem.Services.Get<IMessageManager>();
            string messagesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MessagesFile);
            if (messageManager != null && File.Exists(messagesFile))
            {
                messageManager.MessageProviders[ProfileKey] = new XmlFileMessageProvider(ProfileKey, messagesFile);
            }

            base.OnApplicationStart();
        }

        /// <summary>
        /// Runs the shell; afterwards the host's close request no longer reaches this launcher.
        /// </summary>
        protected override void Start()
        {
            try
            {
                base.Start();
            }
            finally
            {
                Events.CloseApp -= this.OnCloseApp;
            }
        }

        /// <summary>
        /// Closes the shell window, which ends the message loop; the host calls from its own thread.
        /// </summary>
        private void OnCloseApp(object sender, EventArgs e)
        {
            Form form = shellForm;
            if (form == null || form.IsDisposed)
            {
                return;
            }

            if (form.InvokeRequired)
            {
                form.Invoke(new MethodInvoker(form.Close));
            }
            else
            {
                form.Close();
            }
        }
    }
}
