/*
 * Ties the shell work item into the framework lifecycle: at run start it refreshes action routes,
 * after the context switch it registers specific implementations and initializes the main context
 * with the current data path, and when the shell form appears it hides it in display mode and
 * clears the banner.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Messages;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.Kernel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;

namespace Torderel.Irw.Application.RWTelemodulPro.Workflow
{
    [ActionContext("Application")]
    [Service(typeof(IShellWorkItem))]
    public class MainWorkItem : MainWorkItemBase
    {
        #region properties
        [ServiceDependency]
        public IMessageManager MessageManager { get; set; }
        #endregion

        protected override void OnRunStarted()
        {
            IActionManager actionManager = this.Services.Get<IActionManager>();
            // This runs before base.OnRunStarted, and if no action manager is registered the route
            // updates are skipped without error.
            if (actionManager != null)
            {
                actionManager.UpdateActionTargetRoutes(this);
                actionManager.UpdateActionStatusRoutes(this);
            }

            base.OnRunStarted();
        }

        // Do specific initialization after context switch occured
        protected override void OnInitMainContext()
        {
            var specificImplementationService = this.RootWorkItem.Services.Get<IIrwSpecificImplementationManager>();
            specificImplementationService.RegisterInstances();
            var mandantenService = this.RootWorkItem.Services.Get<ITmEnvironmentService>();
            
            Context tmContext = new Context("(RwT){CDCEB9C6-A42D-44C5-A3EA-DE3EBA1B3340}") { Datapath = mandantenService.GetCurrentIrwDataPath() };
            // The as-cast gives null when the manager lacks the extended interface, and then the
            // context built above is never initialized.
            var mainContextManager = this.Services.Get<IMainContextManager>() as IExtendedMainContextManager;
            if (mainContextManager != null)
            {
                mainContextManager.InitMainContext(tmContext);
            }
        }

        protected override void OnShellFormShown(object sender, EventArgs e)
        {
            if (TeleModulClassFactory.TheStartMode == TeleModulClassFactory.StartMode.Anzeigemodus)
            {
                // Zero opacity leaves the shell shown but invisible in display mode.
                shellForm.Opacity = 0;
            }
            
            // The banner is cleared in every start mode, before the base handler runs.
            SkinningManager.BannerText = string.Empty;
            base.OnShellFormShown(sender, e);
        }
    }
}
