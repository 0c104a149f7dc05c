using Torderel.Framework.ServiceModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.ServiceProvider;

namespace DataAccessHost.Dienstanbieter
{
    /// <summary>
    /// The host's plug-in for the service providers of programs outside .NET: the COM class AccessManagerInterop starts
    /// one, configured by <c>Torderel.Irw.ComponentConfigForDSP.config</c> beside the program, whose package names this
    /// plug-in. In such a provider it registers the host's specific implementations, as the host's shell does in its own
    /// (the host loads it with its assembly, where it leaves them to the shell).
    /// </summary>
    public class DienstanbieterPlugIn : IPlugIn
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public void Connect()
        {
            if (this.WorkItem.Services.Get<IDynamicServiceProvider>() != null)
            {
                DataAccessHostMainWorkItem.RegisterSpecificImplementations(this.WorkItem, this.WorkItem.Services.AddNew<HostEnvironmentService, ISpecificEnvironmentService>());
            }
        }

        public void Disconnect()
        {
        }
    }
}
