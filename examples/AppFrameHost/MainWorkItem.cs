using Torderel.Framework.ActionModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace AppFrameHost
{
    /// <summary>
    /// The shell work item of the example: the AppFrame's shell, whose main context is the example's data path.
    /// </summary>
    [ActionContext("Application")]
    [Service(typeof(IShellWorkItem))]
    public class MainWorkItem : MainWorkItemBase
    {
        /// <summary>
        /// The main context points at the data folder of the example's component.
        /// </summary>
        protected override void OnInitMainContext()
        {
            var environmentService = this.RootWorkItem.Services.Get<ISpecificEnvironmentService>();
            var context = new Context("AppFrameHost") { Datapath = environmentService.GetCurrentDataPath() };
            var mainContextManager = this.Services.Get<IMainContextManager>() as IExtendedMainContextManager;
            if (mainContextManager != null)
            {
                mainContextManager.InitMainContext(context);
            }
        }
    }
}
