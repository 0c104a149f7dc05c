using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Workspaces;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.SettingsModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.ProgrammEinstellungen.Workflow;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// The texts the Telemodul reads under "Common.ResourceData": the program's plug-ins are loaded
    /// and activated as the launcher does, and the settings dialog is run until its page list is filled.
    /// </summary>
    public class ResourceDataTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "ResourceDataTests-" + Guid.NewGuid().ToString("N"));

        public ResourceDataTests()
        {
            Directory.CreateDirectory(this.directory);
        }

        public void Dispose()
        {
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void SettingsDialogListsItsPagesByTheCommonTextsTheTelemodulPlugInRegisters()
        {
            UIWorkItem root = this.NewProgramRoot();
            try
            {
                PrgEinstellungenWorkItem settings = root.WorkItems.AddNew<PrgEinstellungenWorkItem>();
                string[] pages = null;

                // Closing the dialog ends its work item (its responsible smart part): the pages are read before.
                settings.Terminating += (sender, e) => pages = pages ?? Pages(settings);

                // The dialog is modal: it is closed once it is shown and its message loop waits. Mono raises Idle on
                // every thread with a message loop, and a window without handle answers InvokeRequired with false on
                // any thread: only this thread's shown dialog is taken.
                System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
                EventHandler idle = (sender, e) =>
                {
                    Form dialog = System.Threading.Thread.CurrentThread != thread ? null : Application.OpenForms.Cast<Form>()
                        .LastOrDefault(f => f.IsHandleCreated && f.Visible && !f.InvokeRequired && Descendants(f).OfType<PrgEinstellungenView>().Any());
                    if (dialog != null)
                    {
                        dialog.Close();
                    }
                };
                Application.Idle += idle;
                try
                {
                    settings.Run();
                }
                finally
                {
                    Application.Idle -= idle;
                }

                Assert.Equal(new[] { "Allgemein", "Verfahren", "Pfade", "Proxy", "Ausgabe", "Berater", "Übermittler" }, pages ?? Pages(settings));
            }
            finally
            {
                root.Terminate();
            }
        }

        /// <summary>
        /// The pages the settings dialog's view lists.
        /// </summary>
        private static string[] Pages(PrgEinstellungenWorkItem settings)
        {
            PrgEinstellungenView view = settings.Items.FindByType<PrgEinstellungenView>().Single();
            return Descendants(view).OfType<ListBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        /// <summary>
        /// The control's child controls at every depth.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// The root work item with the plug-ins the launcher loads, activated as the launcher activates them;
        /// messages go to a list.
        /// </summary>
        private UIWorkItem NewProgramRoot()
        {
            ApplicationInstance.Profile = RWTelemodulProLauncher.ProfileKey;
            var workItem = new UIWorkItem();
            workItem.InitializeRootWorkItem(new Builder());
            Assembly program = typeof(RWTelemodulProLauncher).Assembly;
            var typeCatalog = new TypeCatalog();
            typeCatalog.RegisterAssembly(program);
            workItem.Services.Add<ITypeCatalog>(typeCatalog);
            var configurationManager = new ConfigurationManager(program.Location + ".config");
            workItem.Services.Add<IConfigurationManager>(configurationManager);
            workItem.Services.Add<IWorkItemManager>(new WorkItemManager());
            var settingsManager = new SettingsManager(this.directory);
            SettingsManagerSetup settingsSetup;
            if (configurationManager.TryRead(out settingsSetup, null))
            {
                settingsManager.AddSettingsContexts(settingsSetup);
            }

            workItem.Services.Add<ISettingsManager>(settingsManager);
            workItem.Services.Add<Torderel.Framework.Licensing.ILicenseManager>(new Torderel.Framework.Licensing.LicenseManager());
            workItem.Services.Add<Torderel.Framework.Security.Authorization.IAuthenticationService>(new Torderel.Framework.Security.Authorization.AuthenticationService());
            workItem.Services.Add<Torderel.Framework.Security.Authorization.IAuthorizationService>(new Torderel.Framework.Security.Authorization.AuthorizationService());
            workItem.Services.Add<Torderel.Framework.Security.ISecurityManager>(new Torderel.Framework.Security.SecurityManager());
            var plugInManager = new PlugInManager(workItem, program);
            workItem.Services.Add<IPlugInManager>(plugInManager);
            // As the launcher: the basis plug-ins are loaded and activated first, the program's own after them.
            foreach (string[] plugIns in new[]
            {
                new[]
                {
                    "Torderel.Framework.ResourceDataModel", "Torderel.Framework.Messages", "Torderel.Framework.Validation",
                    "Torderel.Framework.ActionModel", "Torderel.Framework.PresentationModel", "Torderel.ConfigDB",
                    "Torderel.Framework.Environment", "Torderel.IrwBasis.SystemComponents.AppFrame.PlugIn"
                },
                new[] { "Torderel.Framework.Data", "Torderel.Irw.SystemComponents.Data", "Torderel.Irw.BusinessComponents" }
            })
            {
                foreach (string plugIn in plugIns)
                {
                    plugInManager.LoadPlugIn(plugIn);
                }

                plugInManager.ActivatePlugIns();
            }

            workItem.Services.Add<IShellWorkItem>(workItem.WorkItems.AddNew<ShellWithoutWindow>());
            ((IExtendedMainContextManager)workItem.Services.Get<IMainContextManager>()).InitMainContext(
                new Context("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}") { Datapath = workItem.Services.Get<ITmEnvironmentService>().GetCurrentIrwDataPath() });
            workItem.Services.Get<IMessageManager>().MessageListeners[MessageManager.MessageBoxListenerKey] = new ListMessageListener(MessageManager.MessageBoxListenerKey, workItem, null);
            return workItem;
        }

        /// <summary>
        /// The shell work item without its window.
        /// </summary>
        private sealed class ShellWithoutWindow : UIWorkItem, IShellWorkItem
        {
            public IShellWorkspace Shell
            {
                get { return null; }
            }

            public bool ShowContextTitleInformation { get; set; }

            public void Run(IShellWorkspace shell)
            {
            }

            void IShellWorkItem.Activate()
            {
            }

            public void ChangeShellTitle(string completeTitleText, string ordnungsbegriffText, string programName)
            {
            }

            public void ChangeShellTitle(string titleText)
            {
            }
        }
    }
}
